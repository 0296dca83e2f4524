/*
 * Stand-in for the Windows kernel32 functions that Zendania.A03.Framework calls through
 * DllImport (IO/IniFile.cs: the private profile functions; IO/FileExt.cs: GetTempFileName).
 * Built with gcc by Zendania.A03.Framework.csproj as libkernel32.so; Mono loads it through
 * the dllmap in Zendania.A03.Framework.dll.config. It really reads and writes INI files
 * (sections and keys without regard to case, as Windows does) and creates temp files.
 * Strings arrive as UTF-8 (Mono's marshalling of "ANSI" strings on Linux).
 */
#include <ctype.h>
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <unistd.h>

typedef struct { char **lines; int count; } ini_t;

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s)) s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = '\0';
    return s;
}

/* Reads the file into lines; a missing file gives an empty list and returns 0. */
static int ini_load(const char *file, ini_t *ini)
{
    char buf[4096];
    FILE *f = fopen(file, "r");
    ini->lines = NULL; ini->count = 0;
    if (!f) return 0;
    while (fgets(buf, sizeof buf, f)) {
        buf[strcspn(buf, "\r\n")] = '\0';
        ini->lines = realloc(ini->lines, sizeof(char *) * (ini->count + 1));
        ini->lines[ini->count++] = strdup(buf);
    }
    fclose(f);
    return 1;
}

static int ini_save(const char *file, ini_t *ini)
{
    int i;
    FILE *f = fopen(file, "w");
    if (!f) return 0;
    for (i = 0; i < ini->count; i++)
        if (ini->lines[i]) fprintf(f, "%s\r\n", ini->lines[i]);
    return fclose(f) == 0;
}

static void ini_free(ini_t *ini)
{
    int i;
    for (i = 0; i < ini->count; i++) free(ini->lines[i]);
    free(ini->lines);
}

/* Index of the "[section]" line, or -1. */
static int find_section(ini_t *ini, const char *section)
{
    int i;
    for (i = 0; i < ini->count; i++) {
        char tmp[4096], *s;
        strcpy(tmp, ini->lines[i]);
        s = trim(tmp);
        if (*s == '[' && s[strlen(s) - 1] == ']') {
            s[strlen(s) - 1] = '\0';
            if (strcasecmp(trim(s + 1), section) == 0) return i;
        }
    }
    return -1;
}

/* Index after the last line of the section starting at sec. */
static int section_end(ini_t *ini, int sec)
{
    int i;
    for (i = sec + 1; i < ini->count; i++) {
        char tmp[4096];
        strcpy(tmp, ini->lines[i]);
        if (*trim(tmp) == '[') break;
    }
    return i;
}

/* Index of the key line within the section, or -1; *value points into a static copy. */
static int find_key(ini_t *ini, int sec, const char *key, char **value)
{
    static char tmp[4096];
    int i, end = section_end(ini, sec);
    for (i = sec + 1; i < end; i++) {
        char *eq;
        strcpy(tmp, ini->lines[i]);
        eq = strchr(tmp, '=');
        if (!eq || *trim(tmp) == ';') continue;
        *eq = '\0';
        if (strcasecmp(trim(tmp), key) == 0) {
            if (value) *value = trim(eq + 1);
            return i;
        }
    }
    return -1;
}

static void insert_line(ini_t *ini, int at, const char *text)
{
    ini->lines = realloc(ini->lines, sizeof(char *) * (ini->count + 1));
    memmove(ini->lines + at + 1, ini->lines + at, sizeof(char *) * (ini->count - at));
    ini->lines[at] = strdup(text);
    ini->count++;
}

static void remove_lines(ini_t *ini, int from, int to)
{
    int i;
    for (i = from; i < to; i++) free(ini->lines[i]);
    memmove(ini->lines + from, ini->lines + to, sizeof(char *) * (ini->count - to));
    ini->count -= to - from;
}

