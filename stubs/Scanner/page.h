/* Stand-in helper shared by the native scanner and OCR stand-ins (ScanTax.dll, EPTwain.dll, MScan.dll, FpOcr.dll). */
#ifndef PRISAVEX_PAGE_H
#define PRISAVEX_PAGE_H
#include <stddef.h>

/* The recognised fields of one invoice, as its text file gives them. */
typedef struct {
    char fpdm[32], fphm[32], kprq[16], je[32], se[32], gfsbh[32], xfsbh[32];
    char mw[4][64];
    int fyj;
} page_fields;

/* Takes the next sheet: the flatbed always holds the first image of the source folder, the
   feeder gives the images in turn and is empty (returns 0) after the last one. */
int page_take(int feeder, char *image, size_t size);

/* Copies the sheet's image to dest, and its text file beside dest. Returns 0 when dest cannot
   be written. */
int page_copy(const char *image, const char *dest);

/* Reads the text file beside image. Returns 0 when image is missing, -1 when it has no text
   file, 1 when the fields were read. */
int page_read_fields(const char *image, page_fields *fields);

/* Copies src into a fixed buffer of size n, always terminated. */
void page_set(char *dst, size_t n, const char *src);
#endif
