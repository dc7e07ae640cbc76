/* Stand-in for the modem lines of a serial port, for pseudo-terminals. Linux's pty driver has no
 * modem lines: TIOCMGET and TIOCMSET fail with ENOTTY, so Mono's SerialPort.Open gives up on the
 * module stand-in's link. Preloaded with LD_PRELOAD, this wraps ioctl, and only when one of those
 * two requests fails with ENOTTY does it answer success, with no lines set. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...) {
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *argument = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, argument);
    if (result == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET)) {
        if (request == TIOCMGET)
            *(int *)argument = 0;
        return 0;
    }
    return result;
}
