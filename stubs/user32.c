/*
 * Stand-in for Windows' user32.dll, built as libuser32.so: RegisterDeviceNotification, which
 * DeviceListener calls. It watches the device file that FWU_DEVICES names and, as Windows does
 * when a USB device comes or goes, posts WM_DEVICECHANGE with a DEV_BROADCAST_DEVICEINTERFACE to
 * every registered window. Mono's message loop takes an X11 ClientMessage of type
 * _SWF_PostMessageAtom as a posted message (handle, message, wParam, lParam).
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <unistd.h>
#include <xcb/xcb.h>

#define WM_DEVICECHANGE 0x0219
#define DBT_DEVICEARRIVAL 0x8000
#define DBT_DEVICEREMOVECOMPLETE 0x8004
#define MAX_LINES 64
#define SLOTS 1024
#define SLOT_SIZE 256

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static uint32_t windows[64];
static int window_count = 0;

/* Reads the VID and PID of each device line as "VID_xxxx&PID_xxxx". */
static int read_devices(char lines[][32])
{
    const char *path = getenv("FWU_DEVICES");
    FILE *f = path ? fopen(path, "r") : NULL;
    char line[256], vid[8], pid[8];
    int count = 0;
    while (f && count < MAX_LINES && fgets(line, sizeof line, f))
    {
        if (line[0] != '#' && sscanf(line, "%7s %7s", vid, pid) == 2)
        {
            snprintf(lines[count++], 32, "VID_%s&PID_%s", vid, pid);
        }
    }
    if (f)
    {
        fclose(f);
    }
    return count;
}

static int contains(char lines[][32], int count, const char *id)
{
    for (int i = 0; i < count; i++)
    {
        if (strcmp(lines[i], id) == 0)
        {
            return 1;
        }
    }
    return 0;
}

/*
 * lParam travels as 32 bits, so the broadcast lives in memory below 2^31, mapped at the first free
 * multiple of 256 MiB there (on x86-64 and Arm alike); each message has its own slot, reused only
 * after SLOTS more messages.
 */
static uint8_t *next_broadcast(const char *id)
{
    static uint8_t *area = NULL;
    static int next = 0;
    char name[128];
    for (uintptr_t at = 0x10000000; area == NULL && at < 0x80000000u; at += 0x10000000)
    {
        void *mapped = mmap((void *)at, SLOTS * SLOT_SIZE, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0);
        area = mapped == MAP_FAILED ? NULL : mapped;
    }
    uint8_t *slot = area + (next++ % SLOTS) * SLOT_SIZE;
    int len = snprintf(name, sizeof name, "\\\\?\\USB#%s#0000#{A5DCBF10-6530-11D2-901F-00C04FB951ED}", id) + 1;
    memset(slot, 0, SLOT_SIZE);
    *(int32_t *)slot = 28 + 2 * len;
    *(int32_t *)(slot + 4) = 5;
    for (int c = 0; c < len; c++)
    {
        slot[28 + 2 * c] = (uint8_t)name[c];
    }
    return slot;
}

static void post(xcb_connection_t *conn, xcb_atom_t atom, uint32_t change, const char *id)
{
    uint8_t *broadcast = next_broadcast(id);
    pthread_mutex_lock(&lock);
    for (int w = 0; w < window_count; w++)
    {
        xcb_client_message_event_t ev;
        memset(&ev, 0, sizeof ev);
        ev.response_type = XCB_CLIENT_MESSAGE;
        ev.format = 32;
        ev.window = windows[w];
        ev.type = atom;
        ev.data.data32[0] = windows[w];
        ev.data.data32[1] = WM_DEVICECHANGE;
        ev.data.data32[2] = change;
        ev.data.data32[3] = (uint32_t)(uintptr_t)broadcast;
        xcb_send_event(conn, 0, windows[w], XCB_EVENT_MASK_NO_EVENT, (const char *)&ev);
    }
    pthread_mutex_unlock(&lock);
    xcb_flush(conn);
}

static void *watch(void *arg)
{
    static char before[MAX_LINES][32], now[MAX_LINES][32];
    xcb_connection_t *conn = xcb_connect(NULL, NULL);
    xcb_intern_atom_reply_t *reply = xcb_intern_atom_reply(conn, xcb_intern_atom(conn, 0, 20, "_SWF_PostMessageAtom"), NULL);
    xcb_atom_t atom = reply ? reply->atom : XCB_ATOM_NONE;
    free(reply);
    int before_count = read_devices(before);
    for (;;)
    {
        usleep(250000);
        int now_count = read_devices(now);
        for (int i = 0; i < now_count; i++)
        {
            if (!contains(before, before_count, now[i]))
            {
                post(conn, atom, DBT_DEVICEARRIVAL, now[i]);
            }
        }
        for (int i = 0; i < before_count; i++)
        {
            if (!contains(now, now_count, before[i]))
            {
                post(conn, atom, DBT_DEVICEREMOVECOMPLETE, before[i]);
            }
        }
        memcpy(before, now, sizeof now);
        before_count = now_count;
        /* Errors for windows that are gone come back as events; they are dropped. */
        xcb_generic_event_t *event;
        while ((event = xcb_poll_for_event(conn)) != NULL)
        {
            free(event);
        }
    }
    return NULL;
}

void *RegisterDeviceNotification(void *recipient, void *filter, uint32_t flags)
{
    static pthread_t watcher;
    pthread_mutex_lock(&lock);
    if (window_count < 64)
    {
        windows[window_count++] = (uint32_t)(uintptr_t)recipient;
    }
    if (window_count == 1)
    {
        pthread_create(&watcher, NULL, watch, NULL);
    }
    pthread_mutex_unlock(&lock);
    return recipient;
}
