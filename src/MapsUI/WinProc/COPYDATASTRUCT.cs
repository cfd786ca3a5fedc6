/*
 * Mirrors the three fields of the Windows WM_COPYDATA payload: a tag value, the byte count and the
 * data pointer.
 */
using System;

namespace Maps.WinProc
{
    struct COPYDATASTRUCT
    {
        public IntPtr dwData;

        public int cbData;

        public IntPtr lpData;
    }
}
