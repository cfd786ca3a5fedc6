// Stand-in for the MAPS core's view model base: property change notification, and the static
// requests the view models raise and the main window answers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Fei.Applications.Perseus.Base.Types;
using Fei.Applications.Perseus.Project;

namespace Maps.UI.ViewModels
{
    /// <summary>Answer of a prompt.</summary>
    public enum PromptResult
    {
        /// <summary>Go on.</summary>
        Continue,

        /// <summary>Stop.</summary>
        Cancel,
    }

    /// <summary>Format of a saved selection.</summary>
    public enum ImageFormat
    {
        /// <summary>PNG.</summary>
        Png,

        /// <summary>Tiled TIFF.</summary>
        Tiff,

        /// <summary>HD view.</summary>
        Hd5,
    }

    /// <summary>A command running an action.</summary>
    public class RelayCommand : ICommand
    {
        private readonly Action execute;

        /// <summary>Initializes a new instance of the <see cref="RelayCommand" /> class.</summary>
        public RelayCommand(Action execute)
        {
            this.execute = execute;
        }

        /// <inheritdoc />
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <inheritdoc />
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <inheritdoc />
        public void Execute(object parameter)
        {
            this.execute();
        }
    }

    /// <summary>Arguments naming the view model a request comes from.</summary>
    public class RequestingViewModelEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="RequestingViewModelEventArgs" /> class.</summary>
        public RequestingViewModelEventArgs(object requestingViewModel)
        {
            this.RequestingViewModel = requestingViewModel;
        }

