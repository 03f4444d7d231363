/* Stand-in for the user32/kernel32 entries the console calls under Mono (libwinapi.so, mapped by the dllmap in App.config). */
#include <string.h>
#include <unistd.h>

/* user32 SendMessage: no window procedure behind Mono's handles takes the message, so 0 as for an unhandled one. */
int SendMessage(void *hWnd, unsigned int msg, int wParam, int lParam)
{
    return 0;
}

/* kernel32 GetShortPathName: Linux has no 8.3 names, so an existing path is its own short name.
   Returns the length copied, the size needed when the buffer is too small, or 0 when the path does not exist. */
int GetShortPathName(const char *path, char *shortPath, int shortPathLength)
{
    int length = (int)strlen(path);
    if (access(path, F_OK) != 0)
        return 0;
    if (length >= shortPathLength)
        return length + 1;
    memcpy(shortPath, path, length + 1);
    return length;
}
