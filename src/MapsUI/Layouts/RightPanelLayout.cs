using Rendario.Applications.Perseus.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Maps.UI.ViewModels;

namespace Maps.Layouts
{
    public class RightPanelLayout : ILayout
    {
        #region Constructor

        /// <summary>
        /// This constructor has three parameters but has third parameter MainWindowView mainWindow
        /// is not being used. Keeping the constructor parameters consistent till all layout 
        /// implementation are in place.
        /// </summary>
        public RightPanelLayout(IPerseusApplication application,
            MainWindowViewModel mainWindowViewModel, MainWindowView mainWindow)
        {
            microscopePanelPreviouslyExpanded = true;
            mainControlsPreviouslyExpanded = false;
        }
        #endregion Constructor

        #region Member Variables
        private bool microscopePanelPreviouslyExpanded;
        private bool mainControlsPreviouslyExpanded;
        #endregion Member Variables

        #region ILayout

        /// <summary>
        /// Method to switch the panels to the <see cref="RightPanelLayout"/>.
        /// </summary>
        /// <param name="panelSwitcher">Contains all the UI controls that are to be 
        /// hidden or shown to bring about the layout changes.</param>
        public void Begin(ILayoutPanelsSwitcher panelSwitcher)
        {
            mainControlsPreviouslyExpanded = panelSwitcher.MainControlsIsExpanded;
            panelSwitcher.MicroscopePanelIsExpanded = microscopePanelPreviouslyExpanded;
            panelSwitcher.ManualStitchAlignmentVisibility = System.Windows.Visibility.Collapsed;
            panelSwitcher.HolderAlignmentPaneVisibility = System.Windows.Visibility.Collapsed;
            panelSwitcher.RangeEditPanelVisibility = System.Windows.Visibility.Collapsed;
            panelSwitcher.ZStackViewerVisibility = System.Windows.Visibility.Collapsed;
            panelSwitcher.PluginPanelVisibility = System.Windows.Visibility.Collapsed;
            panelSwitcher.LiveImagingVisibility = System.Windows.Visibility.Collapsed;
            panelSwitcher.MiniViewerVisibility = System.Windows.Visibility.Collapsed;
            panelSwitcher.MicroscopePanelVisibility = System.Windows.Visibility.Visible;
            panelSwitcher.MainControlsVisibility = System.Windows.Visibility.Visible;
            panelSwitcher.MainViewerVisibility = System.Windows.Visibility.Visible;
            panelSwitcher.JobControlVisibility = System.Windows.Visibility.Visible;
            panelSwitcher.RightPanelVisibility = System.Windows.Visibility.Visible;
            panelSwitcher.MainControlsAvailable = true;
            panelSwitcher.CanChangeProject = true;
            panelSwitcher.WorkflowPanelAvailable = true;
            panelSwitcher.SitePanelAllowed = true;
        }

        /// <summary>
        /// Method called while reverting back to original panel state.
        /// </summary>
        /// <param name="panelSwitcher">Contains all the UI controls that are to be 
        /// hidden or shown to bring about the layout changes.</param>
        public void Finish(ILayoutPanelsSwitcher panelSwitcher)
        {
            panelSwitcher.MainControlsIsExpanded = mainControlsPreviouslyExpanded;
            microscopePanelPreviouslyExpanded = panelSwitcher.MicroscopePanelIsExpanded;
        }

        /// <summary>
        /// Name of the layout.
        /// </summary>
        public string Name => "RightPanelLayout";

        #endregion ILayout
    }

}
