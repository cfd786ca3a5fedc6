using Rendario.Applications.Perseus.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Maps.UI.ViewModels;
using System.Windows;

namespace Maps.Layouts
{
    public class LiveImagingLayout : ILayout
    {
        #region Constructor

        public LiveImagingLayout(IPerseusApplication application,
            MainWindowViewModel mainWindowViewModel, MainWindowView mainWindow)
        {
            this.mainWindowViewModel = mainWindowViewModel;
        }
        #endregion Constructor

        #region Member Variables

        private MainWindowViewModel mainWindowViewModel;

        #endregion Member Variables

        #region ILayout

        /// <summary>
        /// Method to switch the panels to the <see cref="LiveImagingLayout"/>.
        /// </summary>
        /// <param name="panelSwitcher">Contains all the UI controls that are to be 
        /// hidden or shown to bring about the layout changes.</param>
        public void Begin(ILayoutPanelsSwitcher panelSwitcher)
        {
            // Set the CurrentFieldOfView to the value of ActualFieldOfView at the start of LiveImaging mode.
            if (mainWindowViewModel != null && mainWindowViewModel.ViewerControlViewModel != null)
            {
                mainWindowViewModel.ViewerControlViewModel.CurrentFieldOfView =
                    mainWindowViewModel.ViewerControlViewModel.ActualFieldOfView;

                mainWindowViewModel.LiveImagingViewModel.StartLiveImaging();
            }

            // Set the visibility of panels
            panelSwitcher.ManualStitchAlignmentVisibility = Visibility.Collapsed;
            panelSwitcher.HolderAlignmentPaneVisibility = Visibility.Collapsed;
            panelSwitcher.RangeEditPanelVisibility = Visibility.Collapsed;
            panelSwitcher.ZStackViewerVisibility = Visibility.Collapsed;
            panelSwitcher.PluginPanelVisibility = Visibility.Collapsed;
            panelSwitcher.MainViewerVisibility = Visibility.Collapsed;
            panelSwitcher.MiniViewerVisibility = Visibility.Collapsed;
            panelSwitcher.MicroscopePanelVisibility = Visibility.Visible;
            panelSwitcher.MainControlsVisibility = Visibility.Visible;
            panelSwitcher.LiveImagingVisibility = Visibility.Visible;
            panelSwitcher.JobControlVisibility = Visibility.Visible;
            panelSwitcher.RightPanelVisibility = Visibility.Visible;
            panelSwitcher.MainControlsAvailable = true;
            panelSwitcher.CanChangeProject = true;
            panelSwitcher.WorkflowPanelAvailable = true;
            panelSwitcher.MicroscopePanelIsExpanded = true;
            panelSwitcher.SitePanelAllowed = true;
        }

        /// <summary>
        /// Method called while reverting back to original panel state.
        /// </summary>
        public void Finish(ILayoutPanelsSwitcher panelSwitcher)
        {
            mainWindowViewModel.LiveImagingViewModel.StopLiveImaging();
        }

        /// <summary>
        /// Name of the layout.
        /// </summary>
        public string Name => "LiveImagingLayout";
        #endregion ILayout
    }
}
