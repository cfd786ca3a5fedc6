// Stand-in for the MAPS core's view models of the dialogs, projects, tabs and settings: the
// members the main window calls. Projects go through the project service; the rest holds state.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Maps.Common.Services;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Interfaces.Services.DialogFactoryService.Dialogs.MessageDialog;
using Maps.Plugins.Interfaces.Services.DialogService;
using Maps.Plugins.ViewModels.Interfaces;
using Rendario.Applications.Perseus.Interfaces;
using Rendario.Applications.Perseus.Project;

namespace Maps.UI.ViewModels
{
    /// <summary>How a duplicated project is handled.</summary>
    public enum DuplicateProjectSolution
    {
        /// <summary>Not opened.</summary>
        Cancel,

        /// <summary>Opened as a copy.</summary>
        Duplicate,
    }

    /// <summary>History of the projects; imports a project through the project service.</summary>
    public class ProjectHistoryViewModel : ViewModelBase
    {
        private readonly IProjectService projectService = MapsServices.GetService<IProjectService>();

        /// <summary>Gets a value indicating whether a project is open.</summary>
        public bool HasProjectOpened => this.projectService.ProjectFolder != null;

        /// <summary>Gets or sets the name of the project to import.</summary>
        public string ProjectName { get; set; }

        /// <summary>Gets or sets the folder of the project to import.</summary>
        public string ImportProjectFolder { get; set; }

        /// <summary>Creates the view model.</summary>
        public static ProjectHistoryViewModel CreateProjectHistoryViewModel()
        {
            return new ProjectHistoryViewModel();
        }

        /// <summary>Imports the project of <see cref="ImportProjectFolder"/>, closing the open one.</summary>
        public void ImportProject(bool closeCurrentProject, bool isOfflineViewer)
        {
            this.projectService.ImportProject(this.ImportProjectFolder);
        }

        /// <summary>Releases what the history holds; the stand-in holds nothing.</summary>
        public void CleanUp()
        {
        }
    }

    /// <summary>Imports a project from a folder the user chooses.</summary>
    public class ImportProjectViewModel : ViewModelBase
    {
        /// <summary>Gets the folder chosen.</summary>
        public string ProjectFolder { get; private set; }

        /// <summary>Gets a value indicating whether the import has started.</summary>
        public bool Importing { get; private set; }

        /// <summary>Creates the view model.</summary>
        public static ImportProjectViewModel CreateImportProjectViewModel()
        {
            return new ImportProjectViewModel();
        }

        /// <summary>Resets the import.</summary>
        public void Initialize()
        {
            this.ProjectFolder = null;
            this.Importing = false;
        }

        /// <summary>Lets the user choose the folder; returns whether one was chosen.</summary>
        public bool BrowseImportProjectDataFolder()
        {
            using (var dialog = new FolderBrowserDialog { Description = "Select the project folder to import" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                this.ProjectFolder = dialog.SelectedPath;
                return true;
            }
        }

        /// <summary>Imports the chosen folder.</summary>
        public void Import()
        {
            MapsServices.GetService<IProjectService>().ImportProject(this.ProjectFolder);
            this.Importing = true;
        }

        /// <summary>Releases what the import holds; the stand-in holds nothing.</summary>
        public void CleanUp()
        {
        }
    }

    /// <summary>Creates a new project.</summary>
    public class NewProjectViewModel : ViewModelBase, IViewAware
    {
        /// <summary>Registers the view; the stand-in creates no project, so it never closes it.</summary>
        public void RegisterCloseableView(ICloseableView closeableView)
        {
        }

        /// <summary>Cancels the project creation; the stand-in has started none.</summary>
        public void CancelImportProject()
        {
        }
    }

    /// <summary>Asks how to open a duplicated project.</summary>
    public class DuplicateProjectViewModel : ViewModelBase
    {
        /// <summary>Initializes a new instance of the <see cref="DuplicateProjectViewModel" /> class.</summary>
        public DuplicateProjectViewModel(bool fromSameLocation)
        {
        }

        /// <summary>Gets or sets the solution chosen.</summary>
        public DuplicateProjectSolution Solution { get; set; } = DuplicateProjectSolution.Duplicate;
    }

    /// <summary>A group of layers.</summary>
    public class LayerGroup
    {
    }

    /// <summary>An item of the layer group list.</summary>
    public class LayerGroupItemViewModel
    {
        /// <summary>Gets or sets the layer group.</summary>
        public LayerGroup LayerGroup { get; set; }
    }

    /// <summary>Lets the user select a layer group.</summary>
    public class LayerGroupsViewModel : ViewModelBase
    {
        /// <summary>Gets or sets the group selected.</summary>
        public LayerGroupItemViewModel SelectedItem { get; set; }

