/*
 * Lays out a single fixed 256-character Unicode buffer, holding a project folder argument,
 * sequentially for native marshalling.
 */
using System.Runtime.InteropServices;

namespace Maps.WinProc
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct PerseusStruct
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ProjectFolderArgument;
    }
}
