/*
 * Builds one instance of each layout and passes each of them the same application, main window
 * view model and main window view. It stores them on the application's layout service and then
 * switches to the default layout. The assignments must come before the switch, because the switch
 * reads DefaultLayout back from the service.
 */
using Rendario.Applications.Perseus.Interfaces;
using Maps.Common.Services;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Services;
using Maps.UI.ViewModels;

namespace Maps.Layouts
{
    public static class LayoutsInitializer
    {
        public static void Initialize(IPerseusApplication application,
            MainWindowViewModel mainWindowViewModel, MainWindowView mainWindow)
        {
            // The explicit cast throws InvalidCastException if the registered service is not a
            // LayoutService, and a null result fails at the first property assignment.
            LayoutService layoutService = (LayoutService)application.ServiceContainer.GetService<ILayoutService>();
            layoutService.DefaultLayout =
                new DefaultLayout(application, mainWindowViewModel, mainWindow);

            layoutService.RightPanelLayout =
                new RightPanelLayout(application, mainWindowViewModel, mainWindow);

            layoutService.ManualStitchAlignmentLayout =
                new ManualStitchAlignmentLayout(application, mainWindowViewModel, mainWindow);

            layoutService.LiveImagingLayout =
               new LiveImagingLayout(application, mainWindowViewModel, mainWindow);

            layoutService.HolderAlignmentLayout =
              new HolderAlignmentLayout(application, mainWindowViewModel, mainWindow);

            layoutService.ZStackViewerLayout =
              new ZStackViewerLayout(application, mainWindowViewModel, mainWindow);

            layoutService.VolumeScopeLayout =
              new VolumeScopeLayout(application, mainWindowViewModel, mainWindow);

            // Switch to the default layout
            layoutService.SwitchToLayout(layoutService.DefaultLayout);
        }
    }
}
