// Stand-in for the MAPS plug-in interfaces and the Perseus platform interfaces: the services,
// controls, dialogs and layouts the main window uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Fei.Applications.Perseus.Project;
using Maps.Plugins.Interfaces.Services.DialogFactoryService.Dialogs;
using Maps.Plugins.Interfaces.Services.DialogFactoryService.Dialogs.MessageDialog;
using Maps.Plugins.Interfaces.Services.DialogFactoryService.Dialogs.ProgressDialog;
using Maps.Plugins.Interfaces.Services.DialogFactoryService.Dialogs.ProgressDialog.Contents;

namespace Maps.Plugins.Interfaces.Controls
{
    /// <summary>A plug-in control of the tool bar.</summary>
    public interface IToolbarControl
    {
    }

    /// <summary>A plug-in control of the status bar.</summary>
    public interface IStatusBarControl
    {
    }

    /// <summary>A plug-in control of the microscope panel.</summary>
    public interface IMicroscopeControl
    {
    }

    /// <summary>A plug-in control of the plug-in panel.</summary>
    public interface IPluginPanelControl
    {
    }
}

namespace Maps.Plugins.Interfaces.Services
{
    /// <summary>A layout of the main window's panels.</summary>
    public interface ILayout
    {
        /// <summary>Gets the name of the layout.</summary>
        string Name { get; }

        /// <summary>Switches the panels to the layout.</summary>
        void Begin(ILayoutPanelsSwitcher panelSwitcher);

        /// <summary>Reverts the panels when the layout is left.</summary>
        void Finish(ILayoutPanelsSwitcher panelSwitcher);
    }

    /// <summary>The panels and flags a layout switches.</summary>
    public interface ILayoutPanelsSwitcher
    {
        /// <summary>Gets or sets a value indicating whether the main controls are expanded.</summary>
        bool MainControlsIsExpanded { get; set; }

        /// <summary>Gets or sets a value indicating whether the microscope panel is expanded.</summary>
        bool MicroscopePanelIsExpanded { get; set; }

        /// <summary>Gets or sets the visibility of the manual stitch alignment.</summary>
        Visibility ManualStitchAlignmentVisibility { get; set; }

        /// <summary>Gets or sets the visibility of the holder alignment pane.</summary>
        Visibility HolderAlignmentPaneVisibility { get; set; }

        /// <summary>Gets or sets the visibility of the microscope panel.</summary>
        Visibility MicroscopePanelVisibility { get; set; }

        /// <summary>Gets or sets the visibility of the range edit panel.</summary>
        Visibility RangeEditPanelVisibility { get; set; }

        /// <summary>Gets or sets the visibility of the Z stack viewer.</summary>
        Visibility ZStackViewerVisibility { get; set; }

        /// <summary>Gets or sets the visibility of the plug-in panel.</summary>
        Visibility PluginPanelVisibility { get; set; }

        /// <summary>Gets or sets the visibility of live imaging.</summary>
        Visibility LiveImagingVisibility { get; set; }

        /// <summary>Gets or sets the visibility of the mini viewer.</summary>
        Visibility MiniViewerVisibility { get; set; }

        /// <summary>Gets or sets the visibility of the right panel.</summary>
        Visibility RightPanelVisibility { get; set; }

        /// <summary>Gets or sets the visibility of the main controls.</summary>
        Visibility MainControlsVisibility { get; set; }

        /// <summary>Gets or sets the visibility of the job control.</summary>
        Visibility JobControlVisibility { get; set; }

        /// <summary>Gets or sets the visibility of the main viewer.</summary>
        Visibility MainViewerVisibility { get; set; }

        /// <summary>Gets or sets a value indicating whether the workflow panel is available.</summary>
        bool WorkflowPanelAvailable { get; set; }

        /// <summary>Gets or sets a value indicating whether the main controls are available.</summary>
        bool MainControlsAvailable { get; set; }

        /// <summary>Gets or sets a value indicating whether the project can be changed.</summary>
        bool CanChangeProject { get; set; }

