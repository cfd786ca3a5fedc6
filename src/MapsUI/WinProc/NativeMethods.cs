using System;
using System.Runtime.InteropServices;

namespace Maps.WinProc
{
    internal static class NativeMethods
    {
        internal const int WM_CLOSE = 0x0010;

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref COPYDATASTRUCT lParam);

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
