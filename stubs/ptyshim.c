/* ptyshim: a stand-in for a serial port's modem lines (not part of the product). Mono 6.8's
 * SerialPort.Open sets DTR/RTS with ioctls a pty refuses (ENOTTY), so it cannot open a pty. Loaded
 * with LD_PRELOAD, this lets TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC that fail with ENOTTY report
 * success (TIOCMGET reads 0); every other call passes through unchanged.
 * Build: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long req, ...)
{
	static int (*real)(int, unsigned long, ...);
	va_list ap;
	va_start(ap, req);
	void *arg = va_arg(ap, void *);
	va_end(ap);
	if (!real) real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	int r = real(fd, req, arg);
	if (r < 0 && errno == ENOTTY && (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC)) {
		if (req == TIOCMGET) *(int *)arg = 0;
		return 0;
	}
	return r;
}