        /// <summary>Gets or sets a value indicating whether the site panel is allowed.</summary>
        bool SitePanelAllowed { get; set; }
    }

    /// <summary>Switches the layouts of the main window.</summary>
    public interface ILayoutService
    {
        /// <summary>Leaves the current layout and begins the given one.</summary>
        void SwitchToLayout(ILayout layout);
    }

    /// <summary>A workflow of the workflow panel.</summary>
    public interface IWorkflow
    {
    }

    /// <summary>Runs the workflows.</summary>
    public interface IWorkflowService
    {
        /// <summary>Raised when a workflow starts.</summary>
        event EventHandler WorkflowStarted;

        /// <summary>Raised when a workflow ends.</summary>
        event EventHandler WorkflowEnded;

        /// <summary>Raised when a workflow asks for another panel size.</summary>
        event EventHandler<ChangeWorkflowPanelSizeEventArgs> ChangePanelSizeRequested;

        /// <summary>Raised when a workflow asks for another stepper size.</summary>
        event EventHandler<ChangeSteppersSizeEventArgs> ChangeSteppersSizeRequested;

        /// <summary>Adds a workflow.</summary>
        void AddWorkflow(IWorkflow workflow);

        /// <summary>Gets the workflows.</summary>
        IEnumerable<IWorkflow> GetWorkflows();
    }

    /// <summary>Holds the plug-ins' controls.</summary>
    public interface IUIPluginContainer
    {
        /// <summary>Gets the controls of the given control interface.</summary>
        IEnumerable<UIElement> GetControls<T>();
    }

    /// <summary>An entry of the main menu.</summary>
    public class MenuEntry
    {
        /// <summary>Gets or sets the name of the menu separator the entry is put at.</summary>
        public string Section { get; set; }

        /// <summary>Gets or sets the header.</summary>
        public string Header { get; set; }

        /// <summary>Gets or sets the command.</summary>
        public ICommand Command { get; set; }
    }

    /// <summary>Holds the entries of the main menu.</summary>
    public interface IMenuPluginContainer
    {
        /// <summary>Gets the entries.</summary>
        IList<MenuEntry> Entries { get; }
    }

    /// <summary>Adds controls to the settings.</summary>
    public interface IUIPopulationService
    {
        /// <summary>Adds a settings tab.</summary>
        void AddControl(Maps.Plugins.ViewModels.SettingsTabControlPlugin control);
    }

    /// <summary>Manages the layers.</summary>
    public interface ILayersManagerService
    {
    }

    /// <summary>Hands images of viewer regions to the plug-ins.</summary>
    public interface IViewerInteractionService
    {
        /// <summary>Raised when an image of a viewer region is requested.</summary>
        event EventHandler<ViewerImageCreationEventArgs> CreateImageFromViewerRegionRequested;

        /// <summary>Gets or sets the handler given the created image.</summary>
        EventHandler<System.Drawing.Bitmap> ImageCreationComplete { get; set; }

        /// <summary>Hands over a selected area.</summary>
        void AreaSelectionComplete(object sender, Maps.UI.Views.ViewerControlComponents.AreaSelectionDetails selection);
    }

    /// <summary>Opens and reads projects.</summary>
    public interface IProjectService
    {
        /// <summary>Raised when a project has loaded.</summary>
        event EventHandler<ProjectLoadEndEventArgs> ProjectLoadEnd;

        /// <summary>Gets the folder of the open project, <c>null</c> when none is open.</summary>
        string ProjectFolder { get; }

        /// <summary>Reads the name of the project in a folder.</summary>
        string ReadProjectName(string projectFolderPath);

        /// <summary>Imports the project in a folder and opens it.</summary>
        void ImportProject(string projectFolderPath);
    }

    /// <summary>Panel sizes a workflow asks for.</summary>
    public enum RequestedWorkflowPanelSize
    {
        /// <summary>Default width.</summary>
        Default,

        /// <summary>Over the viewer.</summary>
        Large,

        /// <summary>Half width.</summary>
        Small,

        /// <summary>Resizable.</summary>
        Wide,
    }

