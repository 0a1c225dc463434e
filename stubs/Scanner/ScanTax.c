/* Stand-in for ScanTax.dll, the tax scanner library SAScanner calls (scanner types 0 and 1): a scan
   copies an invoice image of the source folder (page.c) to the path asked for.
   Codes as SAScanner reads them: 1 success, 0 illegal parameter, 2 no device / not this device /
   no paper, 5 image not saved. */
#include "page.h"

static int initialised = 0;

int ScannerInitialize(void)
{
    initialised = 1;
    return 1;
}

int ScannerTerminate(void)
{
    initialised = 0;
    return 1;
}

int SamsungnScan(int ImageType, int Res, int Brightness, int Contrast, int Left, int Top, int Right, int Bottom,
                 const char *SaveFilePath, int Rotate, int RedFilter, int Bit, int FeederEnable, int nScannerType)
{
    char image[4096];
    if (!initialised || nScannerType < 0 || nScannerType > 1)
        return 2;
    if (SaveFilePath == 0 || *SaveFilePath == '\0' || Res < 0 || Right < Left || Bottom < Top || Left < 0 || Top < 0)
        return 0;
    if (!page_take(FeederEnable, image, sizeof image))
        return 2;
    return page_copy(image, SaveFilePath) ? 1 : 5;
}
