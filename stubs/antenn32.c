/*
 * antenn32.c -- STAND-IN for the native antenna catalog library ".\antenn32.dll"
 * (declared in brimeto/convertToRinex/AntennaDllProxy.cs).
 *
 * It exports only the entry points the program reaches: CrinexFile.staticsInit walks the
 * catalog (ant_IsInitialized, ant_Initialize, ant_GetNextAntennaEntry) and the Antenna class
 * reads attributes and corrects antenna heights (ant_GetAntennaAttribute,
 * ant_GetAntennaRinexMethodByName, ant_CorrectAntHeightByName). The data come from the plain
 * text file antenna_catalog.txt (see stubs/catalog.h for the folder it is read from).
 *
 * Built by Brimeto.csproj as $(OutDir)libantenn32.so
 *   gcc -shared -fPIC -D_GNU_SOURCE -O2 -o libantenn32.so antenn32.c -ldl
 * App.config maps the DllImport name ".\antenn32.dll" to it.
 *
 * Catalog lines:
 *   ANT|type|name|charcode|rinex_name|rinex_method
 *   MM|method|radial|vertical|tape
 * name: 1-40 characters, unique, matched exactly. type: integer, several antennas may share
 * one (the program keeps the first). charcode: 0-15 characters. rinex_name: 0-20 characters.
 * rinex_method: empty (none) or 0-9. Each MM line defines measurement method 0-9 of the ANT
 * line above it, with offsets in meters:
 *   radial   horizontal distance from the antenna axis to the point the height is measured to
 *            (0 for a vertical measurement);
 *   vertical height of the antenna's reference point (its phase center) above that point;
 *   tape     length added to the measured height (hook, rod, ...).
 * Height correction (ant_CorrectAntHeightByName), for a measured height h:
 *   L = h + tape;  vertical height = (radial == 0 ? L : sqrt(L*L - radial*radial)) + vertical
 * so it gives the height of the reference point above the mark. A slant shorter than the
 * radius (L < radial) cannot be corrected. The RINEX method measures vertically to the ARP
 * (radial 0, tape 0), so its "vertical" is the reference point's offset above the ARP.
 *
 * BOOL results are int32_t and exactly 0 or 1 (Mono reads only the low byte of a BOOL).
 * The other int results are 0 for success.
 */
#include <locale.h>
#include <math.h>
#include <stddef.h>
#include "catalog.h"

#define ANT_LIBRARY      "antenn32"
#define ANT_CATALOG_FILE "antenna_catalog.txt"
#define ANT_METHODS      10

/* the AntennaAttributeType.cs values the Antenna class asks for */
#define ANT_CHARCODE     5
#define ANT_TYPE         7
#define ANT_RINEX_NAME   10

/* AntennaDllProxy.AntDescriptor_t */
typedef struct {
    char    szName[41];
    char    szDesc[41];
    int32_t Type;
    int32_t DefaultMethod;
    int32_t SupportedMethods[10];
} AntDescriptor_t;

_Static_assert(offsetof(AntDescriptor_t, szName) == 0, "AntDescriptor_t.szName");
_Static_assert(offsetof(AntDescriptor_t, szDesc) == 41, "AntDescriptor_t.szDesc");
_Static_assert(offsetof(AntDescriptor_t, Type) == 84, "AntDescriptor_t.Type");
_Static_assert(offsetof(AntDescriptor_t, DefaultMethod) == 88, "AntDescriptor_t.DefaultMethod");
_Static_assert(offsetof(AntDescriptor_t, SupportedMethods) == 92, "AntDescriptor_t.SupportedMethods");
_Static_assert(sizeof(AntDescriptor_t) == 132, "AntDescriptor_t size");

typedef struct {
    char    name[41];
    char    charCode[16];
    char    rinexName[21];
    int32_t type;
    int     rinexMethod;               /* -1: none */
    int     defined[ANT_METHODS];
    double  radial[ANT_METHODS];
    double  vertical[ANT_METHODS];
    double  tape[ANT_METHODS];
} antenna_t;

static antenna_t *s_antennas = NULL;
static int s_count = 0;
static int s_loaded = 0;               /* 1 after a successful load */
static int s_triedLoad = 0;            /* a load was attempted (explicitly or on first use) */

static const antenna_t *findByName(const char *name)
{
    int i;
    if (name == NULL)
        return NULL;
    for (i = 0; i < s_count; i++)
        if (strcmp(s_antennas[i].name, name) == 0)
            return &s_antennas[i];
    return NULL;
}

