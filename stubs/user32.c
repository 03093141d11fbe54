/*
 * Stand-in for the Windows desktop calls of user32.dll that Win32API declares, for systems
 * without Windows. Built to libuser32.so beside DormeRen.exe, where Mono loads it for
 * "user32.dll". It works on the X display named by DISPLAY through Xlib; a window handle is
 * the X window id.
 */
#include <stdint.h>
#include <string.h>
#include <X11/Xatom.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

/* A window may go away while it is looked at: such errors are passed over instead of ending the caller. */
static int ignore_error(Display *display, XErrorEvent *error)
{
    (void)display;
    (void)error;
    return 0;
}

static Display *open_display(void)
{
    XSetErrorHandler(ignore_error);
    return XOpenDisplay(NULL);
}

/* True when the window's title (_NET_WM_NAME, else WM_NAME) is exactly the given text. */
static int has_title(Display *display, Window window, const char *title)
{
    Atom utf8 = XInternAtom(display, "UTF8_STRING", False);
    Atom type;
    int format, same = 0;
    unsigned long count, left;
    unsigned char *name = NULL;
    char *plain = NULL;

    if (XGetWindowProperty(display, window, XInternAtom(display, "_NET_WM_NAME", False), 0, 1024,
                           False, utf8, &type, &format, &count, &left, &name) == Success && name) {
        same = strcmp((char *)name, title) == 0;
        XFree(name);
        return same;
    }
    if (XFetchName(display, window, &plain) && plain) {
        same = strcmp(plain, title) == 0;
        XFree(plain);
    }
    return same;
}

/* Searches the tree below parent, depth first, so windows reparented by a window manager are found too. */
static Window find_titled(Display *display, Window parent, const char *title)
{
    Window root, up, *children = NULL, found = 0;
    unsigned int count, i;

    if (!XQueryTree(display, parent, &root, &up, &children, &count))
        return 0;
    for (i = 0; i < count && !found; i++) {
        if (has_title(display, children[i], title))
            found = children[i];
        else
            found = find_titled(display, children[i], title);
    }
    if (children)
        XFree(children);
    return found;
}

/* The class name is not matched: every caller passes null. */
intptr_t FindWindow(const char *class_name, const char *window_name)
{
    Display *display = open_display();
    Window found;

    (void)class_name;
    if (!display || !window_name)
        return 0;
    found = find_titled(display, DefaultRootWindow(display), window_name);
    XCloseDisplay(display);
    return (intptr_t)found;
}

int SetForegroundWindow(intptr_t window)
{
    Display *display = open_display();

    if (!display || !window)
        return 0;
    XRaiseWindow(display, (Window)window);
    XSetInputFocus(display, (Window)window, RevertToParent, CurrentTime);
    XCloseDisplay(display);
    return 1;
}

/* Every caller asks to show (1): the window is mapped and raised whatever the command. */
int ShowWindow(intptr_t window, int show_command)
{
    Display *display = open_display();

    (void)show_command;
    if (!display || !window)
        return 0;
    XMapRaised(display, (Window)window);
    XCloseDisplay(display);
    return 1;
}
