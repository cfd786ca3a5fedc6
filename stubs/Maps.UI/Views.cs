// Stand-in for the MAPS core's views and windows: plain controls in their simplest working form,
// the layer control with its layer tree, and the import view.
using System.Windows;
using System.Windows.Controls;
using Maps.UI.ViewModels;
using Maps.UI.Views.Controls;

namespace Maps.UI.Views.Controls
{
    /// <summary>A tree view allowing several selected items.</summary>
    public class MultiSelectTreeView : TreeView
    {
    }
}

namespace Maps.UI.Views
{
    /// <summary>The layer control: an expander holding the layer tree <c>treeViewLayers</c>.</summary>
    public class LayerControl : UserControl
    {
        /// <summary>Initializes a new instance of the <see cref="LayerControl" /> class.</summary>
        public LayerControl()
        {
            this.Content = new Expander
            {
                Header = "Layers",
                IsExpanded = true,
                Content = new MultiSelectTreeView { Name = "treeViewLayers" },
            };
        }
    }

    /// <summary>Imports the project of the chosen folder, then is done.</summary>
    public class ImportProjectView : DialogView
    {
        /// <summary>Initializes a new instance of the <see cref="ImportProjectView" /> class.</summary>
        public ImportProjectView()
        {
            this.DataContextChanged += (sender, e) =>
            {
                var panel = new StackPanel();
                this.Content = panel;
                if (e.NewValue is ImportProjectViewModel viewModel)
                {
                    var import = new Button { Content = "Import", IsDefault = true, Margin = new Thickness(4) };
                    import.Click += (s, a) =>
                    {
                        viewModel.Import();
                        this.OnViewDone();
                    };
                    panel.Children.Add(new TextBlock { Text = viewModel.ProjectFolder, Margin = new Thickness(4) });
                    panel.Children.Add(import);
                }
            };
        }
    }

    /// <summary>List of fiducials.</summary>
    public class FiducialListView : UserControl
    {
    }

    /// <summary>Z stack browser.</summary>
    public class ZStackBrowserView : UserControl
    {
    }

    /// <summary>Tile alignment.</summary>
    public class TileAlignmentView : UserControl
    {
    }

    /// <summary>Live imaging.</summary>
    public class LiveImagingView : UserControl
    {
    }

    /// <summary>Workflow stepper.</summary>
    public class WorkflowStepperView : UserControl
    {
    }

    /// <summary>Gamma slider.</summary>
    public class GammaSlider : UserControl
    {
    }

    /// <summary>Job control of the status bar.</summary>
    public class StatusBarJobControl : UserControl
    {
    }

    /// <summary>Image import control.</summary>
    public class ImageImportControl : UserControl
    {
    }

    /// <summary>Saved image dialog content.</summary>
    public class SaveImageDialogContent : UserControl
    {
    }

    /// <summary>Image series selection.</summary>
    public class SelectImageSeriesControl : UserControl
    {
    }

    /// <summary>Presentation mode.</summary>
    public class PresentationModeView : UserControl
    {
    }

    /// <summary>Project history.</summary>
    public class ProjectHistoryView : UserControl
    {
    }

    /// <summary>Project properties.</summary>
    public class ProjectPropertiesView : UserControl
    {
    }

    /// <summary>Z plane selection.</summary>
    public class ZPlaneSelectView : UserControl
    {
    }

    /// <summary>Selection saving options.</summary>
    public class SaveImageSelectionView : UserControl
    {
    }

    /// <summary>Annotation creation.</summary>
    public class CreateAnnotationView : UserControl
    {
    }

    /// <summary>Stitching options.</summary>
    public class StitchingOptionsView : UserControl
    {
    }

    /// <summary>Alignment question.</summary>
    public class AlignmentQuestionView : UserControl
    {
    }

    /// <summary>Duplicate project question.</summary>
    public class DuplicateProjectView : UserControl
    {
    }

    /// <summary>Tile set templates.</summary>
    public class TileSetTemplatesEditControl : UserControl
    {
    }

    /// <summary>Tile set template creation.</summary>
    public class CreateTileSetTemplateControl : UserControl
    {
    }

    /// <summary>Settings.</summary>
    public class SettingsView : UserControl
    {
    }

    /// <summary>Workflow selection.</summary>
    public class WorkflowSelectionDialog : UserControl
    {
    }

    /// <summary>Layer groups.</summary>
    public class LayerGroupsView : UserControl
    {
    }

    /// <summary>MIP options.</summary>
    public class MipOptionsView : UserControl
    {
    }

    /// <summary>Multi-channel options.</summary>
    public class MultiChannelDialogView : UserControl
    {
    }

    /// <summary>Registration parameters.</summary>
    public class RegistrationDialogView : UserControl
    {
    }

    /// <summary>Application settings.</summary>
    public class ApplicationSettingsView : UserControl
    {
    }

    /// <summary>Internal settings.</summary>
    public class InternalSettingsView : UserControl
    {
    }

    /// <summary>Holder selection window.</summary>
    public class HolderSelectWindow : Window
    {
    }

    /// <summary>Bug report window.</summary>
    public class BugReportWindow : Window
    {
    }

    /// <summary>Microscope controls window.</summary>
    public class MicroscopeControlsWindow : Window
    {
    }

    /// <summary>Asks for a fiducial; shows the text given.</summary>
    public class FiducialPrompt : Window
    {
        /// <summary>Initializes a new instance of the <see cref="FiducialPrompt" /> class.</summary>
        public FiducialPrompt(bool retryPrompt, string infoText)
        {
            this.Title = retryPrompt ? "Fiducial (retry)" : "Fiducial";
            this.Content = new TextBlock { Text = infoText };
            this.SizeToContent = SizeToContent.WidthAndHeight;
        }
    }
}
