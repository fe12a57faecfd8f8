/* Stand-in for a serial printer's modem lines. Mono's SerialPort sets and reads the modem lines
 * (TIOCMBIS, TIOCMBIC, TIOCMSET, TIOCMGET), which a pseudo-terminal does not have. Loaded with
 * LD_PRELOAD, this wraps ioctl: where the real call fails, setting the lines succeeds and reading
 * them reports CTS, DSR and CD, so the port opens on the socat pty that stands for the printer. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int rc;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    rc = real(fd, request, arg);
    if (rc == -1 && (request == TIOCMBIS || request == TIOCMBIC || request == TIOCMSET))
        return 0;
    if (rc == -1 && request == TIOCMGET) {
        *(int *)arg = TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        return 0;
    }
    return rc;
}
