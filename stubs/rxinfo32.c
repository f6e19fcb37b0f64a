/*
 * rxinfo32.c -- STAND-IN for the native receiver catalog library ".\RxInfo32.dll"
 * (declared in brimeto/convertToRinex/AntennaDllProxy.cs).
 *
 * It exports only the entry points CrinexFile.staticsInit reaches: rxi_Initialize,
 * rxi_GetReceiverEntryByName and rxi_GetNextReceiverEntry. The data come from the plain text
 * file receiver_catalog.txt (see stubs/catalog.h for the folder it is read from).
 * staticsInit calls rxi_Initialize only when it initialized the antenna library itself, so the
 * Get calls load the catalog on first use if nobody initialized it.
 *
 * Built by Brimeto.csproj as $(OutDir)librxinfo32.so
 *   gcc -shared -fPIC -D_GNU_SOURCE -O2 -o librxinfo32.so rxinfo32.c -ldl
 * App.config maps the DllImport name ".\RxInfo32.dll" to it.
 *
 * Catalog lines:
 *   id|name|manufacturer
 * id: -32768..32767 (the program keeps the first of several with one id and falls back to
 * 255 for unknown ids). name: 1-20 characters, matched exactly. manufacturer: 0-20 characters.
 *
 * The int results are 0 for success and 1 otherwise.
 */
#include <stddef.h>
#include "catalog.h"

#define RX_LIBRARY      "rxinfo32"
#define RX_CATALOG_FILE "receiver_catalog.txt"

/* AntennaDllProxy.RxInfo_t */
typedef struct {
    int16_t  RxId;
    int16_t  RxOldId;
    uint32_t RxFlags;
    int16_t  nRxAlias;
    char     RxName[21];
    int16_t  RxManufacturerId;
    char     RxManufacturer[21];
    double   RxObsParams[10];
    char     RxIGSReceiver[21];
} RxInfo_t;

_Static_assert(offsetof(RxInfo_t, RxId) == 0, "RxInfo_t.RxId");
_Static_assert(offsetof(RxInfo_t, RxOldId) == 2, "RxInfo_t.RxOldId");
_Static_assert(offsetof(RxInfo_t, RxFlags) == 4, "RxInfo_t.RxFlags");
_Static_assert(offsetof(RxInfo_t, nRxAlias) == 8, "RxInfo_t.nRxAlias");
_Static_assert(offsetof(RxInfo_t, RxName) == 10, "RxInfo_t.RxName");
_Static_assert(offsetof(RxInfo_t, RxManufacturerId) == 32, "RxInfo_t.RxManufacturerId");
_Static_assert(offsetof(RxInfo_t, RxManufacturer) == 34, "RxInfo_t.RxManufacturer");
_Static_assert(offsetof(RxInfo_t, RxObsParams) == 56, "RxInfo_t.RxObsParams");
_Static_assert(offsetof(RxInfo_t, RxIGSReceiver) == 136, "RxInfo_t.RxIGSReceiver");
_Static_assert(sizeof(RxInfo_t) == 160, "RxInfo_t size");

typedef struct {
    int16_t id;
    char    name[21];
    char    manufacturer[21];
} receiver_t;

static receiver_t *s_receivers = NULL;
static int s_count = 0;
static int s_triedLoad = 0;            /* a load was attempted (explicitly or on first use) */

static void warnLine(const char *path, int lineNo, const char *what)
{
    fprintf(stderr, RX_LIBRARY " stand-in: %s:%d: %s, line skipped\n", path, lineNo, what);
}

static int loadCatalog(const char *iniDirectory)
{
    char path[CATALOG_PATH_MAX];
    char line[CATALOG_LINE_MAX];
    char *f[CATALOG_FIELDS_MAX];
    int n, lineNo = 0;
    FILE *file;

    free(s_receivers);
    s_receivers = NULL;
    s_count = 0;
    s_triedLoad = 1;

    file = catalog_open(RX_LIBRARY, iniDirectory, RX_CATALOG_FILE, path);
    if (file == NULL)
        return 1;

    while ((n = catalog_nextLine(RX_LIBRARY, path, file, &lineNo, line, f)) >= 0) {
        receiver_t r;
        long id;
        receiver_t *grown;

        memset(&r, 0, sizeof r);
        if (n != 3) {
            warnLine(path, lineNo, "a receiver needs 3 fields");
            continue;
        }
        if (!catalog_parseInt(f[0], INT16_MIN, INT16_MAX, &id)) {
            warnLine(path, lineNo, "receiver id not a 16-bit integer");
            continue;
        }
        if (f[1][0] == '\0' || !catalog_copy(r.name, sizeof r.name, f[1])) {
            warnLine(path, lineNo, "receiver name empty or longer than 20");
            continue;
        }
        if (!catalog_copy(r.manufacturer, sizeof r.manufacturer, f[2])) {
            warnLine(path, lineNo, "manufacturer longer than 20");
            continue;
        }
        r.id = (int16_t)id;

        grown = realloc(s_receivers, (size_t)(s_count + 1) * sizeof *s_receivers);
        if (grown == NULL) {
            warnLine(path, lineNo, "out of memory");
            break;
        }
        s_receivers = grown;
        s_receivers[s_count++] = r;
    }
    fclose(file);
    return 0;
}

static void ensureLoaded(void)
{
    if (!s_triedLoad)
        loadCatalog(NULL);
}

static void fill(const receiver_t *r, RxInfo_t *info)
{
    memset(info, 0, sizeof *info);
    info->RxId = r->id;
    info->RxOldId = r->id;
    memcpy(info->RxName, r->name, sizeof r->name);
    memcpy(info->RxManufacturer, r->manufacturer, sizeof r->manufacturer);
}

/* Loads (or reloads) the catalog; 0 ok, 1 the catalog file could not be opened. */
int32_t rxi_Initialize(char *IniDirectory)
{
    return loadCatalog(IniDirectory);
}

/* 0 and RxInfo filled for the first receiver of that exact name; 1 (RxInfo untouched) if none. */
int32_t rxi_GetReceiverEntryByName(char *RxName, RxInfo_t *RxInfo)
{
    int i;

    ensureLoaded();
    if (RxName == NULL || RxInfo == NULL)
        return 1;
    for (i = 0; i < s_count; i++) {
        if (strcmp(s_receivers[i].name, RxName) == 0) {
            fill(&s_receivers[i], RxInfo);
            return 0;
        }
    }
    return 1;
}

/*
 * Catalog walk: *RxTableIndex is the 0-based index of the next entry (an index, never a
 * pointer). Fills RxInfo, advances the index and returns 0, or returns 1 past the end.
 * EnumerateAll is not used: every receiver is listed.
 */
int32_t rxi_GetNextReceiverEntry(intptr_t *RxTableIndex, RxInfo_t *RxInfo, int32_t EnumerateAll)
{
    (void)EnumerateAll;
    ensureLoaded();
    if (RxTableIndex == NULL || RxInfo == NULL || *RxTableIndex < 0 || *RxTableIndex >= s_count)
        return 1;
    fill(&s_receivers[*RxTableIndex], RxInfo);
    ++*RxTableIndex;
    return 0;
}