/* Copies at most size - 1 bytes and returns the number copied. */
static int copy_out(char *dest, int size, const char *src)
{
    int n = (int)strlen(src);
    if (size <= 0) return 0;
    if (n > size - 1) n = size - 1;
    memcpy(dest, src, n);
    dest[n] = '\0';
    return n;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *result, int size, const char *file)
{
    ini_t ini;
    int sec, n;
    char *value = NULL;
    char defcopy[4096];
    strncpy(defcopy, def ? def : "", sizeof defcopy - 1);
    defcopy[sizeof defcopy - 1] = '\0';
    if (!file || !ini_load(file, &ini)) {
        errno = ENOENT;
        return copy_out(result, size, trim(defcopy));
    }
    sec = section && key ? find_section(&ini, section) : -1;
    if (sec < 0 || find_key(&ini, sec, key, &value) < 0) {
        errno = ENOENT;
        value = trim(defcopy);
    } else if (strlen(value) >= 2 && (value[0] == '"' || value[0] == '\'') && value[strlen(value) - 1] == value[0]) {
        value[strlen(value) - 1] = '\0';
        value++;
    }
    n = copy_out(result, size, value);
    ini_free(&ini);
    return n;
}

/* key NULL removes the section, value NULL removes the key, else the key is set (file, section
 * and key are created as needed). Returns non-zero on success. */
int64_t WritePrivateProfileString(const char *section, const char *key, const char *value,
                                  const char *file)
{
    ini_t ini;
    int sec, k, ok;
    char line[4096];
    if (!section || !file) { errno = EINVAL; return 0; }
    ini_load(file, &ini);
    sec = find_section(&ini, section);
    if (!key) {
        if (sec >= 0) remove_lines(&ini, sec, section_end(&ini, sec));
    } else if (!value) {
        if (sec >= 0 && (k = find_key(&ini, sec, key, NULL)) >= 0) remove_lines(&ini, k, k + 1);
    } else {
        snprintf(line, sizeof line, "%s=%s", key, value);
        if (sec < 0) {
            char header[4096];
            snprintf(header, sizeof header, "[%s]", section);
            insert_line(&ini, ini.count, header);
            insert_line(&ini, ini.count, line);
        } else if ((k = find_key(&ini, sec, key, NULL)) >= 0) {
            free(ini.lines[k]);
            ini.lines[k] = strdup(line);
        } else {
            int end = section_end(&ini, sec);
            char tmp[4096];
            /* new keys go after the section's last non-empty line */
            while (end > sec + 1 && (strcpy(tmp, ini.lines[end - 1]), *trim(tmp) == '\0')) end--;
            insert_line(&ini, end, line);
        }
    }
    ok = ini_save(file, &ini);
    ini_free(&ini);
    return ok;
}

/* Fills result with "key=value\0...\0\0" and returns the bytes written without the last NUL. */
unsigned int GetPrivateProfileSection(const char *section, char *result, unsigned int size,
                                      const char *file)
{
    ini_t ini;
    int sec, i, end;
    unsigned int pos = 0;
    if (size < 2) return 0;
    result[0] = result[1] = '\0';
    if (!file || !ini_load(file, &ini)) { errno = ENOENT; return 0; }
    sec = find_section(&ini, section);
    end = sec < 0 ? sec : section_end(&ini, sec);
    for (i = sec + 1; sec >= 0 && i < end; i++) {
        char tmp[4096], *s;
        size_t n;
        strcpy(tmp, ini.lines[i]);
        s = trim(tmp);
        if (*s == '\0' || *s == ';') continue;
        n = strlen(s);
        if (pos + n + 2 > size) break;
        memcpy(result + pos, s, n + 1);
        pos += (unsigned int)n + 1;
    }
    result[pos] = '\0';
    ini_free(&ini);
    return pos;
}

/* Builds path/<prefix:3><hex>.tmp; with unique 0 it creates a new empty file with a name not yet
 * taken and returns its number, else it only builds the name. Returns 0 on failure. */
unsigned int GetTempFileName(const char *path, const char *prefix, unsigned int unique, char *result)
{
    unsigned int number = unique ? unique : (unsigned int)(time(NULL) ^ getpid()) & 0xFFFF;
    int tries;
    for (tries = 0; tries < 0x10000; tries++) {
        int fd;
        if (number == 0) number = 1;
        snprintf(result, 260, "%s%s%.3s%X.tmp", path,
                 path[0] && path[strlen(path) - 1] == '/' ? "" : "/", prefix ? prefix : "", number);
        if (unique) return unique;
        fd = open(result, O_CREAT | O_EXCL | O_WRONLY, 0600);
        if (fd >= 0) { close(fd); return number; }
        if (errno != EEXIST) return 0;
        number = (number + 1) & 0xFFFF;
    }
    return 0;
}
