using Rendario.Applications.Perseus.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Maps.UI.ViewModels;
using System.Windows;

namespace Maps.Layouts
{

    public class HolderAlignmentLayout : ILayout
    {
        #region Constructor
        public HolderAlignmentLayout(IPerseusApplication application,
            MainWindowViewModel mainWindowViewModel, MainWindowView mainWindow)
        {
        }
        #endregion // Constructor


        #region ILayout

        /// <summary>
        /// Method to switch the panels to the <see cref="HolderAlignmentLayout"/>.
        /// </summary>
        /// <param name="panelSwitcher">Contains all the UI controls that are to be 
        /// hidden or shown to bring about the layout changes.</param>
        public void Begin(ILayoutPanelsSwitcher panelSwitcher)
        {
            panelSwitcher.ManualStitchAlignmentVisibility = Visibility.Collapsed;
            panelSwitcher.RangeEditPanelVisibility = Visibility.Collapsed;
            panelSwitcher.ZStackViewerVisibility = Visibility.Collapsed;
            panelSwitcher.LiveImagingVisibility = Visibility.Collapsed;
            panelSwitcher.PluginPanelVisibility = Visibility.Collapsed;
            panelSwitcher.MiniViewerVisibility = Visibility.Collapsed;
            panelSwitcher.RightPanelVisibility = Visibility.Collapsed;
            panelSwitcher.HolderAlignmentPaneVisibility = Visibility.Visible;
            panelSwitcher.MicroscopePanelVisibility = Visibility.Visible;
            panelSwitcher.MainControlsVisibility = Visibility.Visible;
            panelSwitcher.MainViewerVisibility = Visibility.Visible;
            panelSwitcher.JobControlVisibility = Visibility.Visible;
            panelSwitcher.CanChangeProject = false;
            panelSwitcher.SitePanelAllowed = false;
            panelSwitcher.MainControlsAvailable = true;
            panelSwitcher.WorkflowPanelAvailable = true;
        }

        /// <summary>
        /// Method called while reverting back to original panel state.
        /// </summary>
        public void Finish(ILayoutPanelsSwitcher panelSwitcher)
        {
        }

        /// <summary>
        /// Name of the layout.
        /// </summary>
        public string Name => "HolderAlignmentLayout";
        #endregion ILayout
    }
}