        /// <summary>Gets the view model the request comes from.</summary>
        public object RequestingViewModel { get; }
    }

    /// <summary>Arguments of a restart request.</summary>
    public class RestartEventArgs : EventArgs
    {
        /// <summary>Gets or sets the command line arguments added.</summary>
        public IList<string> CommandLineArgs { get; set; }
    }

    /// <summary>Arguments of a registration dialog request.</summary>
    public class ShowRegistrationDialogEventArgs : EventArgs
    {
        /// <summary>Gets or sets the tile layer.</summary>
        public TileLayer CurrentTileLayer { get; set; }
    }

    /// <summary>Arguments of a prompt showing a view model.</summary>
    public class PromptEventArgs<TViewModel> : EventArgs
    {
        /// <summary>Gets or sets the view model shown.</summary>
        public TViewModel ViewModel { get; set; }

        /// <summary>Gets or sets the answer.</summary>
        public PromptResult PromptResult { get; set; }
    }

    /// <summary>Arguments of a screenshot request.</summary>
    public class ScreenshotRequestEventArgs : EventArgs
    {
        /// <summary>Gets or sets the screenshot the window took.</summary>
        public Bitmap Bitmap { get; set; }
    }

    /// <summary>Arguments of a request to save the selection.</summary>
    public class SaveSelectionRequestEventArgs : EventArgs
    {
        /// <summary>Gets or sets the format.</summary>
        public ImageFormat FileFormat { get; set; }

        /// <summary>Gets or sets the area.</summary>
        public StageArea Area { get; set; }

        /// <summary>Gets or sets the image size.</summary>
        public Size TargetSize { get; set; }

        /// <summary>Gets or sets a value indicating whether a scale bar is added.</summary>
        public bool AddScaleBar { get; set; }

        /// <summary>Gets or sets the file name.</summary>
        public string Filename { get; set; }
    }

    /// <summary>Arguments of a request for an image of a region.</summary>
    public class RequestImageFromRegionEventArgs : EventArgs
    {
        /// <summary>Gets or sets the area.</summary>
        public StageArea Area { get; set; }

        /// <summary>Gets or sets the image size.</summary>
        public Size TargetSize { get; set; }
    }

    /// <summary>Arguments of a template request.</summary>
    public class TemplateEventArgs : EventArgs
    {
        /// <summary>Gets or sets the template.</summary>
        public object Data { get; set; }
    }

    /// <summary>Arguments of a duplicate project prompt.</summary>
    public class DuplicateProjectEventArgs : EventArgs
    {
        /// <summary>Gets or sets a value indicating whether the copy is in the same location.</summary>
        public bool FromSameLocation { get; set; }

        /// <summary>Gets or sets the solution chosen.</summary>
        public DuplicateProjectSolution Solution { get; set; }
    }

    /// <summary>Arguments of a layer group selection.</summary>
    public class SelectLayerGroupEventArgs : EventArgs
    {
        /// <summary>Gets or sets the layer group selected.</summary>
        public LayerGroup SelectedLayerGroup { get; set; }
    }

    /// <summary>Arguments of a fiducial prompt.</summary>
    public class FiducialPromptEventArgs : EventArgs
    {
        /// <summary>Gets or sets a value indicating whether the prompt is a retry.</summary>
        public bool RetryPrompt { get; set; }

        /// <summary>Gets or sets the text.</summary>
        public string InfoText { get; set; }

        /// <summary>Gets or sets the fiducial view model.</summary>
        public object FiducialViewModel { get; set; }
    }

    /// <summary>
    /// Base of the view models.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised to restart the program.</summary>
        public static event EventHandler<RestartEventArgs> RequestRestart;

        /// <summary>Raised to show the registration dialog.</summary>
        public static event EventHandler<ShowRegistrationDialogEventArgs> RequestShowRegistrationDialog;

        /// <summary>Raised to show the user guide, a new project, the project history and the bug report.</summary>
        public static event EventHandler<RequestingViewModelEventArgs> RequestShowUserHelp, RequestShowNewProject, RequestShowProjectHistory, RequestShowBugReport;

        /// <summary>Raised to import a project, select the holder, list the fiducials, show the project properties and the tile set templates.</summary>
        public static event EventHandler RequestShowImportProject, RequestImportProject, RequestHolderSelection, RequestFiducialList, RequestProjectProperties, ShowTemplates;

        /// <summary>Raised to ask for stitching options.</summary>
        public static event EventHandler<ShowStitchingOptionsEventArgs> StitchingOptionsPrompted;

        /// <summary>Raised to ask for a new annotation.</summary>
        public static event EventHandler<CreateAnnotationEventArgs> CreateAnnotationPrompted;

        /// <summary>Raised to ask for MIP options.</summary>
        public static event EventHandler<MipOptionssEventArgs> MipOptionsPrompted;

        /// <summary>Raised to ask for a Z plane.</summary>
        public static event EventHandler<ZPlaneSelectEventArgs> ZPlaneSelectDialogPrompted;

        /// <summary>Raised to ask an alignment question.</summary>
        public static event EventHandler<ShowAlignmentQuestionEventArgs> AlignmentQuestionPrompted;

        /// <summary>Raised to ask for selection saving options.</summary>
        public static event EventHandler<ImageSelectionOptionsEventArgs> ImageSelectionOptionsPrompted;

        /// <summary>Raised to ask for a fiducial.</summary>
        public static event EventHandler<FiducialPromptEventArgs> FiducialPrompt;

        /// <summary>Raised to take a screenshot of the viewer.</summary>
        public static event EventHandler<ScreenshotRequestEventArgs> RequestScreenshot;

        /// <summary>Raised to save the selection.</summary>
        public static event EventHandler<SaveSelectionRequestEventArgs> RequestSaveSelection;

        /// <summary>Raised to create an image of a region.</summary>
        public static event EventHandler<RequestImageFromRegionEventArgs> RequestImageFromRegion;

        /// <summary>Raised to create a tile set template.</summary>
        public static event EventHandler<TemplateEventArgs> CreateTemplate;

        /// <summary>Raised to ask how to duplicate a project.</summary>
        public static event EventHandler<DuplicateProjectEventArgs> DuplicateProjectPrompt;

        /// <summary>Raised to select a layer group.</summary>
        public static event EventHandler<SelectLayerGroupEventArgs> RequestSelectLayerGroup;

        /// <summary>Gets or sets a value indicating whether dialogs stay on top.</summary>
        public static bool UseTopMostDialogs { get; set; }

        /// <summary>Gets a property value.</summary>
        protected T Get<T>([CallerMemberName] string name = null)
        {
            return this.values.TryGetValue(name, out object value) ? (T)value : default(T);
        }

        /// <summary>Sets a property value and notifies its change.</summary>
        protected void Set<T>(T value, [CallerMemberName] string name = null)
        {
            this.values[name] = value;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>Asks for the user guide.</summary>
        protected void RaiseShowUserHelp(object requestingViewModel)
        {
            RequestShowUserHelp?.Invoke(this, new RequestingViewModelEventArgs(requestingViewModel));
        }

        /// <summary>Asks for a new project.</summary>
        protected void RaiseShowNewProject(object requestingViewModel)
        {
            RequestShowNewProject?.Invoke(this, new RequestingViewModelEventArgs(requestingViewModel));
        }

        /// <summary>Asks for the project history.</summary>
        protected void RaiseShowProjectHistory(ProjectHistoryViewModel requestingViewModel)
        {
            RequestShowProjectHistory?.Invoke(this, new RequestingViewModelEventArgs(requestingViewModel));
        }

        /// <summary>Asks for the bug report.</summary>
        protected void RaiseShowBugReport(object requestingViewModel)
        {
            RequestShowBugReport?.Invoke(this, new RequestingViewModelEventArgs(requestingViewModel));
        }

        /// <summary>Asks to import a project.</summary>
        protected void RaiseShowImportProject()
        {
            RequestShowImportProject?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Asks to select the holder.</summary>
        protected void RaiseHolderSelection()
        {
            RequestHolderSelection?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Asks for the project properties.</summary>
        protected void RaiseProjectProperties()
        {
            RequestProjectProperties?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Asks for the tile set templates.</summary>
        protected void RaiseShowTemplates()
        {
            ShowTemplates?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Asks for a screenshot of the viewer.</summary>
        protected void RaiseScreenshot(ScreenshotRequestEventArgs args)
        {
            RequestScreenshot?.Invoke(this, args);
        }

        /// <summary>Arguments of a stitching options prompt.</summary>
        public class ShowStitchingOptionsEventArgs : PromptEventArgs<StitchingOptionsViewModel>
        {
        }

        /// <summary>Arguments of an annotation prompt.</summary>
        public class CreateAnnotationEventArgs : PromptEventArgs<CreateAnnotationViewModel>
        {
        }

        /// <summary>Arguments of a MIP options prompt.</summary>
        public class MipOptionssEventArgs : PromptEventArgs<MipViewModel>
        {
        }

        /// <summary>Arguments of a Z plane prompt.</summary>
        public class ZPlaneSelectEventArgs : PromptEventArgs<ZPlaneSelectViewModel>
        {
        }

        /// <summary>Arguments of a selection saving options prompt.</summary>
        public class ImageSelectionOptionsEventArgs : PromptEventArgs<SaveImageSelectionViewModel>
        {
        }

        /// <summary>Arguments of an alignment question.</summary>
        public class ShowAlignmentQuestionEventArgs : PromptEventArgs<AlignmentQuestionViewModel>
        {
            /// <summary>Gets or sets the answer to the question.</summary>
            public PromptResult QuestionResult { get; set; }
        }
    }
}
