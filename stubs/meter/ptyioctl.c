/* LD_PRELOAD helper for the BTDMM multimeter stand-in (btdmm_meter.py), for testing without
 * the device. Mono's SerialPort sets DTR/RTS with modem-line ioctls that a pseudo-terminal
 * refuses (ENOTTY/EINVAL), so Open fails. This wraps ioctl(): every call goes to the real
 * ioctl; only TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC that failed with ENOTTY or EINVAL are
 * answered with success (TIOCMGET reports DTR, RTS, CTS, DSR and CD as set). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

typedef int (*ioctl_fn)(int, unsigned long, ...);

int ioctl(int fd, unsigned long request, ...)
{
    static ioctl_fn real_ioctl;
    va_list ap;
    void *arg;
    int rc, saved;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (ioctl_fn)dlsym(RTLD_NEXT, "ioctl");
    if (!real_ioctl) {
        errno = ENOSYS;
        return -1;
    }
    rc = real_ioctl(fd, request, arg);
    if (rc != -1)
        return rc;
    saved = errno;
    if ((saved == ENOTTY || saved == EINVAL) &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET && arg)
            *(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        return 0;
    }
    errno = saved;
    return rc;
}
