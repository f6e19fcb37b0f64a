/*
 * catalog.h -- shared code of the STAND-INS stubs/antenn32.c and stubs/rxinfo32.c
 * (the native antenna and receiver catalogs, see convertToRinex/AntennaDllProxy.cs).
 * It is included by both .c files (each library gets its own static copy); it is not
 * built on its own.
 *
 * The catalog folder (holding antenna_catalog.txt and receiver_catalog.txt) is the first of:
 *   1. the folder named by the environment variable BRIMETO_CONFIG_DIR, if set and non-empty
 *      (the start command and the tests set it);
 *   2. the folder passed to ant_Initialize / rxi_Initialize, if it exists as a folder
 *      (the program passes "C:\Program Files (x86)\Common Files\Brimeto\Config\", which
 *      does not exist on Linux);
 *   3. the folder "config" beside the stand-in library itself (the build copies the shipped
 *      catalog there).
 * A file missing from that folder is an error; the later folders are not searched.
 *
 * Catalog text: ASCII, one entry per line, fields separated by '|' and trimmed at both
 * ends; blank lines and lines whose first non-blank character is '#' are ignored.
 */
#ifndef BRIMETO_CATALOG_H
#define BRIMETO_CATALOG_H

#include <ctype.h>
#include <dlfcn.h>
#include <errno.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define CATALOG_ENV_DIR   "BRIMETO_CONFIG_DIR"
#define CATALOG_LINE_MAX  1024
#define CATALOG_PATH_MAX  4096
#define CATALOG_FIELDS_MAX 16

static int catalog_isDirectory(const char *path)
{
    struct stat st;
    return path != NULL && path[0] != '\0' && stat(path, &st) == 0 && S_ISDIR(st.st_mode);
}

/* dir + '/' + fileName into out (no second separator if dir already ends with one). */
static void catalog_join(char *out, const char *dir, const char *fileName)
{
    size_t n = strlen(dir);
    const char *sep = (n > 0 && (dir[n - 1] == '/' || dir[n - 1] == '\\')) ? "" : "/";
    snprintf(out, CATALOG_PATH_MAX, "%s%s%s", dir, sep, fileName);
}

/*
 * Opens fileName in the catalog folder (the first of the three at the top of this file that
 * applies; the others are not tried). On failure prints one line to stderr naming the path
 * and returns NULL. The path is left in pathOut (CATALOG_PATH_MAX bytes).
 */
static FILE *catalog_open(const char *library, const char *iniDirectory, const char *fileName, char *pathOut)
{
    char dir[CATALOG_PATH_MAX];
    const char *env = getenv(CATALOG_ENV_DIR);
    Dl_info self;
    FILE *f;

    if (env != NULL && env[0] != '\0')
        snprintf(dir, sizeof dir, "%s", env);
    else if (catalog_isDirectory(iniDirectory))
        snprintf(dir, sizeof dir, "%s", iniDirectory);
    else if (dladdr((void *)&catalog_open, &self) != 0 && self.dli_fname != NULL
             && strrchr(self.dli_fname, '/') != NULL)
        snprintf(dir, sizeof dir, "%.*sconfig",
                 (int)(strrchr(self.dli_fname, '/') - self.dli_fname + 1), self.dli_fname);
    else
        snprintf(dir, sizeof dir, "config");

    catalog_join(pathOut, dir, fileName);
    f = fopen(pathOut, "r");
    if (f == NULL)
        fprintf(stderr, "%s stand-in: cannot open catalog %s (%s); set %s to the catalog folder\n",
                library, pathOut, strerror(errno), CATALOG_ENV_DIR);
    return f;
}

/*
 * Reads the next line that holds an entry and splits it at '|' into trimmed fields.
 * Returns the number of fields, or -1 at end of file. *lineNo counts the lines read.
 * A line longer than CATALOG_LINE_MAX is reported and skipped.
 */
static int catalog_nextLine(const char *library, const char *path, FILE *f, int *lineNo,
                            char *line, char **fields)
{
    while (fgets(line, CATALOG_LINE_MAX, f) != NULL) {
        size_t len = strlen(line);
        char *p, *start;
        int n = 0;

        ++*lineNo;
        if (len > 0 && line[len - 1] != '\n' && !feof(f)) {
            int c;
            fprintf(stderr, "%s stand-in: %s:%d: line longer than %d characters, skipped\n",
                    library, path, *lineNo, CATALOG_LINE_MAX - 2);
            while ((c = fgetc(f)) != EOF && c != '\n')
                ;
            continue;
        }
        while (len > 0 && (line[len - 1] == '\n' || line[len - 1] == '\r'))
            line[--len] = '\0';

        p = line;
        while (isspace((unsigned char)*p))
            p++;
        if (*p == '\0' || *p == '#')
            continue;

        for (start = line;; ) {
            char *bar = strchr(start, '|');
            char *end;
            if (bar != NULL)
                *bar = '\0';
            while (isspace((unsigned char)*start))
                start++;
            end = start + strlen(start);
            while (end > start && isspace((unsigned char)end[-1]))
                *--end = '\0';
            if (n < CATALOG_FIELDS_MAX)
                fields[n] = start;
            n++;
            if (bar == NULL)
                break;
            start = bar + 1;
        }
        return n;
    }
    return -1;
}

/* Copies text into a fixed field of size bytes; 0 (and nothing copied) if it does not fit. */
static int catalog_copy(char *dst, size_t size, const char *text)
{
    size_t n = strlen(text);
    if (n >= size)
        return 0;
    memcpy(dst, text, n + 1);
    return 1;
}

/* Whole-field decimal integer in [min, max]; 0 if the field is anything else. */
static int catalog_parseInt(const char *text, long min, long max, long *value)
{
    char *end;
    long v;
    if (text[0] == '\0')
        return 0;
    errno = 0;
    v = strtol(text, &end, 10);
    if (errno != 0 || *end != '\0' || v < min || v > max)
        return 0;
    *value = v;
    return 1;
}

#endif /* BRIMETO_CATALOG_H */