    /// <summary>Stepper sizes a workflow asks for.</summary>
    public enum RequestedWorkflowStepperSize
    {
        /// <summary>Small.</summary>
        Small,

        /// <summary>Below the viewer.</summary>
        CenterView,

        /// <summary>Below the viewer only.</summary>
        CenterViewOnly,
    }

    /// <summary>Arguments of a workflow panel size request.</summary>
    public class ChangeWorkflowPanelSizeEventArgs : EventArgs
    {
        /// <summary>Gets or sets the size.</summary>
        public RequestedWorkflowPanelSize Size { get; set; }
    }

    /// <summary>Arguments of a workflow stepper size request.</summary>
    public class ChangeSteppersSizeEventArgs : EventArgs
    {
        /// <summary>Gets or sets the size.</summary>
        public RequestedWorkflowStepperSize Size { get; set; }
    }

    /// <summary>Arguments of a request for an image of a viewer region.</summary>
    public class ViewerImageCreationEventArgs : EventArgs
    {
        /// <summary>Gets or sets the stage position of the region.</summary>
        public Fei.Applications.Perseus.Base.Types.StagePosition StagePosition { get; set; }

        /// <summary>Gets or sets the size of the region.</summary>
        public Fei.Applications.Perseus.Base.Types.AreaSize RegionSize { get; set; }

        /// <summary>Gets or sets the rotation of the viewer.</summary>
        public Fei.Applications.Perseus.Base.Types.Rotation ViewerRotation { get; set; }

        /// <summary>Gets or sets the size of the image.</summary>
        public System.Drawing.Size TargetImageSize { get; set; }
    }

    /// <summary>Hosts the viewer.</summary>
    public interface IViewerService
    {
    }

    /// <summary>Suspends the viewer.</summary>
    public interface IViewerSuspendService
    {
    }
}

namespace Maps.Plugins.Interfaces.Services.LicenseService
{
    /// <summary>The licence.</summary>
    public interface ILicenseService
    {
        /// <summary>Gets a value indicating whether the licensee is internal.</summary>
        bool IsInternal { get; }
    }
}

namespace Maps.Plugins.Interfaces.Services.ViewLookupService
{
    /// <summary>Finds the view of a view model.</summary>
    public interface IViewLookupService
    {
        /// <summary>Registers the factory of the view of a view model type.</summary>
        void RegisterView<TViewModel>(Func<FrameworkElement> createView);

        /// <summary>Creates the view registered for the view model's type, <c>null</c> when none is.</summary>
        FrameworkElement GetView(object viewModel);
    }
}

namespace Maps.Plugins.Interfaces.Services.DialogFactoryService.Dialogs.MessageDialog
{
    /// <summary>Buttons of a dialog.</summary>
    public enum ButtonPreset
    {
        /// <summary>No buttons.</summary>
        None,

        /// <summary>OK.</summary>
        Ok,

        /// <summary>OK and Cancel.</summary>
        OkCancel,
    }

    /// <summary>The button a dialog was closed with.</summary>
    public enum Result
    {
        /// <summary>None.</summary>
        None,

        /// <summary>OK.</summary>
        Ok,

        /// <summary>Cancel.</summary>
        Cancel,
    }

    /// <summary>Icon of a dialog.</summary>
    public enum DialogIcon
    {
        /// <summary>No icon.</summary>
        None,

        /// <summary>Information.</summary>
        Information,

        /// <summary>Warning.</summary>
        Warning,

        /// <summary>Error.</summary>
        Error,
    }
}

namespace Maps.Plugins.Interfaces.Services.DialogFactoryService.Dialogs
{
    /// <summary>A dialog showing a view model's view.</summary>
    public interface ICustomContentDialogViewModel
    {
        /// <summary>Gets the command closing the dialog with OK.</summary>
        ICommand OkCommand { get; }

        /// <summary>Gets the command closing the dialog with Cancel.</summary>
        ICommand CancelCommand { get; }

        /// <summary>Gets the button the dialog was closed with.</summary>
        Result Result { get; }

