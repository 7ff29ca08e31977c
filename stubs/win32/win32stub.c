/*
 * Stand-in for the Windows API entry points (user32, gdi32, shell32) that the program's code
 * calls through P/Invoke, for running it on Mono under Linux. It never acts on the machine:
 * every function answers as Windows does when there is no such window or device (0 / FALSE),
 * except these, which answer from the X server on $DISPLAY: GetLastInputInfo reports its real
 * idle time (XScreenSaver extension) against the clock of Mono's Environment.TickCount;
 * GetForegroundWindow gives the top-level window that holds the input focus and GetWindowRect
 * a window's place and size on the screen; SendMessage posts the message to the window (a
 * Mono form's Handle is its X window id) as the ClientMessage that Mono's X11 driver delivers
 * to its WndProc, and returns 0.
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

/* One connection, kept open: an X server with no client left resets itself, idle time too. */
static Display *dpy;
static pthread_mutex_t dpy_lock = PTHREAD_MUTEX_INITIALIZER;

static Display *open_display(void)
{
    if (dpy == 0)
        dpy = XOpenDisplay(0);
    return dpy;
}

void *GetForegroundWindow(void)
{
    Window focus = None, root, parent, *children;
    unsigned int count;
    int revert;
    pthread_mutex_lock(&dpy_lock);
    if (open_display() != 0) {
        XGetInputFocus(dpy, &focus, &revert);
        if (focus == PointerRoot || focus == DefaultRootWindow(dpy))
            focus = None;
        /* walk up to the root's child */
        while (focus != None) {
            if (!XQueryTree(dpy, focus, &root, &parent, &children, &count)) {
                focus = None;
                break;
            }
            if (children)
                XFree(children);
            if (parent == root)
                break;
            focus = parent;
        }
    }
    pthread_mutex_unlock(&dpy_lock);
    return (void *)focus;
}

BOOL GetWindowRect(void *hWnd, RECT *rect)
{
    XWindowAttributes attr;
    Window child;
    int x, y;
    BOOL ok = 0;
    rect->left = rect->top = rect->right = rect->bottom = 0;
    pthread_mutex_lock(&dpy_lock);
    if (hWnd != 0 && open_display() != 0 && XGetWindowAttributes(dpy, (Window)hWnd, &attr)
        && XTranslateCoordinates(dpy, (Window)hWnd, attr.root, 0, 0, &x, &y, &child)) {
        rect->left = x;
        rect->top = y;
        rect->right = x + attr.width;
        rect->bottom = y + attr.height;
        ok = 1;
    }
    pthread_mutex_unlock(&dpy_lock);
    return ok;
}

intptr_t SendMessage(void *hWnd, uint32_t msg, intptr_t wParam, intptr_t lParam)
{
    XEvent ev = { 0 };
    pthread_mutex_lock(&dpy_lock);
    if (open_display() != 0) {
        ev.xclient.type = ClientMessage;
        ev.xclient.window = (Window)hWnd;
        ev.xclient.message_type = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
        ev.xclient.format = 32;
        ev.xclient.data.l[0] = (long)hWnd;
        ev.xclient.data.l[1] = msg;
        ev.xclient.data.l[2] = wParam;
        ev.xclient.data.l[3] = lParam;
        XSendEvent(dpy, (Window)hWnd, False, 0, &ev);
        XFlush(dpy);
    }
    pthread_mutex_unlock(&dpy_lock);
    return 0;
}

BOOL GetLastInputInfo(LASTINPUTINFO *plii)
{
    int event_base, error_base;
    BOOL ok = 0;
    if (plii == 0 || plii->cbSize != sizeof(LASTINPUTINFO))
        return 0;
    pthread_mutex_lock(&dpy_lock);
    if (open_display() != 0 && XScreenSaverQueryExtension(dpy, &event_base, &error_base)) {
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
