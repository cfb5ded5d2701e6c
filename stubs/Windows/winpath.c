/* Windows path separators for the programs under Mono (a preload library, not part of the project).
 *
 * The wizard builds its paths the Windows way, "C:\eTdsWizard" + "\Reports\Form26Q" and so on. Under
 * Mono on Linux a backslash is an ordinary character, and Mono is not even consistent about it:
 * with MONO_IOMAP a file is opened under "C:/eTdsWizard/Reports/...", but a folder is made, tested,
 * listed and removed under the one literal name "C:\eTdsWizard\Reports\Form26Q". The print module
 * (Print.cs) makes a folder, lets the report renderer or the TRACES converter write into it and
 * then lists it, so its jobs fail. With this library preloaded (LD_PRELOAD) every file-system call
 * of the process and of the programs it starts turns "\" into "/" first, as Windows does; a drive
 * path "C:/eTdsWizard/..." then leads where the start script's links point (C:/eTdsWizard -> the
 * program folder). Making a folder also makes its missing parents, as .NET does on Windows (there
 * the parents of "C:\a\b\c" are known; here they are hidden in one name). Paths without a
 * backslash are passed on unchanged. readlink is left alone: a caller resolves a link's relative
 * target against the folder of the name as it wrote it (Mono does so for the program it runs).
 *   build: gcc -shared -fPIC -O2 -o winpath.so winpath.c -ldl
 *   use:   LD_PRELOAD=/path/to/winpath.so mono eTdsWizard.exe   (stubs/Windows/etdswizard.sh does it)
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <limits.h>
#include <stdarg.h>
#include <stdio.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/statfs.h>
#include <sys/time.h>
#include <unistd.h>
#include <utime.h>

/* The path with "/" for "\", in buf; the path itself when it has no backslash. */
static const char *fix(const char *p, char *buf)
{
    if (!p || !strchr(p, '\\') || strlen(p) >= PATH_MAX)
        return p;
    char *q = buf;
    for (; *p; p++)
        *q++ = *p == '\\' ? '/' : *p;
    *q = 0;
    return buf;
}

#define NEXT(ret, name, ...) static ret (*next)(__VA_ARGS__); if (!next) next = (ret (*)(__VA_ARGS__))dlsym(RTLD_NEXT, #name)
#define P1(name) char b1[PATH_MAX]; const char *f1 = fix(name, b1)
#define P2(name) char b2[PATH_MAX]; const char *f2 = fix(name, b2)
#define MODE(flags) mode_t m = 0; if ((flags) & (O_CREAT | O_TMPFILE)) { va_list a; va_start(a, flags); m = va_arg(a, int); va_end(a); }

