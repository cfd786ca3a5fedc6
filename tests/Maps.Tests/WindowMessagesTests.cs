/*
 * Checks WindowMessages.TryGetMessageFrom by building a copy-data message in unmanaged memory.
 * Receive writes a PerseusStruct holding the argument text into one block, and a COPYDATASTRUCT
 * that points to it into a second. It passes the second block as lParam, with a zero window handle
 * and wParam. A folder comes back only for WM_COPYDATA with the true struct size and a "-project"
 * argument that names a folder. An empty folder, another message number or a size of 16 each give
 * false.
 */
using System;
using System.Runtime.InteropServices;
using Maps.WinProc;
using Xunit;

namespace Maps.Tests
{
    /// <summary>
    /// The hand-off of a project folder from a second copy of the program.
    /// </summary>
    public class WindowMessagesTests
    {
        [Fact]
        public void TryGetMessageFrom_ProjectArgument_GivesTheFolder()
        {
            // The expected folder is the text after "-project ".
            bool received = Receive(WindowMessages.WM_COPYDATA, @"-project C:\Projects\Cells", null, out string folder);

            Assert.True(received);
            Assert.Equal(@"C:\Projects\Cells", folder);
        }

        [Theory]
        [InlineData(WindowMessages.WM_COPYDATA, "-project ", null)]
        [InlineData(0x0010, @"-project C:\Projects\Cells", null)]
        [InlineData(WindowMessages.WM_COPYDATA, @"-project C:\Projects\Cells", 16)]
        public void TryGetMessageFrom_NoFolderOtherMessageOrOtherData_IsFalse(int msg, string argument, int? dataSize)
        {
            // Only the return value is checked here. The folder output is not.
            Assert.False(Receive(msg, argument, dataSize, out string folder));
        }

        private static bool Receive(int msg, string argument, int? dataSize, out string folder)
        {
            var message = new PerseusStruct { ProjectFolderArgument = argument };
            int messageSize = Marshal.SizeOf(message);
            IntPtr data = Marshal.AllocHGlobal(messageSize);
            IntPtr copyData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(COPYDATASTRUCT)));
            try
            {
                // The block is freshly allocated, so there is no old content to free, hence false.
                Marshal.StructureToPtr(message, data, false);
                // A null dataSize sends the struct's real size. A given value lets a test report a
                // size that does not match.
                Marshal.StructureToPtr(new COPYDATASTRUCT { cbData = dataSize ?? messageSize, lpData = data }, copyData, false);
                bool handled = false;
                return WindowMessages.TryGetMessageFrom(IntPtr.Zero, msg, IntPtr.Zero, copyData, ref handled, out folder);
            }
            finally
            {
                // Both blocks are freed even if the call throws.
                Marshal.FreeHGlobal(copyData);
                Marshal.FreeHGlobal(data);
            }
        }
    }
}
