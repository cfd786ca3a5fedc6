using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Maps.WinProc;

namespace Maps
{
    /// <summary>
    /// Starts the main window, or hands the project folder of <c>-project &lt;folder&gt;</c> to the copy already running.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            int projectIndex = Array.IndexOf(e.Args, WindowMessages.projectArg.Trim());
            string projectFolderPath = projectIndex >= 0 && projectIndex + 1 < e.Args.Length ? e.Args[projectIndex + 1] : null;
            if (projectFolderPath != null)
            {
                var current = Process.GetCurrentProcess();
                var running = Process.GetProcessesByName(current.ProcessName)
                    .FirstOrDefault(process => process.Id != current.Id && process.MainWindowHandle != IntPtr.Zero);
                if (running != null && WindowMessages.TrySendProjectFolderPath(running.MainWindowHandle, projectFolderPath))
                {
                    Shutdown();
                    return;
                }
            }

            var mainWindow = new MainWindowView(false);
            mainWindow.Initialize(e.Args.Contains("-offline"));
            if (projectFolderPath != null)
            {
                mainWindow.Loaded += (o, args) => mainWindow.Import(projectFolderPath);
            }

            mainWindow.Show();
        }
    }
}