        /// <summary>Gets or sets a value indicating whether the selection was accepted.</summary>
        public bool Accepted { get; set; }

        /// <summary>Clears the selection before the user selects.</summary>
        public void Refresh()
        {
            this.SelectedItem = null;
            this.Accepted = false;
        }
    }

    /// <summary>A tab of the edit tab control.</summary>
    public class MainTabControlTabItemViewModel : ViewModelBase
    {
        /// <summary>Gets or sets the view model the tab edits, <c>null</c> when nothing is selected.</summary>
        public object ContentViewModel { get => this.Get<object>(); set => this.Set(value); }
    }

    /// <summary>A measurement layer.</summary>
    public class MeasurementLayer
    {
        /// <summary>Gets or sets the kind of measurement.</summary>
        public MeasurementType MeasurementType { get; set; }
    }

    /// <summary>Edits a measurement.</summary>
    public class MeasurementViewModel : ViewModelBase
    {
        /// <summary>Gets or sets the measurement edited.</summary>
        public MeasurementLayer CurrentMeasurementLayer { get; set; }
    }

    /// <summary>Edits a plug-in layer.</summary>
    public class PluginLayerEditControlViewModel : ViewModelBase
    {
    }

    /// <summary>Edits an annotation.</summary>
    public class AnnotationViewModel : ViewModelBase
    {
    }

    /// <summary>Edits grid squares.</summary>
    public class GridSquaresViewModel : ViewModelBase
    {
    }

    /// <summary>Edits a holder layer.</summary>
    public class HolderLayerViewModel : ViewModelBase
    {
    }

    /// <summary>Edits an image.</summary>
    public class ImageEditControlViewModel : ViewModelBase
    {
    }

    /// <summary>Edits a group.</summary>
    public class GroupEditControlViewModel : ViewModelBase
    {
    }

    /// <summary>Edits the overview.</summary>
    public class OverviewViewerControlViewModel : ViewModelBase
    {
    }

    /// <summary>Edits a multi-channel correlation.</summary>
    public class MultiChannelCorrelationViewModel : ViewModelBase
    {
    }

    /// <summary>A button added to a message box.</summary>
    public class MessageBoxViewButton
    {
        /// <summary>Initializes a new instance of the <see cref="MessageBoxViewButton" /> class.</summary>
        public MessageBoxViewButton(string text, System.Windows.Input.ICommand command, bool isDefault, bool isCancel, bool closesView, string toolTip)
        {
            this.Text = text;
            this.Command = command;
            this.IsDefault = isDefault;
            this.IsCancel = isCancel;
            this.ClosesView = closesView;
            this.ToolTip = toolTip;
        }

        /// <summary>Gets the text.</summary>
        public string Text { get; }

        /// <summary>Gets the command run on a click.</summary>
        public System.Windows.Input.ICommand Command { get; }

        /// <summary>Gets a value indicating whether Enter presses the button.</summary>
        public bool IsDefault { get; }

        /// <summary>Gets a value indicating whether Escape presses the button.</summary>
        public bool IsCancel { get; }

        /// <summary>Gets a value indicating whether a click closes the view.</summary>
        public bool ClosesView { get; }

        /// <summary>Gets the tool tip.</summary>
        public string ToolTip { get; }
    }

    /// <summary>A message box.</summary>
    public class MessageBoxViewModel : ViewModelBase
    {
        /// <summary>Gets or sets the text.</summary>
        public string Text { get; set; }

        /// <summary>Gets or sets the buttons.</summary>
        public ButtonPreset Buttons { get; set; }

        /// <summary>Gets or sets the icon.</summary>
        public DialogIcon Image { get; set; }

        /// <summary>Gets or sets the source of a custom icon.</summary>
        public string CustomImageSource { get; set; }

        /// <summary>Gets or sets a value indicating whether "don't show again" is offered.</summary>
        public bool ShowNotAgain { get; set; }

        /// <summary>Gets or sets a value indicating whether the message is not shown again.</summary>
        public bool NotAgain { get; set; }

        /// <summary>Gets or sets the button pressed.</summary>
        public Result DialogResult { get; set; }

        /// <summary>Gets the buttons added.</summary>
        public List<MessageBoxViewButton> CustomButtons { get; } = new List<MessageBoxViewButton>();

        /// <summary>Adds a button.</summary>
        public void AddCustomButton(MessageBoxViewButton button)
        {
            this.CustomButtons.Add(button);
        }
    }

    /// <summary>The about box.</summary>
    public class AboutViewModel : ViewModelBase
    {
    }

