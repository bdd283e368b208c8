/*
 * Stand-in for Windows' setupapi.dll, built as libsetupapi.so: the SetupDi calls that
 * SetupAPI (src/DJKrakenV3ProFWU.WinAPIProc.cs) makes, answered from the device file that
 * FWU_DEVICES names. One device a line: VID PID [PORT], with "-" for no port; a bootloader line
 * goes on with the line its device gets back at reset (see flashtool.exe).
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct
{
    uint32_t cbSize;
    uint8_t ClassGuid[16];
    uint32_t DevInst;
    void *Reserved;
} SP_DEVINFO_DATA;

typedef struct
{
    int count;
    char vid[64][8], pid[64][8], port[64][32];
} devlist;

void *SetupDiGetClassDevsW(void *classguid, const uint16_t *enumerator, void *hwnd, uint32_t flags)
{
    devlist *list = calloc(1, sizeof(devlist));
    const char *path = getenv("FWU_DEVICES");
    FILE *f = path ? fopen(path, "r") : NULL;
    char line[256];
    while (f && list->count < 64 && fgets(line, sizeof line, f))
    {
        int i = list->count;
        strcpy(list->port[i], "-");
        if (line[0] != '#' && sscanf(line, "%7s %7s %31s", list->vid[i], list->pid[i], list->port[i]) >= 2)
        {
            list->count++;
        }
    }
    if (f)
    {
        fclose(f);
    }
    return list;
}

int SetupDiEnumDeviceInfo(void *set, uint32_t index, SP_DEVINFO_DATA *data)
{
    if (index >= (uint32_t)((devlist *)set)->count)
    {
        return 0;
    }
    data->DevInst = index;
    return 1;
}

/* SPDRP_HARDWAREID (1) as a multi-string, SPDRP_FRIENDLYNAME (12) with the port, in UTF-16. */
int SetupDiGetDeviceRegistryPropertyW(void *set, SP_DEVINFO_DATA *data, uint32_t property, uint32_t *regtype, uint8_t *buffer, uint32_t size, uint32_t *required)
{
    devlist *list = set;
    int i = data->DevInst;
    char text[128];
    int len;
    if (property == 1)
    {
        len = snprintf(text, sizeof text, "USB\\VID_%s&PID_%s", list->vid[i], list->pid[i]) + 2;
        *regtype = 7;
    }
    else if (property == 12)
    {
        if (strcmp(list->port[i], "-") == 0)
        {
            len = snprintf(text, sizeof text, "USB Input Device") + 1;
        }
        else
        {
            len = snprintf(text, sizeof text, "USB Serial Device (%s)", list->port[i]) + 1;
        }
        *regtype = 1;
    }
    else
    {
        return 0;
    }
    text[len - 1] = 0;
    *required = len * 2;
    if (size < (uint32_t)len * 2)
    {
        return 0;
    }
    for (int c = 0; c < len; c++)
    {
        buffer[2 * c] = (uint8_t)text[c];
        buffer[2 * c + 1] = 0;
    }
    return 1;
}

int SetupDiDestroyDeviceInfoList(void *set)
{
    free(set);
    return 1;
}