/*
 * Whole-field decimal number with a '.' as decimal point, read in the "C" locale whatever
 * locale the process has set; 0 if the field is anything else.
 */
static int parseDouble(const char *text, double *value)
{
    static locale_t cLocale = (locale_t)0;
    char *end;
    double v;
    if (text[0] == '\0')
        return 0;
    if (cLocale == (locale_t)0)
        cLocale = newlocale(LC_ALL_MASK, "C", (locale_t)0);
    errno = 0;
    v = strtod_l(text, &end, cLocale);
    if (errno != 0 || *end != '\0' || v != v)
        return 0;
    *value = v;
    return 1;
}

static void warnLine(const char *path, int lineNo, const char *what)
{
    fprintf(stderr, ANT_LIBRARY " stand-in: %s:%d: %s, line skipped\n", path, lineNo, what);
}

/* Reads ANT lines, with the MM lines that follow each of them. */
static int loadCatalog(const char *iniDirectory)
{
    char path[CATALOG_PATH_MAX];
    char line[CATALOG_LINE_MAX];
    char *f[CATALOG_FIELDS_MAX];
    int n, lineNo = 0, i;
    antenna_t *current = NULL;         /* the antenna the MM lines belong to */
    FILE *file;

    free(s_antennas);
    s_antennas = NULL;
    s_count = 0;
    s_loaded = 0;
    s_triedLoad = 1;

    file = catalog_open(ANT_LIBRARY, iniDirectory, ANT_CATALOG_FILE, path);
    if (file == NULL)
        return 1;

    while ((n = catalog_nextLine(ANT_LIBRARY, path, file, &lineNo, line, f)) >= 0) {
        if (strcmp(f[0], "ANT") == 0) {
            antenna_t a;
            long type, method = -1;
            antenna_t *grown;

            current = NULL;
            memset(&a, 0, sizeof a);
            if (n != 6) {
                warnLine(path, lineNo, "ANT needs 6 fields");
                continue;
            }
            if (!catalog_parseInt(f[1], INT32_MIN, INT32_MAX, &type)) {
                warnLine(path, lineNo, "bad antenna type");
                continue;
            }
            if (f[2][0] == '\0' || !catalog_copy(a.name, sizeof a.name, f[2])) {
                warnLine(path, lineNo, "antenna name empty or longer than 40");
                continue;
            }
            if (findByName(a.name) != NULL) {
                warnLine(path, lineNo, "duplicate antenna name");
                continue;
            }
            if (!catalog_copy(a.charCode, sizeof a.charCode, f[3])) {
                warnLine(path, lineNo, "char code longer than 15");
                continue;
            }
            if (!catalog_copy(a.rinexName, sizeof a.rinexName, f[4])) {
                warnLine(path, lineNo, "RINEX name longer than 20");
                continue;
            }
            if (f[5][0] != '\0' && !catalog_parseInt(f[5], 0, ANT_METHODS - 1, &method)) {
                warnLine(path, lineNo, "RINEX method not 0-9");
                continue;
            }
            a.type = (int32_t)type;
            a.rinexMethod = (int)method;

            grown = realloc(s_antennas, (size_t)(s_count + 1) * sizeof *s_antennas);
            if (grown == NULL) {
                warnLine(path, lineNo, "out of memory");
                break;
            }
            s_antennas = grown;
            s_antennas[s_count] = a;
            current = &s_antennas[s_count++];
        } else if (strcmp(f[0], "MM") == 0) {
            long method;
            double radial, vertical, tape;

            if (current == NULL) {
                warnLine(path, lineNo, "MM without an accepted ANT line above it");
                continue;
            }
            if (n != 5) {
                warnLine(path, lineNo, "MM needs 5 fields");
                continue;
            }
            if (!catalog_parseInt(f[1], 0, ANT_METHODS - 1, &method)) {
                warnLine(path, lineNo, "method not 0-9");
                continue;
            }
            if (current->defined[method]) {
                warnLine(path, lineNo, "method defined twice");
                continue;
            }
            if (!parseDouble(f[2], &radial) || !parseDouble(f[3], &vertical) ||
                !parseDouble(f[4], &tape)) {
                warnLine(path, lineNo, "bad number");
                continue;
            }
            if (radial < 0.0) {
                warnLine(path, lineNo, "negative radial");
                continue;
            }
            current->defined[method] = 1;
            current->radial[method] = radial;
            current->vertical[method] = vertical;
            current->tape[method] = tape;
        } else {
            warnLine(path, lineNo, "unknown line kind (not ANT or MM)");
        }
    }
    fclose(file);

    for (i = 0; i < s_count; i++)
        if (s_antennas[i].rinexMethod >= 0 && !s_antennas[i].defined[s_antennas[i].rinexMethod])
            fprintf(stderr, ANT_LIBRARY " stand-in: %s: antenna \"%s\": no MM line for its RINEX method %d\n",
                    path, s_antennas[i].name, s_antennas[i].rinexMethod);

    s_loaded = 1;
    return 0;
}