        /// <summary>Adds a button.</summary>
        void AddCustomButton(string text, ICommand command, bool isDefault, bool isCancel, bool closesDialog, string toolTip);
    }
}

namespace Maps.Plugins.Interfaces.Services.DialogFactoryService.Dialogs.ProgressDialog.Contents
{
    /// <summary>Content of a progress dialog.</summary>
    public interface IProgressContentViewModel
    {
        /// <summary>Gets or sets the progress in percent.</summary>
        int Progress { get; set; }
    }
}

namespace Maps.Plugins.Interfaces.Services.DialogFactoryService.Dialogs.ProgressDialog
{
    /// <summary>A progress dialog.</summary>
    public interface IProgressDialogViewModel<out TContent>
    {
        /// <summary>Gets the content.</summary>
        TContent Content { get; }

        /// <summary>Gets the token cancelled by the Cancel button.</summary>
        CancellationToken CancellationToken { get; }

        /// <summary>Shows the dialog.</summary>
        void ShowDialog();

        /// <summary>Closes the dialog.</summary>
        void Close();
    }
}

namespace Maps.Plugins.Interfaces.Services.DialogFactoryService
{
    /// <summary>Creates dialogs.</summary>
    public interface IDialogFactoryService
    {
        /// <summary>Creates a dialog showing a view model's view.</summary>
        ICustomContentDialogViewModel CreateCustomContentDialog(string title, object viewModel, ButtonPreset buttons, HorizontalAlignment buttonAlignment, bool resizable);

        /// <summary>Creates a progress dialog.</summary>
        IProgressDialogViewModel<IProgressContentViewModel> CreateProgressDialog(string title, string text);
    }
}

namespace Maps.Plugins.Interfaces.Services.DialogService
{
    /// <summary>Shows dialogs.</summary>
    public interface IDialogService
    {
        /// <summary>Shows a view model's view in a dialog without buttons.</summary>
        void ShowCustomContentDialog(string title, object viewModel, bool resizable);

        /// <summary>Shows a view model's view in a dialog and returns the button pressed.</summary>
        Result ShowCustomContentDialog(string title, object viewModel, ButtonPreset buttons, HorizontalAlignment buttonAlignment, bool resizable);

        /// <summary>Shows a dialog the factory created.</summary>
        void ShowCustomDialog(ICustomContentDialogViewModel dialog);

        /// <summary>Shows a message and returns the button pressed.</summary>
        Result ShowMessage(string title, string text, ButtonPreset buttons, DialogIcon icon);
    }
}

namespace Fei.Applications.Perseus.Interfaces
{
    /// <summary>Settings of the viewer.</summary>
    public interface IViewerSettings : INotifyPropertyChanged
    {
        /// <summary>Gets or sets the inputs profile.</summary>
        int InputsProfile { get; set; }
    }

    /// <summary>Settings of stitching.</summary>
    public interface IStitchingSettings
    {
        /// <summary>Gets the index of the stitching preset.</summary>
        int StitchingPreset { get; }

        /// <summary>Gets the stitching profiles by index.</summary>
        IDictionary<int, string> StitchingProfiles { get; }
    }

    /// <summary>Gives the settings.</summary>
    public interface IConfigurationService
    {
        /// <summary>Gets the settings of the given type.</summary>
        T GetSettings<T>();
    }

    /// <summary>Gives the configuration folders.</summary>
    public interface IConfigurationProvider
    {
        /// <summary>Gets the application data folder of this version.</summary>
        string PerseusVersionAppDataDir { get; }
    }
}

namespace Fei.Applications.Perseus.Interfaces.Registration
{
    /// <summary>Queues registration jobs.</summary>
    public interface IRegistrationService
    {
        /// <summary>Queues the registration of a tile layer's tiles.</summary>
        void QueueRegistrationTiles(TileLayer tileLayer, int profileIndex, int channelIndex);
    }
}

namespace Fei.Applications.Perseus.Views.Interfaces
{
    /// <summary>A viewer.</summary>
    public interface IViewer
    {
    }
}
