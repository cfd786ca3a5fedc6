/*
 * Switches the main window into manual stitch alignment mode. Begin points the action toolbox,
 * viewer toolbox and main menu at the tile alignment viewer, saves the expanded states of the
 * microscope panel and the main controls, and then shows only the alignment, mini viewer and job
 * control panels with project change, site panel and workflow disabled. Finish writes the saved
 * states back and returns the three consumers to the main viewer control view model. Finish
 * depends on Begin having run first; otherwise it restores the false values set in the
 * constructor.
 */
using Rendario.Applications.Perseus.Interfaces;
using Maps.Common.Services;
using Maps.Plugins.Interfaces.Services;
using Maps.UI.ViewModels;
using System.Windows;

namespace Maps.Layouts
{
    /// <summary>
    /// Class for ManualStitchAlignment Layout
    /// </summary>
    public class ManualStitchAlignmentLayout : ILayout
    {
        #region Constructor
        /// <summary>
        /// The dispatcher service is resolved once here, and the window and view model are kept for
        /// Begin and Finish; the application argument is not stored.
        /// </summary>
        public ManualStitchAlignmentLayout(IPerseusApplication application,
            MainWindowViewModel mainWindowViewModel, MainWindowView mainWindow)
        {
            dispatcherService = application.ServiceContainer.GetService<IDispatcherService>();
            this.mainWindow = mainWindow;
            this.mainWindowViewModel = mainWindowViewModel;
            microscopePanelPreviouslyExpanded = false;
            mainControlsPreviouslyExpanded = false;
        }
        #endregion Constructor

        #region ILayout

        /// <summary>
        /// Method to switch the panels to the <see cref="ManualStitchAlignmentLayout"/>.
        /// </summary>
        /// <param name="panelSwitcher">Contains all the UI controls that are to be 
        /// hidden or shown to bring about the layout changes.</param>
        public void Begin(ILayoutPanelsSwitcher panelSwitcher)
        {
            // Begin wraps all of its work in one action passed to the dispatcher service, so the
            // resize, the viewer swap and the panel changes happen together and in this order.
            dispatcherService.Invoke(new System.Action(() =>
            {
                // Change manual stitch alignment viewer's scale to 1:1 and 
                // set the picture box offsets as per the calculation.
                mainWindow.UpdateTileAlignmentViewerSize();

                // Change WSI main viewer to TileAlignmentViewer
                mainWindowViewModel.ActionToolBoxViewModel.ViewerControlViewModel = mainWindowViewModel.TileAlignmentViewModel.ViewerViewModel;
                mainWindowViewModel.ViewerToolBoxViewModel.ViewerControlViewModel = mainWindowViewModel.TileAlignmentViewModel.ViewerViewModel;
                mainWindowViewModel.MainMenuViewModel.ViewerControlViewModel = mainWindowViewModel.TileAlignmentViewModel.ViewerViewModel;

                // The expanded states are read here, before they are forced to false further down,
                // so Finish can give back what the user had before the layout started.
                microscopePanelPreviouslyExpanded = panelSwitcher.MicroscopePanelIsExpanded;
                mainControlsPreviouslyExpanded = panelSwitcher.MainControlsIsExpanded;

                panelSwitcher.HolderAlignmentPaneVisibility = Visibility.Collapsed;
                panelSwitcher.MicroscopePanelVisibility = Visibility.Collapsed;
                panelSwitcher.RangeEditPanelVisibility = Visibility.Collapsed;
                panelSwitcher.ZStackViewerVisibility = Visibility.Collapsed;
                panelSwitcher.MainControlsVisibility = Visibility.Collapsed;
                panelSwitcher.LiveImagingVisibility = Visibility.Collapsed;
                panelSwitcher.PluginPanelVisibility = Visibility.Collapsed;
                panelSwitcher.MainViewerVisibility = Visibility.Collapsed;
                panelSwitcher.RightPanelVisibility = Visibility.Collapsed;
                panelSwitcher.ManualStitchAlignmentVisibility = Visibility.Visible;
                panelSwitcher.MiniViewerVisibility = Visibility.Visible;
                panelSwitcher.JobControlVisibility = Visibility.Visible;
                panelSwitcher.MicroscopePanelIsExpanded = false;
                panelSwitcher.MainControlsIsExpanded = false;
                panelSwitcher.MainControlsAvailable = false;
                panelSwitcher.CanChangeProject = false;
                panelSwitcher.SitePanelAllowed = false;
                panelSwitcher.WorkflowPanelAvailable = false;

            }));
        }

        /// <summary>
        /// Method called while reverting back to original panel state.
        /// </summary>
        public void Finish(ILayoutPanelsSwitcher panelSwitcher)
        {
            // Finish does not go through the dispatcher the way Begin does, so its changes run on
            // the caller's thread.
            panelSwitcher.MicroscopePanelIsExpanded = microscopePanelPreviouslyExpanded;
            panelSwitcher.MainControlsIsExpanded = mainControlsPreviouslyExpanded;
            // These are the same three properties that Begin redirected; resetting them here
            // leaves none of them pointing at the tile alignment viewer view model.
            mainWindowViewModel.MainMenuViewModel.ViewerControlViewModel = mainWindowViewModel.ViewerControlViewModel;
            mainWindowViewModel.ViewerToolBoxViewModel.ViewerControlViewModel = mainWindowViewModel.ViewerControlViewModel;
            mainWindowViewModel.ActionToolBoxViewModel.ViewerControlViewModel = mainWindowViewModel.ViewerControlViewModel;
        }

        /// <summary>
        /// Name of the layout
        /// </summary>
        public string Name => "ManualStitchAlignmentLayout";
        #endregion ILayout

        #region Member variables

        /// <summary>
        /// It is obtained in the constructor and used only by Begin.
        /// </summary>
        private IDispatcherService dispatcherService;

        /// <summary>
        /// Begin captures these flags and Finish writes them back; both stay false until the first
        /// Begin.
        /// </summary>
        private bool microscopePanelPreviouslyExpanded;
        private bool mainControlsPreviouslyExpanded;
        private MainWindowView mainWindow;

        private MainWindowViewModel mainWindowViewModel;

        #endregion Member variables
    }
}