/* The Get and Correct calls load the catalog on first use if nobody initialized it. */
static void ensureLoaded(void)
{
    if (!s_triedLoad)
        loadCatalog(NULL);
}

int32_t ant_IsInitialized(void)
{
    return s_loaded ? 1 : 0;
}

/* Loads (or reloads) the catalog; 0 ok, 1 the catalog file could not be opened. */
int32_t ant_Initialize(char *IniDirectory)
{
    return loadCatalog(IniDirectory);
}

/*
 * Catalog walk: *AntTableIndex is the 0-based index of the next entry. Fills the descriptor,
 * advances the index and returns 0, or returns 1 past the end. The group is not used (all
 * antennas belong to every group).
 */
int32_t ant_GetNextAntennaEntry(char *AntGroupName, int16_t *AntTableIndex, AntDescriptor_t *AntDescriptor)
{
    const antenna_t *a;
    int i;

    (void)AntGroupName;
    ensureLoaded();
    if (AntTableIndex == NULL || AntDescriptor == NULL || *AntTableIndex < 0 || *AntTableIndex >= s_count)
        return 1;

    a = &s_antennas[*AntTableIndex];
    memset(AntDescriptor, 0, sizeof *AntDescriptor);
    memcpy(AntDescriptor->szName, a->name, sizeof a->name);
    AntDescriptor->Type = a->type;
    AntDescriptor->DefaultMethod = a->rinexMethod;  /* -1: none */
    for (i = 0; i < ANT_METHODS; i++)
        AntDescriptor->SupportedMethods[i] = a->defined[i] ? 1 : 0;
    ++*AntTableIndex;
    return 0;
}

/* BOOL: 1 with the attribute text in Attribute (capacity >= 256), 0 if there is none. */
int32_t ant_GetAntennaAttribute(char *AntennaName, int32_t AttributeID, char *Attribute)
{
    const antenna_t *a;

    ensureLoaded();
    if (Attribute == NULL)
        return 0;
    Attribute[0] = '\0';
    a = findByName(AntennaName);
    if (a == NULL)
        return 0;

    switch (AttributeID) {
    case ANT_CHARCODE:
        strcpy(Attribute, a->charCode);
        return 1;
    case ANT_TYPE:
        sprintf(Attribute, "%ld", (long)a->type);
        return 1;
    case ANT_RINEX_NAME:
        strcpy(Attribute, a->rinexName);
        return 1;
    default:
        return 0;
    }
}

/* 0 with *RinexMethod set; 1 unknown antenna; 2 the antenna has no RINEX method (*RinexMethod = -1). */
int32_t ant_GetAntennaRinexMethodByName(char *AntName, int16_t *RinexMethod)
{
    const antenna_t *a;

    ensureLoaded();
    a = findByName(AntName);
    if (a == NULL)
        return 1;
    *RinexMethod = (int16_t)a->rinexMethod;
    return a->rinexMethod < 0 ? 2 : 0;
}

/*
 * Vertical height of the antenna's reference point above the mark from a height measured with
 * the given method (formula at the top of this file). 0 with *Corrected set; 1 unknown antenna;
 * 2 method not defined for it; 3 slant shorter than the radius. *Corrected is written only on
 * success.
 */
int32_t ant_CorrectAntHeightByName(double Uncorrected, double *Corrected, char *AntennaName, int16_t Method)
{
    const antenna_t *a;
    double length, height;

    ensureLoaded();
    a = findByName(AntennaName);
    if (a == NULL)
        return 1;
    if (Method < 0 || Method >= ANT_METHODS || !a->defined[Method])
        return 2;

    length = Uncorrected + a->tape[Method];
    if (a->radial[Method] == 0.0) {
        height = length;
    } else {
        if (length < a->radial[Method])
            return 3;
        height = sqrt(length * length - a->radial[Method] * a->radial[Method]);
    }
    *Corrected = height + a->vertical[Method];
    return 0;
}
