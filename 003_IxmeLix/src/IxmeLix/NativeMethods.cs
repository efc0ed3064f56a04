using System;
using System.Runtime.InteropServices;

namespace IxmeLix
{
    internal static class NativeMethods
    {
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, bool wParam, int lParam);
    }
}
