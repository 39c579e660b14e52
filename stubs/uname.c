/*
 * Stand-in for Windows XP/Vista, the hosts the program checks for. Under Mono on Linux
 * Environment.OSVersion is the kernel release from uname(); loaded with LD_PRELOAD, this uname()
 * gives the real answer with the release set to the Windows version in NGG_WINDOWS:
 * 6.0 (Vista) when it is unset, 5.1 for XP.
 * Build: gcc -shared -fPIC -o stubs/uname.so stubs/uname.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/utsname.h>

int uname(struct utsname *buf)
{
    int (*prawdziwy)(struct utsname *) = (int (*)(struct utsname *))dlsym(RTLD_NEXT, "uname");
    const char *wersja = getenv("NGG_WINDOWS");
    int wynik = prawdziwy(buf);
    if (wynik == 0)
        snprintf(buf->release, sizeof buf->release, "%s", wersja ? wersja : "6.0");
    return wynik;
}
