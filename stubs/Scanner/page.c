/* Stand-in helper shared by the native scanner and OCR stand-ins: the "paper" is the invoice images
   in the ScanSource folder beside the library (or $PRISAVEX_SCAN_SOURCE); each image has a text
   file of its fields beside it (KEY=value lines: FPDM FPHM KPRQ JE SE GFSBH XFSBH MW1..MW4 FYJ). */
#define _GNU_SOURCE
#include "page.h"
#include <dirent.h>
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

#define MAX_PAGES 256

static int feeder_next = 0;

void page_set(char *dst, size_t n, const char *src)
{
    if (n == 0) return;
    if (src == NULL) src = "";
    strncpy(dst, src, n - 1);
    dst[n - 1] = '\0';
}

static void source_dir(char *dir, size_t size)
{
    const char *env = getenv("PRISAVEX_SCAN_SOURCE");
    Dl_info info;
    if (env != NULL && *env != '\0') {
        page_set(dir, size, env);
        return;
    }
    if (dladdr((void *)source_dir, &info) && info.dli_fname != NULL && strchr(info.dli_fname, '/') != NULL) {
        page_set(dir, size, info.dli_fname);
        *strrchr(dir, '/') = '\0';
        strncat(dir, "/ScanSource", size - strlen(dir) - 1);
        return;
    }
    page_set(dir, size, "ScanSource");
}

static int is_image(const char *name)
{
    static const char *exts[] = { ".bmp", ".png", ".jpg", ".jpeg", ".tif", ".tiff", NULL };
    const char *dot = strrchr(name, '.');
    int i;
    if (dot == NULL) return 0;
    for (i = 0; exts[i] != NULL; i++)
        if (strcasecmp(dot, exts[i]) == 0) return 1;
    return 0;
}

static int by_name(const void *a, const void *b)
{
    return strcmp(*(const char * const *)a, *(const char * const *)b);
}

int page_take(int feeder, char *image, size_t size)
{
    char dir[4096];
    char *names[MAX_PAGES];
    int count = 0, pick, i;
    struct dirent *entry;
    DIR *d;

    source_dir(dir, sizeof dir);
    d = opendir(dir);
    if (d == NULL) return 0;
    while ((entry = readdir(d)) != NULL && count < MAX_PAGES)
        if (entry->d_name[0] != '.' && is_image(entry->d_name))
            names[count++] = strdup(entry->d_name);
    closedir(d);
    qsort(names, count, sizeof names[0], by_name);

    pick = 0;
    if (feeder) {
        if (feeder_next >= count) {
            /* tray empty: the next batch starts again from the first sheet */
            feeder_next = 0;
            pick = -1;
        } else
            pick = feeder_next++;
    } else if (count == 0)
        pick = -1;

    if (pick >= 0)
        snprintf(image, size, "%s/%s", dir, names[pick]);
    for (i = 0; i < count; i++) free(names[i]);
    return pick >= 0;
}

static void sidecar(const char *image, char *text, size_t size)
{
    const char *slash = strrchr(image, '/');
    const char *dot = strrchr(image, '.');
    size_t stem = (dot != NULL && (slash == NULL || dot > slash)) ? (size_t)(dot - image) : strlen(image);
    if (stem + 5 > size) stem = size - 5;
    memcpy(text, image, stem);
    strcpy(text + stem, ".txt");
}

static int copy_file(const char *from, const char *to)
{
    char buf[65536];
    size_t n;
    FILE *in = fopen(from, "rb"), *out;
    if (in == NULL) return 0;
    out = fopen(to, "wb");
    if (out == NULL) { fclose(in); return 0; }
    while ((n = fread(buf, 1, sizeof buf, in)) > 0)
        if (fwrite(buf, 1, n, out) != n) { fclose(in); fclose(out); return 0; }
    fclose(in);
    return fclose(out) == 0;
}

int page_copy(const char *image, const char *dest)
{
    char from[4096], to[4096];
    struct stat st;
    if (dest == NULL || *dest == '\0' || !copy_file(image, dest)) return 0;
    sidecar(image, from, sizeof from);
    sidecar(dest, to, sizeof to);
    if (stat(from, &st) == 0)
        return copy_file(from, to);
    remove(to);
    return 1;
}

static void trim(char *s)
{
    size_t n = strlen(s);
    while (n > 0 && (s[n - 1] == '\n' || s[n - 1] == '\r' || s[n - 1] == ' ' || s[n - 1] == '\t'))
        s[--n] = '\0';
}

int page_read_fields(const char *image, page_fields *f)
{
    char text[4096], line[512];
    struct stat st;
    FILE *in;
    memset(f, 0, sizeof *f);
    if (image == NULL || stat(image, &st) != 0) return 0;
    sidecar(image, text, sizeof text);
    in = fopen(text, "r");
    if (in == NULL) return -1;
    while (fgets(line, sizeof line, in) != NULL) {
        char *eq = strchr(line, '='), *key = line, *value;
        if (eq == NULL || line[0] == '#') continue;
        *eq = '\0';
        value = eq + 1;
        trim(key);
        trim(value);
        if (strcmp(key, "FPDM") == 0) page_set(f->fpdm, sizeof f->fpdm, value);
        else if (strcmp(key, "FPHM") == 0) page_set(f->fphm, sizeof f->fphm, value);
        else if (strcmp(key, "KPRQ") == 0) page_set(f->kprq, sizeof f->kprq, value);
        else if (strcmp(key, "JE") == 0) page_set(f->je, sizeof f->je, value);
        else if (strcmp(key, "SE") == 0) page_set(f->se, sizeof f->se, value);
        else if (strcmp(key, "GFSBH") == 0) page_set(f->gfsbh, sizeof f->gfsbh, value);
        else if (strcmp(key, "XFSBH") == 0) page_set(f->xfsbh, sizeof f->xfsbh, value);
        else if (strncmp(key, "MW", 2) == 0 && key[2] >= '1' && key[2] <= '4' && key[3] == '\0')
            page_set(f->mw[key[2] - '1'], sizeof f->mw[0], value);
        else if (strcmp(key, "FYJ") == 0) f->fyj = atoi(value);
    }
    fclose(in);
    return 1;
}
