/* Stand-in for the two Windows console calls in Program.cs (kernel32 GetConsoleWindow, user32 ShowWindow),
   built as libkernel32.dll.so and libuser32.dll.so. A Linux terminal has no console window to hide. */

void *GetConsoleWindow(void)
{
    return 0;
}

int ShowWindow(void *hWnd, int nCmdShow)
{
    return 0;
}
