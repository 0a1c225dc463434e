/* Stand-in for MScan.dll, the scanner library MScanner calls: a scan copies an invoice image of the
   source folder (page.c) to the path in the parameters.
   Codes as MScanner reads them: 1 success, -61 not connected (not initialised), -67 scan area too
   large, -68 scan failed (no paper on the flatbed), -71 image not saved, -72 image format not
   supported, -80 feeder out of paper. */
#include "page.h"

typedef struct {
    int nImageType;      /* 1 BMP, 2 JPG, 3 TIF, 4 PNG */
    int nRes;            /* 0..4: 50, 100, 150, 200, 300 dpi */
    int nBrightness;
    int nContrast;
    int nThreshold;
    unsigned short wLeft, wTop, wRight, wBottom;
    char sSaveFilePath[260];
    int nRotate;
} ScanParam;

static int initialised = 0;

int ScannerProbe(void)
{
    char image[4096];
    return page_take(0, image, sizeof image) ? 0 : -1;
}

int InitializeScanner(void)
{
    initialised = 1;
    return 1;
}

void EndScan(void)
{
    initialised = 0;
}

static int scan(ScanParam p, int feeder)
{
    char image[4096];
    if (!initialised)
        return -61;
    if (p.nImageType < 1 || p.nImageType > 4)
        return -72;
    /* A3 is the largest sheet, in 0.1 mm */
    if (p.nRes < 0 || p.nRes > 4 || p.wRight < p.wLeft || p.wBottom < p.wTop
        || p.wRight - p.wLeft > 2970 || p.wBottom - p.wTop > 4200)
        return -67;
    if (!page_take(feeder, image, sizeof image))
        return feeder ? -80 : -68;
    return page_copy(image, p.sSaveFilePath) ? 1 : -71;
}

int MScan(ScanParam p)
{
    return scan(p, 0);
}

int ADFScan(ScanParam p, unsigned int tag)
{
    return scan(p, 1);
}
