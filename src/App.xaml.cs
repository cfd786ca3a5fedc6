using System.Linq;
using System.Windows;

namespace Maps
{
    /// <summary>
    /// Starts the main window.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            var mainWindow = new MainWindowView(false);
            mainWindow.Initialize(e.Args.Contains("-offline"));
            mainWindow.Show();
        }
    }
}