int open(const char *p, int fl, ...) { NEXT(int, open, const char *, int, ...); MODE(fl); P1(p); return next(f1, fl, m); }
int open64(const char *p, int fl, ...) { NEXT(int, open64, const char *, int, ...); MODE(fl); P1(p); return next(f1, fl, m); }
int openat(int d, const char *p, int fl, ...) { NEXT(int, openat, int, const char *, int, ...); MODE(fl); P1(p); return next(d, f1, fl, m); }
int openat64(int d, const char *p, int fl, ...) { NEXT(int, openat64, int, const char *, int, ...); MODE(fl); P1(p); return next(d, f1, fl, m); }
int creat(const char *p, mode_t m) { NEXT(int, creat, const char *, mode_t); P1(p); return next(f1, m); }
FILE *fopen(const char *p, const char *md) { NEXT(FILE *, fopen, const char *, const char *); P1(p); return next(f1, md); }
FILE *fopen64(const char *p, const char *md) { NEXT(FILE *, fopen64, const char *, const char *); P1(p); return next(f1, md); }
int stat(const char *p, struct stat *s) { NEXT(int, stat, const char *, struct stat *); P1(p); return next(f1, s); }
int lstat(const char *p, struct stat *s) { NEXT(int, lstat, const char *, struct stat *); P1(p); return next(f1, s); }
int stat64(const char *p, struct stat64 *s) { NEXT(int, stat64, const char *, struct stat64 *); P1(p); return next(f1, s); }
int lstat64(const char *p, struct stat64 *s) { NEXT(int, lstat64, const char *, struct stat64 *); P1(p); return next(f1, s); }
int fstatat(int d, const char *p, struct stat *s, int fl) { NEXT(int, fstatat, int, const char *, struct stat *, int); P1(p); return next(d, f1, s, fl); }
int fstatat64(int d, const char *p, struct stat64 *s, int fl) { NEXT(int, fstatat64, int, const char *, struct stat64 *, int); P1(p); return next(d, f1, s, fl); }
int __xstat(int v, const char *p, struct stat *s) { NEXT(int, __xstat, int, const char *, struct stat *); P1(p); return next(v, f1, s); }
int __lxstat(int v, const char *p, struct stat *s) { NEXT(int, __lxstat, int, const char *, struct stat *); P1(p); return next(v, f1, s); }
int __xstat64(int v, const char *p, struct stat64 *s) { NEXT(int, __xstat64, int, const char *, struct stat64 *); P1(p); return next(v, f1, s); }
int __lxstat64(int v, const char *p, struct stat64 *s) { NEXT(int, __lxstat64, int, const char *, struct stat64 *); P1(p); return next(v, f1, s); }
int statx(int d, const char *p, int fl, unsigned int mk, struct statx *s) { NEXT(int, statx, int, const char *, int, unsigned int, struct statx *); P1(p); return next(d, f1, fl, mk, s); }
int statfs(const char *p, struct statfs *s) { NEXT(int, statfs, const char *, struct statfs *); P1(p); return next(f1, s); }
int access(const char *p, int md) { NEXT(int, access, const char *, int); P1(p); return next(f1, md); }
int faccessat(int d, const char *p, int md, int fl) { NEXT(int, faccessat, int, const char *, int, int); P1(p); return next(d, f1, md, fl); }
int chdir(const char *p) { NEXT(int, chdir, const char *); P1(p); return next(f1); }
int chmod(const char *p, mode_t m) { NEXT(int, chmod, const char *, mode_t); P1(p); return next(f1, m); }
int truncate(const char *p, off_t l) { NEXT(int, truncate, const char *, off_t); P1(p); return next(f1, l); }
int rmdir(const char *p) { NEXT(int, rmdir, const char *); P1(p); return next(f1); }
int unlink(const char *p) { NEXT(int, unlink, const char *); P1(p); return next(f1); }
int unlinkat(int d, const char *p, int fl) { NEXT(int, unlinkat, int, const char *, int); P1(p); return next(d, f1, fl); }
int rename(const char *o, const char *n) { NEXT(int, rename, const char *, const char *); P1(o); P2(n); return next(f1, f2); }
int renameat(int od, const char *o, int nd, const char *n) { NEXT(int, renameat, int, const char *, int, const char *); P1(o); P2(n); return next(od, f1, nd, f2); }
int link(const char *o, const char *n) { NEXT(int, link, const char *, const char *); P1(o); P2(n); return next(f1, f2); }
int symlink(const char *o, const char *n) { NEXT(int, symlink, const char *, const char *); P1(o); P2(n); return next(f1, f2); }
char *realpath(const char *p, char *o) { NEXT(char *, realpath, const char *, char *); P1(p); return next(f1, o); }
DIR *opendir(const char *p) { NEXT(DIR *, opendir, const char *); P1(p); return next(f1); }
int utime(const char *p, const struct utimbuf *t) { NEXT(int, utime, const char *, const struct utimbuf *); P1(p); return next(f1, t); }
int utimes(const char *p, const struct timeval t[2]) { NEXT(int, utimes, const char *, const struct timeval *); P1(p); return next(f1, t); }
int utimensat(int d, const char *p, const struct timespec t[2], int fl) { NEXT(int, utimensat, int, const char *, const struct timespec *, int); P1(p); return next(d, f1, t, fl); }

int mkdir(const char *p, mode_t m)
{
    NEXT(int, mkdir, const char *, mode_t);
    P1(p);
    int r = next(f1, m);
    if (r == 0 || errno != ENOENT || f1 == p)
        return r;
    for (char *s = b1 + 1; *s; s++)
        if (*s == '/') { *s = 0; next(b1, m); *s = '/'; }
    return next(b1, m);
}
