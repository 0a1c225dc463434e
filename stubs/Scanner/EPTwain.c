/* Stand-in for EPTwain.dll, the scanner library EPScanner calls: a scan copies an invoice image of
   the source folder (page.c) to the path asked for.
   Codes as EPScanner reads them: 1 success, -3 parameters not accepted, -4 scan ended (feeder
   empty), -5 no image (flatbed empty), -6 image not saved. */
#include "page.h"

int EpsonScan(int ImageType, int Res, int Brightness, int Contrast, int Left, int Top, int Right, int Bottom,
              const char *SaveFilePath, int Rotate, int RedFilter, int Bit, int FeederEnable)
{
    char image[4096];
    if (SaveFilePath == 0 || *SaveFilePath == '\0' || Res < 0 || Right < Left || Bottom < Top
        || Rotate % 90 != 0 || (Bit != 1 && Bit != 2))
        return -3;
    if (!page_take(FeederEnable, image, sizeof image))
        return FeederEnable ? -4 : -5;
    return page_copy(image, SaveFilePath) ? 1 : -6;
}
