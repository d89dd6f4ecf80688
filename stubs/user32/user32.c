/* Stands in for Windows' user32.dll (EnumWindows). There are no native windows here, so it lists
   none and returns true. */
typedef int (*WNDENUMPROC)(void *hwnd, unsigned int lParam);

int EnumWindows(WNDENUMPROC lpEnumFunc, unsigned int lParam)
{
    (void)lpEnumFunc;
    (void)lParam;
    return 1;
}
