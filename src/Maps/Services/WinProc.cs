/*
 * Passes a project folder path between windows with WM_COPYDATA. The sender prefixes the path with
 * "-project ", wraps it in a PerseusStruct and copies it into unmanaged memory for the message. On
 * the receiving side, the window procedure checks the message id and payload size, unmarshals the
 * struct and strips the prefix.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Maps.WinProc
{
#pragma warning disable CA1812
    internal class WindowMessages
    {
        internal const int WM_COPYDATA = 0x004A;

        internal const string projectArg = "-project ";

        public static bool TryGetMessageFrom(IntPtr hwnd,
                                             int msg,
                                             IntPtr wParam,
                                             IntPtr lParam,
                                             ref bool handled,
                                             out string projectFolderPath)
        {
            projectFolderPath = string.Empty;
            Message m = Message.Create(hwnd, msg, wParam, lParam);

            if (m.Msg == WM_COPYDATA)
            {
                // lParam points to the sender's COPYDATASTRUCT, whose lpData and cbData describe
                // the payload.
                COPYDATASTRUCT cds = (COPYDATASTRUCT)m.GetLParam(typeof(COPYDATASTRUCT));

                // Payloads of any other size are ignored, so only data shaped like a PerseusStruct
                // is unmarshalled.
                if (cds.cbData == Marshal.SizeOf(typeof(PerseusStruct)))
                {
                    var message = (PerseusStruct)Marshal.PtrToStructure(cds.lpData, typeof(PerseusStruct));
                    // Strips the first nine characters, the length of "-project ". Example:
                    // "-project D:\Data" gives "D:\Data".
                    projectFolderPath = message.ProjectFolderArgument.Remove(0, projectArg.Count());
                    // A false result can still leave projectFolderPath holding the stripped text,
                    // so callers should rely only on the return value.
                    if (message.ProjectFolderArgument.Contains(projectArg) && !string.IsNullOrEmpty(projectFolderPath))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public static bool TrySendProjectFolderPath(IntPtr hTargetWnd, string projectFolderPath)
        {
            var message = new PerseusStruct
            {
                ProjectFolderArgument = $"{projectArg}{projectFolderPath}"
            };

            // The payload size comes from the marshalled struct, which is the size the receiver
            // compares against cbData.
            int messageSize = Marshal.SizeOf(message);
            IntPtr lpData = Marshal.AllocHGlobal(messageSize);
            try
            {
                Marshal.StructureToPtr(message, lpData, true);

                var cds = new COPYDATASTRUCT
                {
                    cbData = messageSize,
                    lpData = lpData
                };

                // SendMessage returns only after the target window handled the message, so lpData
                // stays valid until the finally block frees it.
                NativeMethods.SendMessage(hTargetWnd,
                                          WM_COPYDATA,
                                          IntPtr.Zero,
                                          ref cds);

                var lastError = Marshal.GetLastWin32Error();

                // Any non-zero last error is reported as a failed send, and the memory is still
                // freed.
                if (lastError != 0)
                {
                    return false;
                }
            }
            finally
            {
                //clearup
                Marshal.FreeHGlobal(lpData);
            }
            return true;
        }
    }
#pragma warning restore CA1812
}
