/*
 * Sets up the main window's panels when this layout begins and leaves them as they are when it
 * finishes. Only the main window view model is kept from the constructor. Begin first copies the
 * viewer's actual field of view into its current field of view. It then hides six auxiliary panels
 * and shows the microscope, plugin, main viewer and job panels. The main controls and right panel
 * are shown only while the workflow panel is not visible.
 */
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Maps;
using Maps.Layouts;
using Maps.Plugins.Interfaces.Services;
using Maps.UI.ViewModels;
using Rendario.Applications.Perseus.Interfaces;

namespace Maps.Layouts
{
    public class VolumeScopeLayout : ILayout
    {
        private readonly MainWindowViewModel mainWindowViewModel;

        public VolumeScopeLayout(IPerseusApplication application, MainWindowViewModel mainWindowViewModel, MainWindowView mainWindow)
        {
            this.mainWindowViewModel = mainWindowViewModel;
        }

        public void Begin(ILayoutPanelsSwitcher panelSwitcher)
        {
            // A null view model, or a null viewer view model, skips the field-of-view copy without
            // failing.
            if (this.mainWindowViewModel?.ViewerControlViewModel != null)
            {
                this.mainWindowViewModel.ViewerControlViewModel.CurrentFieldOfView = this.mainWindowViewModel.ViewerControlViewModel.ActualFieldOfView;
            }
            // A null main window view model makes the whole chain null, the comparison false, and
            // the workflow panel is treated as hidden.
            bool isWorkflowPanelVisible = this.mainWindowViewModel?.WindowVisibilityViewModel.WorkflowPanelVisibility == Visibility.Visible;

            panelSwitcher.ManualStitchAlignmentVisibility = Visibility.Collapsed;
            panelSwitcher.HolderAlignmentPaneVisibility = Visibility.Collapsed;
            panelSwitcher.RangeEditPanelVisibility = Visibility.Collapsed;
            panelSwitcher.ZStackViewerVisibility = Visibility.Collapsed;
            panelSwitcher.LiveImagingVisibility = Visibility.Collapsed;
            panelSwitcher.MiniViewerVisibility = Visibility.Collapsed;

            panelSwitcher.MicroscopePanelVisibility = Visibility.Visible;
            // The main controls and right panel take the space the workflow panel uses, so both
            // are collapsed while it is visible.
            panelSwitcher.MainControlsVisibility = isWorkflowPanelVisible ? Visibility.Collapsed : Visibility.Visible;
            panelSwitcher.PluginPanelVisibility = Visibility.Visible;
            panelSwitcher.MainViewerVisibility = Visibility.Visible;
            panelSwitcher.JobControlVisibility = Visibility.Visible;
            panelSwitcher.RightPanelVisibility = isWorkflowPanelVisible ? Visibility.Collapsed : Visibility.Visible;

            panelSwitcher.MainControlsAvailable = true;
            panelSwitcher.CanChangeProject = true;
            panelSwitcher.WorkflowPanelAvailable = true;
            panelSwitcher.MicroscopePanelIsExpanded = true;
            panelSwitcher.SitePanelAllowed = true;
        }

        /// <summary>
        /// Nothing is reset here, so the flags set in Begin stay until the next layout's Begin
        /// overwrites them.
        /// </summary>
        public void Finish(ILayoutPanelsSwitcher panelSwitcher)
        {
        }

        public string Name => "VolumeScopeLayout";
    }
}
