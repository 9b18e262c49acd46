/*
 * STAND-IN part of the weather station stand-in (weather_station.py): a pseudo-terminal has no
 * modem lines, so the ioctls with which Mono's SerialPort raises DTR and RTS fail there with
 * "Inappropriate ioctl for device". Preloaded (LD_PRELOAD) into the program, this lets those
 * modem-line ioctls succeed on a terminal that refuses them. A serial port also drops the input
 * that nobody read when it is closed, where a pseudo-terminal keeps it for the next open: closing a
 * terminal drops it here too. Every other call is untouched.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if (result < 0 && (errno == ENOTTY || errno == EINVAL)
        && (request == TIOCMBIS || request == TIOCMBIC || request == TIOCMSET || request == TIOCMGET)) {
        if (request == TIOCMGET && arg)
            *(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        errno = 0;
        return 0;
    }
    return result;
}

int close(int fd)
{
    static int (*real_close)(int);
    int saved_errno = errno;

    if (!real_close)
        real_close = (int (*)(int))dlsym(RTLD_NEXT, "close");
    if (isatty(fd))
        tcflush(fd, TCIFLUSH);
    errno = saved_errno;
    return real_close(fd);
}