    /// <summary>The project properties.</summary>
    public class ProjectPropertiesViewModel : ViewModelBase
    {
    }

    /// <summary>The tile set templates.</summary>
    public class TileSetTemplatesViewModel : ViewModelBase
    {
        /// <summary>Selects the current template; the stand-in has none.</summary>
        public void InitializeCurrentTemplate()
        {
        }
    }

    /// <summary>Creates a tile set template.</summary>
    public class CreateTileSetTemplateViewModel : ViewModelBase
    {
        /// <summary>Gets or sets the template.</summary>
        public object Template { get; set; }
    }

    /// <summary>Asks an alignment question.</summary>
    public class AlignmentQuestionViewModel : ViewModelBase
    {
        /// <summary>Gets or sets the answer.</summary>
        public PromptResult Result { get; set; }
    }

    /// <summary>Asks for an annotation.</summary>
    public class CreateAnnotationViewModel : ViewModelBase
    {
        /// <summary>Gets or sets the title of the dialog.</summary>
        public string DialogTitle { get; set; }
    }

    /// <summary>Selects an image series.</summary>
    public class SelectImageSeriesViewModel : ViewModelBase
    {
    }

    /// <summary>Presentation mode.</summary>
    public class PresentationModeViewModel : ViewModelBase
    {
    }

    /// <summary>Selects a Z plane.</summary>
    public class ZPlaneSelectViewModel : ViewModelBase
    {
    }

    /// <summary>Options of saving a selection.</summary>
    public class SaveImageSelectionViewModel : ViewModelBase
    {
    }

    /// <summary>Options of a stitching job.</summary>
    public class StitchingOptionsViewModel : ViewModelBase
    {
    }

    /// <summary>The settings.</summary>
    public class SettingsViewModel : ViewModelBase
    {
    }

    /// <summary>Selects a workflow.</summary>
    public class WorkflowSelectionDialogViewModel : ViewModelBase
    {
    }

    /// <summary>Options of a MIP.</summary>
    public class MipViewModel : ViewModelBase
    {
    }

    /// <summary>Multi-channel options.</summary>
    public class MultiChannelDialogViewModel : ViewModelBase
    {
    }

    /// <summary>The application settings.</summary>
    public class ApplicationSettingsViewModel : ViewModelBase
    {
        /// <summary>Creates the application settings of the platform.</summary>
        public static ApplicationSettingsViewModel Create(IPerseusApplication application)
        {
            return new ApplicationSettingsViewModel();
        }
    }

    /// <summary>The internal settings.</summary>
    public class InternalSettingsViewModel : ViewModelBase
    {
        /// <summary>Initializes a new instance of the <see cref="InternalSettingsViewModel" /> class.</summary>
        public InternalSettingsViewModel(string appDataDir)
        {
        }
    }
}

namespace Maps.UI.ViewModels.Dialogs
{
    /// <summary>Content of the dialog telling where an image was saved.</summary>
    public class SaveImageDialogContentViewModel : ViewModelBase
    {
        /// <summary>Gets or sets the path of the image.</summary>
        public string ImagePath { get; set; }
    }

    /// <summary>Tells where an image was saved.</summary>
    public class SaveImageDialogViewModel : ViewModelBase
    {
        /// <summary>Gets the content.</summary>
        public SaveImageDialogContentViewModel Content { get; } = new SaveImageDialogContentViewModel();

        /// <summary>Shows the dialog.</summary>
        public void ShowDialog()
        {
            MapsServices.GetService<IDialogService>().ShowCustomContentDialog("Image saved", this.Content, ButtonPreset.Ok, System.Windows.HorizontalAlignment.Right, false);
        }
    }

    /// <summary>Parameters of a registration job.</summary>
    public class RegistrationDialogViewModel : ViewModelBase
    {
        /// <summary>Initializes a new instance of the <see cref="RegistrationDialogViewModel" /> class.</summary>
        public RegistrationDialogViewModel(string text, List<string> channels, int channelIndex, List<string> profiles, int profileIndex)
        {
            this.Profiles = profiles;
            this.SelectedChannel = channelIndex >= 0 && channelIndex < channels.Count ? channels[channelIndex] : null;
            this.SelectedProfile = profileIndex >= 0 && profileIndex < profiles.Count ? profiles[profileIndex] : null;
        }

        /// <summary>Gets or sets the channel selected.</summary>
        public string SelectedChannel { get; set; }

        /// <summary>Gets the profiles.</summary>
        public List<string> Profiles { get; }

        /// <summary>Gets or sets the profile selected.</summary>
        public string SelectedProfile { get; set; }
    }
}
