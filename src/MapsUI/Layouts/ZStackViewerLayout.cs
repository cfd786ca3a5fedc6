/*
 * Switches the main window to a layout in which the z-stack viewer and the mini viewer take the
 * place of the main viewer. Begin resizes the tile alignment viewer, points the action toolbox,
 * viewer toolbox and main menu at its view model, and records the expanded states of the
 * microscope panel and the main controls before collapsing them and hiding the other panels.
 * Finish writes those states back and returns the three consumers to the main viewer control view
 * model. Unlike the manual stitch alignment layout, Begin runs directly on the caller's thread and
 * leaves project changes allowed.
 */
using Rendario.Applications.Perseus.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Maps.UI.ViewModels;
using System.Windows;

namespace Maps.Layouts
{
    public class ZStackViewerLayout : ILayout
    {
        #region Constructor
        /// <summary>
        /// This stores the window and the view model and sets both saved flags to false; the
        /// application argument is not used.
        /// </summary>
        public ZStackViewerLayout(IPerseusApplication application,
            MainWindowViewModel mainWindowViewModel, MainWindowView mainWindow)
        {
            this.mainWindow = mainWindow;
            this.mainWindowViewModel = mainWindowViewModel;
            microscopePanelPreviouslyExpanded = false;
            mainControlsPreviouslyExpanded = false;
        }
        #endregion Constructor

        #region ILayout

        /// <summary>
        /// Method to switch the panels to the <see cref="ZStackViewerLayout"/>.
        /// </summary>
        /// <param name="panelSwitcher">Contains all the UI controls that are to be 
        /// hidden or shown to bring about the layout changes.</param>
        public void Begin(ILayoutPanelsSwitcher panelSwitcher)
        {
            // Change manual stitch alignment viewer's scale to 1:1 and 
            // set the picture box offsets as per the calculation.
            mainWindow.UpdateTileAlignmentViewerSize();

            // Change WSI main viewer to TileAlignmentViewer
            mainWindowViewModel.ActionToolBoxViewModel.ViewerControlViewModel = mainWindowViewModel.TileAlignmentViewModel.ViewerViewModel;
            mainWindowViewModel.ViewerToolBoxViewModel.ViewerControlViewModel = mainWindowViewModel.TileAlignmentViewModel.ViewerViewModel;
            mainWindowViewModel.MainMenuViewModel.ViewerControlViewModel = mainWindowViewModel.TileAlignmentViewModel.ViewerViewModel;

            // The current expanded states are captured before the lines below force both of them
            // to false, so Finish can give them back.
            microscopePanelPreviouslyExpanded = panelSwitcher.MicroscopePanelIsExpanded;
            mainControlsPreviouslyExpanded = panelSwitcher.MainControlsIsExpanded;

            panelSwitcher.ManualStitchAlignmentVisibility = Visibility.Collapsed;
            panelSwitcher.HolderAlignmentPaneVisibility = Visibility.Collapsed;
            panelSwitcher.MicroscopePanelVisibility = Visibility.Collapsed;
            panelSwitcher.RangeEditPanelVisibility = Visibility.Collapsed;
            panelSwitcher.MainControlsVisibility = Visibility.Collapsed;
            panelSwitcher.PluginPanelVisibility = Visibility.Collapsed;
            panelSwitcher.LiveImagingVisibility = Visibility.Collapsed;
            panelSwitcher.RightPanelVisibility = Visibility.Collapsed;
            panelSwitcher.MainViewerVisibility = Visibility.Collapsed;
            panelSwitcher.ZStackViewerVisibility = Visibility.Visible;
            panelSwitcher.MiniViewerVisibility = Visibility.Visible;
            panelSwitcher.JobControlVisibility = Visibility.Visible;
            panelSwitcher.MicroscopePanelIsExpanded = false;
            panelSwitcher.WorkflowPanelAvailable = false;
            panelSwitcher.MainControlsIsExpanded = false;
            panelSwitcher.MainControlsAvailable = false;
            panelSwitcher.SitePanelAllowed = false;
            // CanChangeProject is the only permission left true; workflow, main controls and the
            // site panel are switched off above.
            panelSwitcher.CanChangeProject = true;

        }

        /// <summary>
        /// Method called while reverting back to original panel state.
        /// </summary>
        public void Finish(ILayoutPanelsSwitcher panelSwitcher)
        {
            // If Begin never ran, both panels end up collapsed, because the saved flags still hold
            // their false values from the constructor.
            panelSwitcher.MicroscopePanelIsExpanded = microscopePanelPreviouslyExpanded;
            panelSwitcher.MainControlsIsExpanded = mainControlsPreviouslyExpanded;
            // Resetting the three properties that Begin set means nothing keeps referring to the
            // tile alignment viewer view model after Finish.
            mainWindowViewModel.MainMenuViewModel.ViewerControlViewModel = mainWindowViewModel.ViewerControlViewModel;
            mainWindowViewModel.ViewerToolBoxViewModel.ViewerControlViewModel = mainWindowViewModel.ViewerControlViewModel;
            mainWindowViewModel.ActionToolBoxViewModel.ViewerControlViewModel = mainWindowViewModel.ViewerControlViewModel;
        }

        /// <summary>
        /// Name of the layout.
        /// </summary>
        public string Name => "ZStackViewerLayout";
        #endregion ILayout

        #region Member Variables

        /// <summary>
        /// Both references come from the constructor and are used without null checks, so they must
        /// be non-null before Begin or Finish is called.
        /// </summary>
        private MainWindowView mainWindow;
        private MainWindowViewModel mainWindowViewModel;
        private bool microscopePanelPreviouslyExpanded;
        private bool mainControlsPreviouslyExpanded;
        #endregion Member Variables
    }
}
