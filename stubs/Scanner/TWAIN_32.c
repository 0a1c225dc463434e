/* Stand-in for the TWAIN data source manager (TWAIN_32.dll) that CommonScan calls: it lists one data
   source, the stand-in scanner, opens and closes it, and accepts its user interface (there is no
   scanner panel to show). Only the triplets CommonScan sends; others give TWRC_FAILURE. */
#include <stdint.h>
#include <string.h>

#pragma pack(push, 2)
typedef struct {
    uint16_t MajorNum, MinorNum, Language, Country;
    char Info[34];
} TW_VERSION;

typedef struct {
    uint32_t Id;
    TW_VERSION Version;
    uint16_t ProtocolMajor, ProtocolMinor;
    uint32_t SupportedGroups;
    char Manufacturer[34], ProductFamily[34], ProductName[34];
} TW_IDENTITY;

typedef struct {
    uint16_t ShowUI, ModalUI;
    void *hParent;
} TW_USERINTERFACE;
#pragma pack(pop)

#define DG_CONTROL 1
#define DAT_IDENTITY 3
#define DAT_PARENT 4
#define DAT_USERINTERFACE 9
#define MSG_GETDEFAULT 3
#define MSG_GETFIRST 4
#define MSG_GETNEXT 5
#define MSG_OPENDSM 0x301
#define MSG_CLOSEDSM 0x302
#define MSG_OPENDS 0x401
#define MSG_CLOSEDS 0x402
#define MSG_DISABLEDS 0x501
#define MSG_ENABLEDSUIONLY 0x503
#define TWRC_SUCCESS 0
#define TWRC_FAILURE 1
#define TWRC_ENDOFLIST 7

#define SOURCE_NAME "Stand-in Scanner"

/* 0 closed, 1 manager open, 2 source open, 3 source user interface enabled */
static int state = 0;
static int listed = 0;

static void source_identity(TW_IDENTITY *id)
{
    memset(id, 0, sizeof *id);
    id->Id = 1;
    id->Version.MajorNum = 1;
    strcpy(id->Version.Info, "1.0");
    id->ProtocolMajor = 1;
    id->ProtocolMinor = 9;
    id->SupportedGroups = 3;
    strcpy(id->Manufacturer, "Prisavex");
    strcpy(id->ProductFamily, "Stand-in");
    strcpy(id->ProductName, SOURCE_NAME);
}

uint16_t DSM_Entry(TW_IDENTITY *origin, TW_IDENTITY *dest, uint32_t dg, uint16_t dat, uint16_t msg, void *data)
{
    if (dg != DG_CONTROL || origin == NULL)
        return TWRC_FAILURE;
    if (dat == DAT_PARENT) {
        if (msg == MSG_OPENDSM && state == 0) { state = 1; return TWRC_SUCCESS; }
        if (msg == MSG_CLOSEDSM && state == 1) { state = 0; return TWRC_SUCCESS; }
        return TWRC_FAILURE;
    }
    if (dat == DAT_IDENTITY && data != NULL) {
        TW_IDENTITY *id = (TW_IDENTITY *)data;
        if (state < 1) return TWRC_FAILURE;
        switch (msg) {
        case MSG_GETDEFAULT:
        case MSG_GETFIRST:
            source_identity(id);
            listed = 1;
            return TWRC_SUCCESS;
        case MSG_GETNEXT:
            if (!listed) return TWRC_FAILURE;
            return TWRC_ENDOFLIST;
        case MSG_OPENDS:
            if (state != 1 || strcmp(id->ProductName, SOURCE_NAME) != 0) return TWRC_FAILURE;
            state = 2;
            return TWRC_SUCCESS;
        case MSG_CLOSEDS:
            if (state != 2) return TWRC_FAILURE;
            state = 1;
            return TWRC_SUCCESS;
        }
        return TWRC_FAILURE;
    }
    if (dat == DAT_USERINTERFACE && data != NULL && dest != NULL) {
        if (msg == MSG_ENABLEDSUIONLY && state == 2) { state = 3; return TWRC_SUCCESS; }
        if (msg == MSG_DISABLEDS && state == 3) { state = 2; return TWRC_SUCCESS; }
        return TWRC_FAILURE;
    }
    return TWRC_FAILURE;
}
