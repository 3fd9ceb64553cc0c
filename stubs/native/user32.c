/*
 * Stand-in for the two window functions of the Windows user library that the simple loads page calls
 * (GetParent, PostMessage). Under Mono the page's windows belong to the toolkit's own window system, which
 * this library cannot see: it knows no parent window and no message queue. GetParent therefore answers
 * NULL, as user32 does for a window without a parent, and the page then posts nothing; PostMessage
 * answers FALSE, the message was not posted. The plug-in's NAJointDesign.dll.config maps user32.dll here.
 * Built without the C library (it needs none): int is the 32-bit BOOL/UINT/WPARAM/LPARAM the page passes.
 */

void *GetParent(void *hWnd)
{
    (void)hWnd;
    return 0;
}

int PostMessage(void *hWnd, unsigned int msg, int wParam, int lParam)
{
    (void)hWnd;
    (void)msg;
    (void)wParam;
    (void)lParam;
    return 0;
}
