/* Stand-in for a serial port's modem lines on a pseudo-terminal, which has none. Preloaded
   (LD_PRELOAD) so that System.IO.Ports can read and set DTR and RTS on a pty: where the real
   ioctl fails with ENOTTY on a tty for TIOCMGET, TIOCMSET, TIOCMBIS or TIOCMBIC, the line bits
   are kept for that descriptor and answered from. Every other call passes through unchanged. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

#define DESCRIPTORS 4096

static int lines[DESCRIPTORS];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real) real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real(fd, request, arg);
    if (result != -1 || errno != ENOTTY || fd < 0 || fd >= DESCRIPTORS) return result;
    if (request != TIOCMGET && request != TIOCMSET && request != TIOCMBIS && request != TIOCMBIC) return result;
    if (!isatty(fd)) return result;
    int *bits = arg;
    switch (request)
    {
    case TIOCMGET: *bits = lines[fd]; break;
    case TIOCMSET: lines[fd] = *bits; break;
    case TIOCMBIS: lines[fd] |= *bits; break;
    case TIOCMBIC: lines[fd] &= ~*bits; break;
    }
    return 0;
}
