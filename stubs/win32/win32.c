/* Stand-in for the Windows API under Mono on Linux: the kernel32 calls the CU controller
 * declares (performance counter, serial port) and the two calls the game launcher makes
 * (kernel32 GetConsoleWindow, user32 ShowWindow). A COM port name (COM1, \\.\COM2) opens
 * $WIN32_COMDIR/<name> (default /tmp/win32-com), a link to the pty the CU stand-in serves. */
#include <fcntl.h>
#include <poll.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <termios.h>
#include <time.h>
#include <unistd.h>

typedef uint32_t DWORD;
typedef struct { DWORD ReadInterval, ReadMultiplier, ReadConstant, WriteMultiplier, WriteConstant; } COMMTIMEOUTS;
typedef struct { DWORD DCBlength, BaudRate, flags; uint16_t wReserved, XonLim, XoffLim;
                 uint8_t ByteSize, Parity, StopBits; char XonChar, XoffChar, ErrorChar, EofChar, EvtChar;
                 uint16_t wReserved1; } DCB;

#define MAXFD 256
static COMMTIMEOUTS timeouts[MAXFD];

int QueryPerformanceFrequency(int64_t *f) { *f = 1000000000LL; return 1; }
int QueryPerformanceCounter(int64_t *c)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    *c = (int64_t)t.tv_sec * 1000000000LL + t.tv_nsec;
    return 1;
}

void *CreateFileA(const char *name, DWORD access, DWORD share, void *sa, DWORD disp, DWORD flags, void *tmpl)
{
    const char *dir = getenv("WIN32_COMDIR"), *base = strrchr(name, '\\');
    char path[512];
    snprintf(path, sizeof path, "%s/%s", dir ? dir : "/tmp/win32-com", base ? base + 1 : name);
    int fd = open(path, O_RDWR | O_NOCTTY);
    if (fd >= MAXFD) { close(fd); fd = -1; }
    if (fd >= 0) memset(&timeouts[fd], 0, sizeof(COMMTIMEOUTS));
    return (void *)(intptr_t)fd;   /* -1 is INVALID_HANDLE_VALUE */
}

int SetupComm(void *h, DWORD in, DWORD out) { return (intptr_t)h >= 0; }

int GetCommState(void *h, DCB *d)
{
    memset(d, 0, sizeof *d);
    d->DCBlength = sizeof *d; d->BaudRate = 9600; d->ByteSize = 8;
    return 1;
}

int SetCommState(void *h, DCB *d)
{
    struct termios t;
    if (tcgetattr((int)(intptr_t)h, &t) != 0) return 0;
    cfmakeraw(&t);
    return tcsetattr((int)(intptr_t)h, TCSANOW, &t) == 0;
}

int SetCommTimeouts(void *h, COMMTIMEOUTS *t)
{
    int fd = (int)(intptr_t)h;
    if (fd < 0 || fd >= MAXFD) return 0;
    timeouts[fd] = *t;
    return 1;
}

static int64_t now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return (int64_t)t.tv_sec * 1000 + t.tv_nsec / 1000000;
}

/* Win32 rules: total timeout = multiplier * n + constant (0 and 0: none); an interval of
 * MAXDWORD with no total timeout returns at once with what is there. */
int ReadFile(void *h, void *buf, DWORD n, DWORD *got, void *ov)
{
    int fd = (int)(intptr_t)h;
    COMMTIMEOUTS *t = &timeouts[fd];
    int64_t total = (int64_t)t->ReadMultiplier * n + t->ReadConstant;
    int64_t end = now_ms() + total;
    DWORD count = 0;
    *got = 0;
    while (count < n) {
        int wait = -1;
        if (total > 0) { int64_t left = end - now_ms(); wait = left > 0 ? (int)left : 0; }
        else if (t->ReadInterval == 0xFFFFFFFF) wait = 0;
        struct pollfd p = { fd, POLLIN, 0 };
        if (poll(&p, 1, wait) <= 0) break;
        ssize_t r = read(fd, (char *)buf + count, n - count);
        if (r <= 0) { if (count == 0 && r < 0) return 0; break; }
        count += r;
    }
    *got = count;
    return 1;
}

int WriteFile(void *h, const void *buf, DWORD n, DWORD *put, void *ov)
{
    DWORD count = 0;
    while (count < n) {
        ssize_t r = write((int)(intptr_t)h, (const char *)buf + count, n - count);
        if (r <= 0) break;
        count += r;
    }
    if (put) *put = count;
    return count == n;
}

int CloseHandle(void *h) { return close((int)(intptr_t)h) == 0; }

void *GetConsoleWindow(void) { return (void *)1; }
int ShowWindow(void *hwnd, int cmd) { return 1; }
