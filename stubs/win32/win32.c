/* Stand-in for the Windows functions of user32 and Gdi32 that the program calls and
   that Mono on Linux lacks (not Windows itself): each lets its caller go on.
   Built by stubs/win32/build into libUser32.so, linked as libuser32.so and libGdi32.so. */
#include <stdint.h>

int GdipCreateRegion(void **region);

int ReleaseCapture(void)
{
    return 1;
}

intptr_t SendMessage(void *hWnd, int msg, int wParam, int lParam)
{
    return 0;
}

void *GetForegroundWindow(void)
{
    return 0;
}

int SetForegroundWindow(void *hWnd)
{
    return 1;
}

int AnimateWindow(void *hWnd, int time, int flags)
{
    return 1;
}

/* Mono's Region.FromHrgn clones a GDI+ region: hand it one, the whole plane. */
void *CreateRoundRectRgn(int left, int top, int right, int bottom, int width, int height)
{
    void *region = 0;
    GdipCreateRegion(&region);
    return region;
}
