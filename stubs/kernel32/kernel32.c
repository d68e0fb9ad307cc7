/*
 * Stand-in for the two Windows KERNEL32.DLL profile calls that IniFileMethods makes
 * (GetPrivateProfileString, WritePrivateProfileString), for running under Mono on Linux.
 * Lanvitro.dll.config maps KERNEL32.DLL to this library (libkernel32.so).
 * Sections and keys match without regard to case; a missing file, section or key gives the
 * default; writing creates the file, the section and the key as needed.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s)) s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1])) *--end = '\0';
    return s;
}

/* Returns the section name when the line is a section header, else NULL. */
static char *section_of(char *line)
{
    char *s = trim(line), *close;
    if (*s != '[' || (close = strchr(s, ']')) == NULL) return NULL;
    *close = '\0';
    return trim(s + 1);
}

int GetPrivateProfileString(const char *app, const char *key, const char *def,
                            char *buf, int size, const char *file)
{
    char line[4096], copy[4096];
    const char *value = def ? def : "";
    char found[4096];
    int in_section = 0, len;
    FILE *f = file ? fopen(file, "r") : NULL;

    if (f != NULL && app != NULL && key != NULL) {
        while (fgets(line, sizeof line, f)) {
            char *name, *eq;
            strcpy(copy, line);
            if ((name = section_of(copy)) != NULL) {
                in_section = strcasecmp(name, app) == 0;
                continue;
            }
            if (!in_section || (eq = strchr(line, '=')) == NULL) continue;
            *eq = '\0';
            if (strcasecmp(trim(line), key) == 0) {
                char *v = trim(eq + 1);
                len = strlen(v);
                if (len >= 2 && (v[0] == '"' || v[0] == '\'') && v[len - 1] == v[0]) {
                    v[len - 1] = '\0';
                    v++;
                }
                strcpy(found, v);
                value = found;
                break;
            }
        }
    }
    if (f != NULL) fclose(f);
    if (buf == NULL || size <= 0) return 0;
    len = strlen(value);
    if (len > size - 1) len = size - 1;
    memcpy(buf, value, len);
    buf[len] = '\0';
    return len;
}

int WritePrivateProfileString(const char *app, const char *key, const char *value, const char *file)
{
    char line[4096], copy[4096];
    char *out = NULL;
    size_t out_len = 0;
    int in_section = 0, section_seen = 0, done = 0;
    FILE *f, *mem;

    if (app == NULL || file == NULL) return 0;
    mem = open_memstream(&out, &out_len);
    if ((f = fopen(file, "r")) != NULL) {
        while (fgets(line, sizeof line, f)) {
            char *name, *eq;
            strcpy(copy, line);
            if ((name = section_of(copy)) != NULL) {
                if (in_section && !done && key != NULL && value != NULL) {
                    fprintf(mem, "%s=%s\n", key, value);
                    done = 1;
                }
                in_section = strcasecmp(name, app) == 0;
                section_seen |= in_section;
                if (in_section && key == NULL) continue;
            } else if (in_section) {
                if (key == NULL) continue;
                strcpy(copy, line);
                if ((eq = strchr(copy, '=')) != NULL) {
                    *eq = '\0';
                    if (strcasecmp(trim(copy), key) == 0) {
                        if (value != NULL && !done) fprintf(mem, "%s=%s\n", key, value);
                        done = 1;
                        continue;
                    }
                }
            }
            fputs(line, mem);
            if (line[strlen(line) - 1] != '\n') fputc('\n', mem);
        }
        fclose(f);
    }
    if (!done && key != NULL && value != NULL) {
        if (!section_seen) fprintf(mem, "[%s]\n", app);
        fprintf(mem, "%s=%s\n", key, value);
    }
    fclose(mem);
    if ((f = fopen(file, "w")) == NULL) {
        free(out);
        return 0;
    }
    fwrite(out, 1, out_len, f);
    fclose(f);
    free(out);
    return 1;
}
