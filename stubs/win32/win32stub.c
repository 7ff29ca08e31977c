/*
 * Stand-in for the Windows API entry points (user32, gdi32, shell32) that the program's code
 * calls through P/Invoke, for running it on Mono under Linux. It never acts on the machine:
 * every function answers as Windows does when there is no such window or device (0 / FALSE),
 * except GetLastInputInfo, which reports the X server's real idle time (XScreenSaver
 * extension on $DISPLAY) against the clock of Mono's Environment.TickCount.
 * Built by 002_galreNo/galreNo.csproj into libwin32stub.so; the *.dll.config files beside it
 * map "user32.dll", "gdi32", "shell32.dll"... onto it.
 */
#include <pthread.h>
#include <stdint.h>
#include <time.h>
#include <X11/Xlib.h>
#include <X11/extensions/scrnsaver.h>

typedef int BOOL;
typedef struct { uint32_t cbSize; uint32_t dwTime; } LASTINPUTINFO;
typedef struct { int32_t left, top, right, bottom; } RECT;

/* user32 */
void *GetWindowDC(void *hWnd) { return 0; }
int ReleaseDC(void *hWnd, void *hDC) { return 0; }
void *GetForegroundWindow(void) { return 0; }
BOOL GetWindowRect(void *hWnd, RECT *rect) { rect->left = rect->top = rect->right = rect->bottom = 0; return 0; }
intptr_t SendMessage(void *hWnd, uint32_t msg, intptr_t wParam, intptr_t lParam) { return 0; }

/* One connection, kept open: an X server with no client left resets itself, idle time too. */
static Display *dpy;
static pthread_mutex_t dpy_lock = PTHREAD_MUTEX_INITIALIZER;

BOOL GetLastInputInfo(LASTINPUTINFO *plii)
{
    int event_base, error_base;
    BOOL ok = 0;
    if (plii == 0 || plii->cbSize != sizeof(LASTINPUTINFO))
        return 0;
    pthread_mutex_lock(&dpy_lock);
    if (dpy == 0)
        dpy = XOpenDisplay(0);
    if (dpy != 0 && XScreenSaverQueryExtension(dpy, &event_base, &error_base)) {
        XScreenSaverInfo *info = XScreenSaverAllocInfo();
        if (info && XScreenSaverQueryInfo(dpy, DefaultRootWindow(dpy), info)) {
            /* Mono's Environment.TickCount is CLOCK_MONOTONIC_COARSE in ms, cut to 32 bits. */
            struct timespec ts;
            clock_gettime(CLOCK_MONOTONIC_COARSE, &ts);
            uint64_t now_ms = (uint64_t)ts.tv_sec * 1000 + ts.tv_nsec / 1000000;
            plii->dwTime = (uint32_t)(now_ms - info->idle);
            ok = 1;
        }
        XFree(info);
    }
    pthread_mutex_unlock(&dpy_lock);
    return ok;
}

/* gdi32 */
BOOL GetDeviceGammaRamp(void *hDC, void *ramp) { return 0; }
BOOL SetDeviceGammaRamp(void *hDC, void *ramp) { return 0; }
BOOL DeleteObject(void *hObject) { return 0; }
void *SelectObject(void *hDC, void *hObject) { return 0; }
void *CreateCompatibleDC(void *hDC) { return 0; }
void *CreateDC(const char *driver, const char *device, const char *output, void *initData) { return 0; }
BOOL DeleteDC(void *hDC) { return 0; }

/* shell32 */
void SHChangeNotify(uint32_t eventId, uint32_t flags, void *item1, void *item2) { }
