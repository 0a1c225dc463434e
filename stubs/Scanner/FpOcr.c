/* Stand-in for the invoice OCR engine (FpOcr.dll) that ScanRecord binds: the HW/HY recognition
   (HWHYScan), the EPSON recognition (EPSONHZTaxReco) and the WenTong engine, which drives the
   scanner itself with the settings in simple.cfg (WTInit, WTScan, FpTwainSetup). Recognition reads
   the fields from the text file beside the image (page.c); a sheet whose text file says FYJ=1 or 2
   is reported as a copy (17, 18) with its fields.
   Codes (Scanner.GetOcrErrorMessage): 0 success, 1 no image, 2 nothing recognised, 3 engine not
   initialised, 4 scanner type not supported, 5 no simple.cfg, 6 no paper, 7 image not saved. */
#include "page.h"
#include <stdio.h>
#include <string.h>
#include <sys/stat.h>

typedef struct {
    char FILENAME[260];
    char FPDM[32], FPHM[32], KPRQ[16], JE[32], SE[32], GFSBH[32], XFSBH[32];
    char MW1[64], MW2[64], MW3[64], MW4[64];
} HWHYFP;

typedef struct {
    char FpImage[260];
    char Fpdm[32], Fphm[32], Kprq[16], Je[32], Se[32], Gfsbh[32], Xfsbh[32];
} EPSONTagInvoiceData;

typedef struct {
    char Mw1[64], Mw2[64], Mw3[64], Mw4[64];
} EPSONInvoiceExtData;

/* the bar code printed on the invoice: its code and number */
typedef struct {
    char Code[64];
} EPSONTagBarCode;

#define WT_TYPES 5

static int wt_type = -1;    /* WenTong engine: scanner type it was started for */
static int wthy_type = -1;  /* HY engine */

static int fyj_code(const page_fields *f)
{
    return f->fyj == 1 ? 17 : f->fyj == 2 ? 18 : 0;
}

static int recognise(const char *image, HWHYFP *fp)
{
    page_fields f;
    int read = page_read_fields(image, &f);
    if (read == 0) return 1;
    if (read < 0) return 2;
    page_set(fp->FPDM, sizeof fp->FPDM, f.fpdm);
    page_set(fp->FPHM, sizeof fp->FPHM, f.fphm);
    page_set(fp->KPRQ, sizeof fp->KPRQ, f.kprq);
    page_set(fp->JE, sizeof fp->JE, f.je);
    page_set(fp->SE, sizeof fp->SE, f.se);
    page_set(fp->GFSBH, sizeof fp->GFSBH, f.gfsbh);
    page_set(fp->XFSBH, sizeof fp->XFSBH, f.xfsbh);
    page_set(fp->MW1, sizeof fp->MW1, f.mw[0]);
    page_set(fp->MW2, sizeof fp->MW2, f.mw[1]);
    page_set(fp->MW3, sizeof fp->MW3, f.mw[2]);
    page_set(fp->MW4, sizeof fp->MW4, f.mw[3]);
    return fyj_code(&f);
}

int HWHYScan(HWHYFP *fp)
{
    return recognise(fp->FILENAME, fp);
}

int EPSONHZTaxReco(EPSONTagInvoiceData *data, EPSONInvoiceExtData *ext, EPSONTagBarCode *bar)
{
    page_fields f;
    int read = page_read_fields(data->FpImage, &f);
    memset(ext, 0, sizeof *ext);
    memset(bar, 0, sizeof *bar);
    if (read == 0) return 1;
    if (read < 0) return 2;
    page_set(data->Fpdm, sizeof data->Fpdm, f.fpdm);
    page_set(data->Fphm, sizeof data->Fphm, f.fphm);
    page_set(data->Kprq, sizeof data->Kprq, f.kprq);
    page_set(data->Je, sizeof data->Je, f.je);
    page_set(data->Se, sizeof data->Se, f.se);
    page_set(data->Gfsbh, sizeof data->Gfsbh, f.gfsbh);
    page_set(data->Xfsbh, sizeof data->Xfsbh, f.xfsbh);
    page_set(ext->Mw1, sizeof ext->Mw1, f.mw[0]);
    page_set(ext->Mw2, sizeof ext->Mw2, f.mw[1]);
    page_set(ext->Mw3, sizeof ext->Mw3, f.mw[2]);
    page_set(ext->Mw4, sizeof ext->Mw4, f.mw[3]);
    snprintf(bar->Code, sizeof bar->Code, "%s%s", f.fpdm, f.fphm);
    return fyj_code(&f);
}

int WTInit(int scannerType)
{
    if (scannerType < 0 || scannerType >= WT_TYPES) return 4;
    wt_type = scannerType;
    return 0;
}

void WTTerminate(void)
{
    wt_type = -1;
}

int WTHYInit(int scannerType)
{
    if (scannerType < 0 || scannerType >= WT_TYPES) return 4;
    wthy_type = scannerType;
    return 0;
}

void WTHYTerminate(void)
{
    wthy_type = -1;
}

/* The scanner's own settings panel, opened by the engine: it needs the engine started and its
   settings file (simple.cfg in the current folder). */
int FpTwainSetup(void)
{
    struct stat st;
    if (wt_type < 0 && wthy_type < 0) return 3;
    return stat("simple.cfg", &st) == 0 ? 0 : 5;
}

/* The engine scans one sheet (feeder: the next sheet) with simple.cfg into fp->FILENAME and
   recognises it. */
int WTScan(HWHYFP *fp, int feeder)
{
    char image[4096];
    struct stat st;
    if (wt_type < 0 && wthy_type < 0) return 3;
    if (stat("simple.cfg", &st) != 0) return 5;
    if (!page_take(feeder, image, sizeof image)) return 6;
    if (!page_copy(image, fp->FILENAME)) return 7;
    return recognise(fp->FILENAME, fp);
}
