/*
 * Code-behind for the application's main window. It connects static ViewModelBase request events
 * to dialogs and windows, hooks services, plugin controls and workflows into the window, and keeps
 * the grid placement of the viewer, workflow panel and side panels consistent. The constructor can
 * install global exception handlers. Initialize must then run before the window loads, because it
 * creates the view model, registers views and resolves the dialog service that most handlers use;
 * Window_Loaded then sets the DataContext and finds the layer tree. Most layout changes go through
 * UpdateViewerDockPanel. Closing is coordinated by two flags, and a WM_COPYDATA hook lets another
 * process hand over a project folder to import.
 */
using Fei.Applications.Perseus.Configuration.InputsProfiles;
using Fei.Applications.Perseus.Interfaces;
using Fei.Applications.Perseus.Interfaces.Registration;
using Fei.Applications.Perseus.Base.Types.Conversions;
using Fei.Applications.Perseus.Project;
using Fei.Applications.Perseus.Views.Interfaces;
using Fei.Types;
using Maps.Common.Properties;
using Maps.Common.Services;
using Maps.Common.Various;
using Maps.Layouts;
using Maps.Plugins.Interfaces.Controls;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Services;
using Maps.Plugins.ViewModels;
using Maps.Plugins.Views;
using Maps.Plugins.Views.Utilities;
using Maps.UI.ViewModels;
using Maps.UI.ViewModels.Dialogs;
using Maps.UI.Views;
using Maps.UI.Views.Controls;
using Maps.UI.Views.Utilities;
using Maps.UI.Views.ViewerControlComponents;
using Maps.UI.Workflows;
using Microsoft.Win32;
using UnifiedUI.Controls;
using Maps.Plugins.Interfaces.Services.ViewLookupService;
using Maps.Plugins.Interfaces.Services.DialogService;
using Maps.Plugins.Interfaces.Services.DialogFactoryService.Dialogs.MessageDialog;
using Maps.Plugins.Interfaces.Services.DialogFactoryService.Dialogs;
using Maps.Plugins.Interfaces.Services.DialogFactoryService.Dialogs.ProgressDialog;
using Maps.Plugins.Interfaces.Services.DialogFactoryService.Dialogs.ProgressDialog.Contents;
using Maps.Plugins.Interfaces.Services.DialogFactoryService;
using Maps.WinProc;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Windows.Automation.Peers;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Documents;
using Path = System.IO.Path;
using Point = System.Windows.Point;
using Log = Maps.Properties.Log;
using ViewModelBase = Maps.UI.ViewModels.ViewModelBase;
using MessageDialog = Maps.Plugins.Interfaces.Services.DialogFactoryService.Dialogs.MessageDialog;

using MenuItem = System.Windows.Controls.MenuItem;
using UiColor = System.Windows.Media.Color;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace Maps
{
    /// <summary>
    ///     Interaction logic for MainWindowView.xaml
    /// </summary>
    public partial class MainWindowView : UUIWindow, IDisposable
    {
        /// <summary>
        /// Win32 message id for WM_COPYDATA. WindowProc acts only on this message, through which
        /// another process sends a string that Import treats as a project folder path.
        /// </summary>
        private const int WM_COPYDATA = 0x004A;
        /// <summary>
        /// Workflow panel width used by the Default and Wide panel sizes, as the workflow column's
        /// minimum width in UpdateViewerDockPanel, and as the mini viewer's minimum width.
        /// </summary>
        private const double defaultWorkflowPanelWidth = 420;
        /// <summary>
        /// Width applied by the Small panel size. Small sets only Width and leaves MinWidth as an
        /// earlier size set it.
        /// </summary>
        private const double smallWorkflowPanelWidth = 210;
        /// <summary>
        /// Created in Initialize. It is null before that and again after Dispose(true).
        /// </summary>
        private MainWindowViewModel viewModel;
        /// <summary>
        /// Window_Closing closes this window when the field is set. Initialize reads plugin
        /// microscope controls into a local of the same name and does not assign this field.
        /// </summary>
        private MicroscopeControlsWindow microscopeControls;
        private IDispatcherService dispatcherService;
        private IViewerInteractionService viewerInteractionService;
        private ILayersManagerService layerManagerService;
        private IConfigurationService configurationService;
        private IDialogService dialogService;
        /// <summary>
        /// Resolved from the service locator on every access rather than cached.
        /// </summary>
        private IProjectService projectService => MapsServices.GetService<IProjectService>();
        /// <summary>
        /// Loaded once in Initialize and maps profile numbers to hotkey sets. When it is null,
        /// UpdateCurrentInputProfile never binds hotkeys.
        /// </summary>
        private InputsSettings inputSettings;
        /// <summary>
        /// Set by AppClose so that Window_Closing skips the quit confirmation from
        /// MainMenuViewModel.Quit.
        /// </summary>
        private bool appRequestedClose;
        /// <summary>
        /// True only while Window_Closing runs. AppClose checks it so that a close requested during
        /// closing does not call Close again.
        /// </summary>
        private bool windowClosing;
        /// <summary>
        /// Found in the visual tree in Window_Loaded. It stays null if that lookup never ran or
        /// failed, and GetWholeExpanderHeight then returns 0.
        /// </summary>
        private MultiSelectTreeView treeViewLayers;        
        private double lastTreeViewRowPosition;
        /// <summary>
        /// Height cap for MainControlPanel while the window is maximized, where 0 means not yet
        /// recorded. leftPanelControl_SizeChanged records it the first time the layer tree resizes
        /// in a maximized window; after that, later resizes and ResizeMainControlPanel clamp the
        /// panel to it.
        /// </summary>
        private double maxHeight;
        /// <summary>
        /// Height kept free below the layer tree splitter. GetGridsplitterMaxPosition never lets
        /// the tree take more than the MainControlPanel height minus this value.
        /// </summary>
        private int minEditControlHeight = 486;
        /// <summary>
        /// Holder width recorded during a splitter drag while the viewer still has room. It is
        /// restored when a drag would push the viewer below its minimum width.
        /// </summary>
        private double panelHolderMaxWidth;

        #region Constructor

        public MainWindowView(bool dontCatchAll)
        {
            // When the caller passes false, unhandled exceptions are routed to the reporting code
            // below. This covers exceptions from any thread, from the dispatcher and from
            // unobserved tasks.
            if (!dontCatchAll)
            {
                // Catch unhandled exceptions
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                System.Windows.Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
                System.Threading.Tasks.TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
            }

            // Named XAML elements exist only after this call, so the size and source handlers are
            // attached afterwards.
            InitializeComponent();

            SizeChanged += MainWindowView_SizeChanged;
            // SourceUpdated bubbles up from bindings that notify on source update. This lets user
            // edits anywhere in the window be logged under the name MainWindow.
            SourceUpdated += MainWindowView_SourceUpdated;
        }

        private void MainWindowView_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            UiLog.HandleUserInput(e, "MainWindow");
        }

        private void TaskScheduler_UnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
        {
            // Marking the exception observed stops the runtime from treating it as unhandled when
            // the task is finalized. It is then reported like any other unhandled exception.
            e.SetObserved();
            HandleUnhandledException(e.Exception);
        }

        public override void Close(object sender, RoutedEventArgs e)
        {
            // The close button is disabled so it cannot be clicked again while closing.
            // Window_Closing enables it again if the close is cancelled.
            var closeButton = (Button) Template.FindName("PART_WindowClose", this);
            closeButton.IsEnabled = false;
            base.Close(sender, e);
        }

        private void MainWindowView_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // The control panel is clamped first, because the layer tree split computed next
            // depends on the panel's height.
            ResizeMainControlPanel();
            SetTreeViewGridSplitterPosition();
        }

        private void ResizeMainControlPanel()
        {
            // Only while maximized, and only after maxHeight has been recorded, is the panel
            // clamped. In other window states its height is left to layout.
            if (WindowState == WindowState.Maximized)
            {
                if (maxHeight > 0 && MainControlPanel.ActualHeight > maxHeight)
                {
                    MainControlPanel.Height = maxHeight;
                    MainControlPanel.MaxHeight = maxHeight;
                }
            }
        }

        #endregion Constructor

        #region Initialization

        /// <summary>
        /// Imports a project folder received through WM_COPYDATA. If a project is open, the user is
        /// first told it will be closed. The project name is then read from the folder and the
        /// import runs, passing whether the application is the offline viewer.
        /// </summary>
        internal void Import(string projectFolderPath)
        {
            var projectHistoryViewModel = ProjectHistoryViewModel.CreateProjectHistoryViewModel();
            if (projectHistoryViewModel.HasProjectOpened)
            {
                MessageBoxDialog.Show(this, "A maps project is opening. The current one will be closed.",
                    "Opening maps project", ButtonPreset.Ok, MessageDialog.DialogIcon.Information);
            }

            // The name is stored on the history view model before ImportProject runs, so the
            // import uses it.
            var selectedProjectName = projectService.ReadProjectName(projectFolderPath);
            projectHistoryViewModel.ProjectName = selectedProjectName;

            projectHistoryViewModel.ImportProjectFolder = projectFolderPath;
            projectHistoryViewModel.ImportProject(true, viewModel.PerseusApplication.PerseusApplicationInfo.IsOfflineViewer);
        }

        /// <summary>
        /// Wires the window into the application. The handlers for static ViewModelBase events are
        /// attached first. They read viewModel and dialogService only when an event fires, so both
        /// must be set before any view model raises a request. After that the view model is
        /// created, and then the viewer, views, services, plugin controls, workflows, states,
        /// hotkeys and settings tabs are set up in turn.
        /// </summary>
        public void Initialize(bool startOfflineViewer)
        {
            // Restart closes the window through AppClose, so no quit question is asked. It then
            // starts the same executable with the current arguments plus any extra ones from the
            // event. Example: the arguments app.exe and "a b", with the extra argument -x, give
            // exe app.exe and the argument line "a b" "-x" followed by a trailing space.
            ViewModelBase.RequestRestart += (o, args) =>
            {
                AppClose();
                string exe = "";
                string argLine = "";

                // The first command line argument is always the exe itself.

                foreach (string arg in Environment.GetCommandLineArgs())
                {
                    // The first element fills exe. Every later element is quoted and followed by a
                    // space.
                    if (exe == "")
                        exe = arg;
                    else
                    {
                        argLine += QuoteArgument(arg);
                        argLine += " ";
                    }
                }

                // Extra arguments are optional. A null event argument or a null list adds nothing.
                if (args?.CommandLineArgs != null)
                {
                    foreach (string arg in args.CommandLineArgs)
                    {
                        argLine += QuoteArgument(arg);
                        argLine += " ";
                    }
                }

                // The new process is started after this window's close has been requested.
                System.Diagnostics.Process.Start(exe, argLine);
            };

            // Add a handler
            ViewModelBase.RequestShowRegistrationDialog += (o, e) =>
            {
                ShowRegistrationDialog(e.CurrentTileLayer);
            };

            ViewModelBase.RequestShowUserHelp += (o, e) =>
            {
                ShowUserHelpDialog(e.RequestingViewModel);
            };

            ViewModelBase.RequestShowNewProject += (o, e) =>
            {
                ShowNewProjectDialog(e.RequestingViewModel);
            };

            ViewModelBase.RequestShowImportProject += (o, e) =>
            {
                ShowImportProjectDialog();
            };

            // This event and RequestShowImportProject lead to the same import dialog flow.
            ViewModelBase.RequestImportProject += (o, e) =>
            {
                ShowImportProjectDialog();
            };

            ViewModelBase.RequestShowProjectHistory += (o, e) =>
            {
                // The as cast yields null for any other view model type, and ShowProjectHistory
                // then throws ArgumentException.
                ShowProjectHistory(e.RequestingViewModel as ProjectHistoryViewModel);
            };

            ViewModelBase.RequestHolderSelection += (o, e) =>
            {
                ShowHolderSelection();
            };

            ViewModelBase.RequestFiducialList += (o, e) =>
            {
                ShowFiducialList();
            };

            ViewModelBase.RequestProjectProperties += (o, e) =>
            {
                ShowProjectProperties();
            };

            ViewModelBase.StitchingOptionsPrompted += ViewModelBase_StitchingOptionsPrompted;
            ViewModelBase.CreateAnnotationPrompted += ViewModelBase_CreateAnnotationPrompted;
            ViewModelBase.MipOptionsPrompted += ViewModelBase_MipOptionsPrompted;
            ViewModelBase.ZPlaneSelectDialogPrompted += ViewModelBase_ZPlaneSelectDialogPrompted;
            ViewModelBase.AlignmentQuestionPrompted += ViewModelBase_AlignmentQuestionPrompted;
            ViewModelBase.ImageSelectionOptionsPrompted += ViewModelBase_ImageSelectionOptionsPrompted;
            ViewModelBase.FiducialPrompt += ViewModelBase_FiducialPrompt;
            ViewModelBase.RequestScreenshot += ViewModelBase_ScreenshotRequested;
            ViewModelBase.RequestSaveSelection += ViewModelBase_RequestSaveSelection;
            ViewModelBase.RequestImageFromRegion += ViewModelBaseOnRequestImageFromRegion;

            ViewModelBase.ShowTemplates += (o, e) =>
            {
                // The templates view model is reset to the current template every time, before its
                // dialog opens.
                viewModel.LayerControlViewModel.TileSetTemplatesViewModel.InitializeCurrentTemplate();

                dialogService.ShowCustomContentDialog("Tile Set Templates",
                    viewModel.LayerControlViewModel.TileSetTemplatesViewModel, true);
            };

            ViewModelBase.CreateTemplate += (o, e) =>
            { 
                // The template carried by the event becomes the one the creation dialog edits.
                viewModel.CreateTileSetTemplateViewModel.Template=e.Data;
                dialogService.ShowCustomContentDialog("New Tile Set Template", 
                    viewModel.CreateTileSetTemplateViewModel, true);
            };

            ViewModelBase.DuplicateProjectPrompt += (o, e) =>
            {
                ShowDuplicateProjectDialog(e);
            };

            ViewModelBase.RequestShowBugReport += (o, e) => { ShowBugReport(e.RequestingViewModel); };

            ViewModelBase.RequestSelectLayerGroup += ViewModelBase_RequestSelectLayerGroup;

            // Created after the handlers above are attached. AppClose is passed in, so the view
            // model closes the window through the same path that a restart uses.
            viewModel = new MainWindowViewModel(AppClose, startOfflineViewer);

            // The viewer control is initialised before it is handed to the viewer services below.
            ViewerControl.Initialize();

            RegisterViews();

            // Every dialog handler in this class uses this field, which is set only here.
            dialogService = MapsServices.GetService<IDialogService>();

            // set the dispatcher
            var dispatcher = MapsServices.GetService<IDispatcherContainer>();
            // Gives the shared dispatcher container this window's UI dispatcher.
            dispatcher.Dispatcher = Dispatcher;

            // Services
            dispatcherService = MapsServices.GetService<IDispatcherService>();

            // The toolbox busy flags drive the mouse cursor; see
            // ActionToolBoxViewModel_PropertyChanged.
            viewModel.ActionToolBoxViewModel.PropertyChanged += ActionToolBoxViewModel_PropertyChanged;


            viewerInteractionService = MapsServices.GetService<IViewerInteractionService>();
            // Region image requests from the interaction service are answered by
            // CreateImageFromViewerRegionRequested.
            viewerInteractionService.CreateImageFromViewerRegionRequested += CreateImageFromViewerRegionRequested;

            layerManagerService = MapsServices.GetService<ILayersManagerService>();

            var viewer = FindName("ViewerControl") as IViewer;
            // The casts to ViewerService, and to ViewerSuspendService below, require those
            // concrete classes from the locator. Any other implementation throws
            // InvalidCastException here.
            var viewService = (ViewerService)MapsServices.GetService<IViewerService>();
            viewService.SetViewer(viewer);

            var viewerSuspendService = (ViewerSuspendService)MapsServices.GetService<IViewerSuspendService>();
            viewerSuspendService.SetViewer(viewer);

            // Initialize plugins GUI elements
            var pluginControlContainer = MapsServices.GetService<IUIPluginContainer>();

            // A Separator is added before a control whenever the toolbar already has items.
            // Example: an empty toolbar and three controls give control, separator, control,
            // separator, control.
            foreach (var control in pluginControlContainer.GetControls<IToolbarControl>())
            {
                if (PluginToolBar.Items != null && PluginToolBar.Items.Count > 0)
                {
                    PluginToolBar.Items.Add(new Separator());
                }

                PluginToolBar.Items.Add(control);
            }

            // Status bar controls are stacked in the order returned, with no separators.
            foreach (var control in pluginControlContainer.GetControls<IStatusBarControl>())
            {
                StatusBarStackPanel.Children.Add(control);
            }

            // Only the first microscope control is shown. Any extra ones are logged and ignored.
            var microscopeControls = pluginControlContainer.GetControls<IMicroscopeControl>();
            if (microscopeControls.Any())
            {
                // Any, Count and ElementAt each enumerate the returned sequence again.
                if (microscopeControls.Count() > 1)
                {
                    Log.Info("Multiple MicroscopeControls found; currently only one supported.");
                }

                MicroscopeControlsPanel.Content = microscopeControls.ElementAt(0);
            }

            // Same rule as for microscope controls: only the first plugin panel is used.
            var pluginPanelControl = pluginControlContainer.GetControls<IPluginPanelControl>();
            if (pluginPanelControl.Any())
            {
                if (pluginPanelControl.Count() > 1)
                {
                    Log.Info("Multiple PluginPanelControls found; currently only one supported.");
                }

                PluginPanel.Content = pluginPanelControl.ElementAt(0);
            }

            // Workflow start and end toggle the selection control and re-place the viewer. Size
            // requests from workflows are routed to the two Change methods.
            var workflowService = MapsServices.GetService<IWorkflowService>();
            workflowService.WorkflowStarted += WorkflowStarted;
            workflowService.WorkflowEnded += WorkflowEnded;
            workflowService.ChangePanelSizeRequested += ChangeWorkflowPanelSizeRequested;
            workflowService.ChangeSteppersSizeRequested += ChangeWorkflowStepperSizeRequested;

            // Initialize workflows
            var coreWorkflowCreator = new CoreWorkflowCreator(viewModel.PerseusApplication, viewModel);
            // Core workflows are added to the service before any plugin workflows.
            foreach (var wf in coreWorkflowCreator.GetWorkflows())
            {
                workflowService.AddWorkflow(wf);
            }

            LayoutsInitializer.Initialize(viewModel.PerseusApplication, viewModel, this);

            // Records whether any active plugin supplied a default state. Each plugin that has one
            // initialises states with it. Only when none does is the default initialisation run.
            bool profileInitialized = false;
            foreach (var plugin in viewModel.PerseusApplication.PluginContainer.Plugins.Values)
            {
                if (plugin.Active)
                {
                    foreach (var workflow in plugin.GetWorkflows())
                    {
                        workflowService.AddWorkflow(workflow);
                    }
                    if(plugin.DefaultState!=null)
                    {
                        StatesInitializer.Initialize(viewModel.PerseusApplication, viewModel, plugin.DefaultState);
                        profileInitialized = true;
                    }
                }
            }
            if(profileInitialized==false)
            {
                StatesInitializer.Initialize(viewModel.PerseusApplication, viewModel);
            }

            // True when at least one workflow was added, from the core creator or from any active
            // plugin.
            viewModel.WorkflowsAvailable = workflowService.GetWorkflows().Count() > 0;

            // Both calls post their work to the dispatcher, so these layout changes take effect
            // after Initialize returns.
            ChangeWorkflowPanelSize(RequestedWorkflowPanelSize.Default);
            ChangeWorkflowStepperSize(RequestedWorkflowStepperSize.Small);

            // Init the menu system
            PerseusMenuProcessor.SetMenuPluginContainer(MapsServices.GetService<IMenuPluginContainer>());

            // With more than one monitor, the position that Window_Closing stored in
            // LastWindowPosition is applied with manual placement. With a single monitor, the
            // startup location from XAML is kept.
            if (System.Windows.Forms.SystemInformation.MonitorCount > 1)
            {
                WindowStartupLocation = WindowStartupLocation.Manual;
                Left = viewModel.LastWindowPosition.X;
                Top = viewModel.LastWindowPosition.Y;
            }

            // Input settings are read before the current profile is applied. A missing
            // configuration service leaves hotkeys unbound and profile changes unobserved.
            inputSettings = InputsHelper.GetInputsSettings();
            configurationService = MapsServices.GetService<IConfigurationService>();
            if (configurationService != null)
            {
                configurationService.GetSettings<IViewerSettings>().PropertyChanged += ViewerSettings_PropertyChanged;
                UpdateCurrentInputProfile();
            }

            // Hook up events
            projectService.ProjectLoadEnd += ProjectManager_ProjectLoadEnd;

            //settings panel
            var uiPopulationService = MapsServices.GetService<IUIPopulationService>();

            // The application settings page is wrapped in a settings tab titled Application and
            // added through the UI population service, like a plugin tab.
            var applicationSettingsUI = new ApplicationSettingsView();
            var applicationSettingsViewModel = ApplicationSettingsViewModel.Create(viewModel.PerseusApplication);

            applicationSettingsUI.DataContext = applicationSettingsViewModel;
            var settingsControl = new SettingsTabControlPlugin(applicationSettingsUI,
                Guid.Empty, "Application", applicationSettingsViewModel);

            uiPopulationService.AddControl(settingsControl);

            // Internal licensee customization
            var licenseService = MapsServices.GetService<Maps.Plugins.Interfaces.Services.LicenseService.ILicenseService>();
            // Internal licences get an extra Internal settings tab, bound to the application data
            // directory for this version.
            if (licenseService.IsInternal)
            {
                var configurationProvider = MapsServices.GetService<IConfigurationProvider>();

                var internalSettingsUI = new InternalSettingsView();
                var internalSettingsViewModel = new InternalSettingsViewModel(configurationProvider.PerseusVersionAppDataDir);

                internalSettingsUI.DataContext = internalSettingsViewModel;
                settingsControl = new SettingsTabControlPlugin(internalSettingsUI,
                    Guid.Empty, "Internal", internalSettingsViewModel);

                uiPopulationService.AddControl(settingsControl);
            }

        }

        /// <summary>
        /// Quotes a command line argument so that the started process reads it back unchanged.
        /// </summary>
        private static string QuoteArgument(string arg)
        {
            // Each run of backslashes directly before a double quote is doubled, and the quote is
            // escaped. So a"b becomes a\"b, and a\"b becomes a\\\"b.
            string escaped = Regex.Replace(arg, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled so they do not escape the closing quote, so C:\dir\
            // becomes "C:\dir\\". Backslashes elsewhere are unchanged, and an empty argument
            // becomes "".
            return "\"" + Regex.Replace(escaped, @"(\\+)\z", "$1$1") + "\"";
        }

        #endregion Initialization

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit path disposes the view model. Called from the finalizer, it releases
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                viewModel.Dispose();
                // Cleared so the field reads null after disposal.
                viewModel = null;
            }
        }

        ~MainWindowView()
        {
            Dispose(false);
        }

        #endregion Dispose

        /// <summary>
        /// Resolved from the service locator on each access.
        /// </summary>
        private IViewLookupService viewLookupService => MapsServices.GetService<IViewLookupService>();

        /// <summary>
        /// Registers internal views to be loaded by name.
        /// NOTE: Does NOT include plugin views.
        /// </summary>
        private void RegisterViews()
        {
            // Each call maps a view model type to a factory that builds a new view each time it is
            // invoked. Plugin views are registered elsewhere.
            viewLookupService.RegisterView<SaveImageDialogContentViewModel>(() => new SaveImageDialogContent());

            viewLookupService.RegisterView<SelectImageSeriesViewModel>(() => new SelectImageSeriesControl());

            viewLookupService.RegisterView<PresentationModeViewModel>(() => new PresentationModeView());

            viewLookupService.RegisterView<ProjectHistoryViewModel>(() => new ProjectHistoryView());

            viewLookupService.RegisterView<ImportProjectViewModel>(() => new ImportProjectView());

            viewLookupService.RegisterView<ProjectPropertiesViewModel>(() => new ProjectPropertiesView());

            viewLookupService.RegisterView<ZPlaneSelectViewModel>(() => new ZPlaneSelectView());

            viewLookupService.RegisterView<SaveImageSelectionViewModel>(() => new SaveImageSelectionView());

            viewLookupService.RegisterView<CreateAnnotationViewModel>(() => new CreateAnnotationView());

            viewLookupService.RegisterView<StitchingOptionsViewModel>(() => new StitchingOptionsView());

            viewLookupService.RegisterView<AlignmentQuestionViewModel>(() => new AlignmentQuestionView());

            viewLookupService.RegisterView<DuplicateProjectViewModel>(() => new DuplicateProjectView());

            viewLookupService.RegisterView<TileSetTemplatesViewModel>(() => new TileSetTemplatesEditControl());

            viewLookupService.RegisterView<CreateTileSetTemplateViewModel>(() => new CreateTileSetTemplateControl());

            viewLookupService.RegisterView<SettingsViewModel>(() => new SettingsView());

            viewLookupService.RegisterView<WorkflowSelectionDialogViewModel>(() => new WorkflowSelectionDialog());

            viewLookupService.RegisterView<LayerGroupsViewModel>(() => new LayerGroupsView());

            viewLookupService.RegisterView<MipViewModel>(() => new MipOptionsView());

            viewLookupService.RegisterView<MultiChannelDialogViewModel>(() => new MultiChannelDialogView());

            viewLookupService.RegisterView<RegistrationDialogViewModel>(() => new RegistrationDialogView());
        }

        /// <summary>
        /// After a project finishes loading, the viewer placement is recomputed.
        /// </summary>
        private void ProjectManager_ProjectLoadEnd(object sender, ProjectLoadEndEventArgs e)
        {
            UpdateViewerDockPanel();
        }

        /// <summary>
        /// Asks how to duplicate a project and stores the choice on e before returning. Any result
        /// other than OK, including closing the dialog, gives Cancel.
        /// </summary>
        private void ShowDuplicateProjectDialog(DuplicateProjectEventArgs e)
        {
            var duplicateProjectViewModel = new DuplicateProjectViewModel(e.FromSameLocation);

            var result = dialogService.ShowCustomContentDialog("Duplicate Project", duplicateProjectViewModel,
                ButtonPreset.OkCancel, System.Windows.HorizontalAlignment.Right, true);
            if (result == MessageDialog.Result.Ok)
            {
                e.Solution = duplicateProjectViewModel.Solution;
            }
            else
            {
                e.Solution = DuplicateProjectSolution.Cancel;
            }
        }

        private void ChangeWorkflowPanelSizeRequested(object sender, ChangeWorkflowPanelSizeEventArgs e)
        {
            ChangeWorkflowPanelSize(e.Size);
        }

        private void ChangeWorkflowStepperSizeRequested(object sender, ChangeSteppersSizeEventArgs e)
        {
            ChangeWorkflowStepperSize(e.Size);
        }

        /// <summary>
        /// Posts the panel changes to the dispatcher. They therefore apply asynchronously even when
        /// called on the UI thread, and they read the column widths current at that time. A value
        /// not handled by the switch changes nothing.
        /// </summary>
        public void ChangeWorkflowPanelSize(RequestedWorkflowPanelSize size)
        {
            postInMainThread(() =>
            {
                switch (size)
                {
                    case RequestedWorkflowPanelSize.Default:
                    {
                        // Default hides the splitter and fixes the holder at 420 in an auto-sized
                        // column, stretched vertically.
                        WorkflowPanelSplitter.Visibility = Visibility.Collapsed;
                        WorkflowPanelHolder.Width = defaultWorkflowPanelWidth;
                        WorkflowPanelHolder.MinWidth = defaultWorkflowPanelWidth;
                        WorkflowPanelColumn.Width = new System.Windows.GridLength(1, GridUnitType.Auto);
                        WorkflowStepControl.VerticalAlignment = VerticalAlignment.Stretch;
                        break;
                    }

                    case RequestedWorkflowPanelSize.Large:
                    {
                        // Large sums the actual widths of grid columns 1 to 4. Example: 50, 420, 5
                        // and 900 give 1375. MinWidth and the splitter are left as they were.
                        WorkflowPanelHolder.Width = MainGrid.ColumnDefinitions[1].ActualWidth +
                                                    MainGrid.ColumnDefinitions[2].ActualWidth +
                                                    MainGrid.ColumnDefinitions[3].ActualWidth +
                                                    MainGrid.ColumnDefinitions[4].ActualWidth;
                        WorkflowPanelHolder.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                        break;
                    }

                    case RequestedWorkflowPanelSize.Small:
                    {
                        // Small changes only Width. The splitter, MinWidth and alignment stay as
                        // an earlier size left them.
                        WorkflowPanelHolder.Width = smallWorkflowPanelWidth;
                        break;
                    }

                    case RequestedWorkflowPanelSize.Wide:
                    {
                        // Wide is like Default, except that the splitter is visible and the holder
                        // stretches, so the user can drag it wider; see
                        // WorkflowPanelSplitter_DragDelta.
                        WorkflowStepControl.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                        WorkflowStepControl.VerticalAlignment = VerticalAlignment.Stretch;
                        WorkflowPanelSplitter.Visibility = Visibility.Visible;
                        WorkflowPanelColumn.Width = new System.Windows.GridLength(1, GridUnitType.Auto);
                        WorkflowPanelHolder.Width = defaultWorkflowPanelWidth;
                        WorkflowPanelHolder.MinWidth = defaultWorkflowPanelWidth;
                        WorkflowPanelHolder.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                        break;
                    }
                } 

                
            });
        }

        /// <summary>
        /// Also posted to the dispatcher. It moves the workflow stepper between a hidden row and a
        /// visible row below the viewer.
        /// </summary>
        public void ChangeWorkflowStepperSize(RequestedWorkflowStepperSize size)
        {
            postInMainThread(() =>
            {
                switch (size)
                {
                    case RequestedWorkflowStepperSize.Small:
                    {
                        // Small collapses the controller row to 0 pixels and lets the viewer span
                        // both rows. The stepper stays in columns 2 to 4.
                        WorkflowControllerRow.Height = new GridLength(0, GridUnitType.Pixel);
                        Grid.SetRowSpan(ViewerDockPanel, 2);
                        Grid.SetColumn(workflowControllerExpanded, 2);
                        Grid.SetColumnSpan(workflowControllerExpanded, 3);
                        break;
                    }

                    case RequestedWorkflowStepperSize.CenterView:
                    {
                        // CenterView sizes the row to its content and limits the viewer to the
                        // first row. The stepper starts at column 2 with span 3 when the left
                        // panel is shown, or at column 0 with span 5 when it is hidden.
                        WorkflowControllerRow.Height = GridLength.Auto;
                        Grid.SetRowSpan(ViewerDockPanel, 1);
                        Grid.SetColumn(workflowControllerExpanded, ShowLeftPanelButton.IsChecked.Value ? 2 : 0);
                        Grid.SetColumnSpan(workflowControllerExpanded, ShowLeftPanelButton.IsChecked.Value ? 3 : 5);
                        break;
                    }

                    case RequestedWorkflowStepperSize.CenterViewOnly:
                    {
                        // CenterViewOnly shows the row but still lets the viewer span both rows,
                        // and puts the stepper alone in column 4. UpdateViewerDockPanel checks
                        // this span of 1 and leaves the stepper where it is.
                        WorkflowControllerRow.Height = GridLength.Auto;
                        Grid.SetRowSpan(ViewerDockPanel, 2);
                        Grid.SetColumn(workflowControllerExpanded, 4);
                        Grid.SetColumnSpan(workflowControllerExpanded, 1);
                        break;
                    }
                }
            });
        }


        private void WorkflowEnded(object sender, EventArgs eventArgs)
        {
            // The selection control is enabled only when a workflow ends and stays disabled while
            // one runs.
            WorkflowSelectionControl.IsEnabled = true;
            UpdateViewerDockPanel();
        }

        private void WorkflowStarted(object sender, EventArgs eventArgs)
        {
            WorkflowSelectionControl.IsEnabled = false;
            UpdateViewerDockPanel();
        }

        private void ViewerSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the InputsProfile property rebinds hotkeys.
            if (e.PropertyName == "InputsProfile")
            {
                UpdateCurrentInputProfile();
            }
        }

        /// <summary>
        /// Applies the hotkeys of the profile number chosen in viewer settings. An unknown profile
        /// number or missing input settings leaves the current bindings in place.
        /// </summary>
        private void UpdateCurrentInputProfile()
        {
            int profile = configurationService.GetSettings<IViewerSettings>().InputsProfile;
            if (inputSettings != null && inputSettings.StandardInputs.ContainsKey(profile))
            {
                SetupHotkeys(inputSettings.StandardInputs[profile]);
            }
        }


        private void ActionToolBoxViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Either flag gives the AppStarting cursor. The cursor returns to Arrow only when
            // neither flag is set. The override is applied through the dispatcher service rather
            // than set directly.
            if (e.PropertyName == "IsPyramidManagerBusy" || e.PropertyName == "IsStageMoving")
            {
                var targetCursor = viewModel.ActionToolBoxViewModel.IsPyramidManagerBusy
                    ? Cursors.AppStarting
                    : viewModel.ActionToolBoxViewModel.IsStageMoving
                        ? Cursors.AppStarting
                        : Cursors.Arrow;

                dispatcherService.BeginInvoke(() => { Mouse.OverrideCursor = targetCursor; });
            }
        }

        /// <summary>
        /// Runs once the window has loaded. It sets the DataContext, queues OnMainWindowLoaded,
        /// processes the menu and hooks the layer tree expander. Any exception is shown, logged and
        /// closes the window, but UpdateViewerDockPanel still runs afterwards.
        /// </summary>
        public override void Window_Loaded(object sender, RoutedEventArgs rea)
        {
            base.Window_Loaded(sender, rea);

            try
            {
                // Define Inside DataContext because method not nesseccary
                DataContext = viewModel;

                // A layout pass first, so that the visual tree searched below is built.
                UpdateLayout();
                // Queued at Normal priority, so MainWindowLoaded runs after this handler has
                // returned, not inside it.
                Dispatcher.BeginInvoke(new VoidDelegate(OnMainWindowLoaded), DispatcherPriority.Normal);

                object menuobject = FindName("menuBar");
                if (menuobject is Menu)
                {
                    PerseusMenuProcessor.ProcessMenu(menuobject as Menu);
                }

                //traverse the visual tree to find the layer tree holder expander
                treeViewLayers = this.FindChild<MultiSelectTreeView>("treeViewLayers");
                // The expander that holds the layer tree drives the tree row: collapsing hides the
                // splitter, and expanding restores it.
                var expanderHolder = treeViewLayers.GetVisualAncestor<Expander>();
                expanderHolder.Collapsed += TreeViewLayersExpander_Collapsed;
                expanderHolder.Expanded += TreeViewLayersExpander_Expanded;

                var treeviewContent =  treeViewLayers .FindChild<ItemsPresenter>(string.Empty);
                // Size changes of the tree's items presenter rerun UpdateViewerDockPanel, which
                // also re-clamps the tree split.
                treeviewContent.SizeChanged += LayerTreeExpanderContent_SizeChanged;
                
            }
            catch(Exception ex)
            {
                MessageBoxDialog.Show(this, ex.Message, "Startup Exception", ButtonPreset.Ok,
                    MessageDialog.DialogIcon.Error);
                Log.Error("Exception in main window startup.", ex);
                Close();
            }

            // This also runs after a startup failure. With no layer tree found, the expander
            // height reads 0, and the tree split code skips its tree update.
            UpdateViewerDockPanel();
        }
        
        private void ViewModelBase_FiducialPrompt(object sender, FiducialPromptEventArgs e)
        {
            // Invoke blocks the calling thread until the prompt has closed, so the caller gets the
            // outcome when the event returns.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new EventHandler<FiducialPromptEventArgs>(ViewModelBase_FiducialPrompt), sender, e);
                return;
            }

            var fp = new FiducialPrompt(e.RetryPrompt, e.InfoText)
            {
                DataContext = e.FiducialViewModel,
                Owner = this
            };

            fp.ShowDialog();
        }

        private void OnMainWindowLoaded()
        {
            viewModel.MainWindowLoaded();
        }

        #region Key bindings

        /// <summary>
        /// Replaces all window input bindings with those of the given profile. Clearing removes
        /// every binding on the window, including any not created here. Each gesture from the
        /// profile is then bound to one command.
        /// </summary>
        private void SetupHotkeys(InputsProfil currentInputProfil)
        {
            // Remove old hotkeys
            InputBindings.Clear();

            // Setup new hotkeys based of profile
            InputsHelper.BindCommandGesture(InputBindings, viewModel.ActionToolBoxViewModel.LaunchLogViewerCommand,
                currentInputProfil.OpenLogs);
            InputsHelper.BindCommandGesture(InputBindings, viewModel.ActionToolBoxViewModel.CenterViewCommand,
                currentInputProfil.CenterLayerView);
            InputsHelper.BindCommandGesture(InputBindings, viewModel.ActionToolBoxViewModel.ToggleGridLinesCommand,
                currentInputProfil.ToggleGridLines);
            InputsHelper.BindCommandGesture(InputBindings, viewModel.MainMenuViewModel.OpenProjectFolderCommand,
                currentInputProfil.OpenProjectFolder);
            InputsHelper.BindCommandGesture(InputBindings, viewModel.ShowHelpCommand,
                currentInputProfil.OpenUserGuide);
            InputsHelper.BindCommandGesture(InputBindings, viewModel.MainMenuViewModel.SaveScreenshotCommand,
                currentInputProfil.SaveScreenshot);
            InputsHelper.BindCommandGesture(InputBindings,
                viewModel.ActionToolBoxViewModel.ToggleHideAllAnnotationsCommand,
                currentInputProfil.HideAllAnnotations);
            InputsHelper.BindCommandGesture(InputBindings, viewModel.ActionToolBoxViewModel.ResetViewCommand,
                currentInputProfil.ViewAll);
            InputsHelper.BindCommandGesture(InputBindings,
                viewModel.LayerControlViewModel.DeselectItemsCommand, currentInputProfil.SelectNone);
        }

        #endregion Key bindings

        private void ViewModelBase_AlignmentQuestionPrompted(object sender,
            ViewModelBase.ShowAlignmentQuestionEventArgs e)
        {
            // The answer is copied from the view model whatever button closed the dialog.
            dialogService.ShowCustomContentDialog("Question", e.ViewModel, true);
            e.QuestionResult = e.ViewModel.Result;
        }

        /// <summary>
        /// Prompt handlers follow one pattern: a modal dialog, then OK maps to Continue and any
        /// other result maps to Cancel, stored on the args before the handler returns.
        /// </summary>
        private void ViewModelBase_StitchingOptionsPrompted(object sender,
            ViewModelBase.ShowStitchingOptionsEventArgs e)
        {
            var result = dialogService.ShowCustomContentDialog("Stitching Job Options",
                e.ViewModel, ButtonPreset.OkCancel, System.Windows.HorizontalAlignment.Right, true);
            if (result == MessageDialog.Result.Ok)
            {
                e.PromptResult = PromptResult.Continue;
            }
            else
            {
                e.PromptResult = PromptResult.Cancel;
            }
        }

        private void ViewModelBase_CreateAnnotationPrompted(object sender,
            ViewModelBase.CreateAnnotationEventArgs e)
        {
            // The title comes from the view model, and the buttons are centred rather than
            // right-aligned.
            var result = dialogService.ShowCustomContentDialog(e.ViewModel.DialogTitle,
                e.ViewModel, ButtonPreset.OkCancel, System.Windows.HorizontalAlignment.Center, true);
            if (result == MessageDialog.Result.Ok)
            {
                e.PromptResult = PromptResult.Continue;
            }
            else
            {
                e.PromptResult = PromptResult.Cancel;
            }
        }

        private void ViewModelBase_MipOptionsPrompted(object sender,
            ViewModelBase.MipOptionssEventArgs e)
        {
            var mipViewModel = e.ViewModel;
              var result = dialogService.ShowCustomContentDialog("MIP Creating Options",
                mipViewModel, ButtonPreset.OkCancel, System.Windows.HorizontalAlignment.Center, true);
            if (result == MessageDialog.Result.Ok)
            {
                e.PromptResult = PromptResult.Continue;
            }
            else
            {
                e.PromptResult = PromptResult.Cancel;
            }
        }

        private void ViewModelBase_ZPlaneSelectDialogPrompted(object sender,
            ViewModelBase.ZPlaneSelectEventArgs e)
        {
            // Same OK-or-Cancel mapping, with centred buttons.
            var result = dialogService.ShowCustomContentDialog("Select Z Plane",
                e.ViewModel, ButtonPreset.OkCancel, System.Windows.HorizontalAlignment.Center, true);
            if (result == MessageDialog.Result.Ok)
            {
                e.PromptResult = PromptResult.Continue;
            }
            else
            {
                e.PromptResult = PromptResult.Cancel;
            }
        }

        private void ViewModelBase_ImageSelectionOptionsPrompted(object sender,
            ViewModelBase.ImageSelectionOptionsEventArgs e)
        {
            // Same OK-or-Cancel mapping, with right-aligned buttons.
            var result = dialogService.ShowCustomContentDialog("Save Selection Options",
                e.ViewModel, ButtonPreset.OkCancel, System.Windows.HorizontalAlignment.Right, true);
            if (result == MessageDialog.Result.Ok)
            {
                e.PromptResult = PromptResult.Continue;
            }
            else
            {
                e.PromptResult = PromptResult.Cancel;
            }
        }

        /// <summary>
        /// Sets the mini viewer's minimum width to 420 and forces an immediate layout pass, so the
        /// new size takes effect now.
        /// </summary>
        public void UpdateTileAlignmentViewerSize()
        {
            MiniViewer.MinWidth = defaultWorkflowPanelWidth;
            UpdateLayout();
        }

        /// <summary>
        /// Marshals synchronously to the UI thread. The right panel is opened by checking its
        /// toggle, and a toggle that is already checked is left alone.
        /// </summary>
        public void OpenAlignmentWindow()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(OpenAlignmentWindow, DispatcherPriority.Normal);
                return;
            }

            if (ShowRightPanelButton.IsChecked != true)
            {
                ShowRightPanelButton.IsChecked = true;
            }
        }

        /// <summary>
        /// Resets the alignment column to auto width, then lays out immediately. Calls from other
        /// threads wait until this is done.
        /// </summary>
        public void CloseAlignmentPanel()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(CloseAlignmentPanel, DispatcherPriority.Normal);
                return;
            }

            CollapsableImageAlignmentColumn.Width = GridLength.Auto;
            UpdateLayout();
        }

        /// <summary>
        /// Fills e.Bitmap with a screenshot of the viewer. A zero-size viewer gets a warning and no
        /// bitmap. A sized but hidden viewer gets neither, so e.Bitmap keeps whatever the raiser
        /// set.
        /// </summary>
        private void ViewModelBase_ScreenshotRequested(object sender, ScreenshotRequestEventArgs e)
        {
            if ((ViewerControl.ActualWidth <= 0) || (ViewerControl.ActualHeight <= 0))
            {
                MessageBoxDialog.Show(this, "The canvas is not viewable so no screenshot will be taken.", "No Screenshot",
                ButtonPreset.Ok, MessageDialog.DialogIcon.Warning);
                return;
            }

            if (ViewerControl.IsVisible)
            {
                // This is a workaround as the cef controls are hosted on a child window on top of the main window
                e.Bitmap = ViewerControl.TakeScreenshot();
            }
        }

        /// <summary>
        /// Saves the selected stage area to args.Filename. PNG requests render the area as one
        /// bitmap. Other formats stream 512 by 512 pixel tiles to a background saver with a
        /// progress dialog. The viewer calls receive the negation of AddScaleBar.
        /// </summary>
        private void ViewModelBase_RequestSaveSelection(object sender,
            SaveSelectionRequestEventArgs args)
        {
            // This is a workaround as the cef controls are hosted on a child window on top of the main window
            if (ViewerControl.IsVisible)
            {
                if (args.FileFormat == ImageFormat.Png)
                {
                    // The bitmap is disposed when the using block ends, after saving.
                    using (Bitmap bmp = ViewerControl.GetSelection(args.Area, args.TargetSize, !args.AddScaleBar))
                    {
                        var s = args.Filename;
                        s = s.Trim();
                        // A name that is blank after trimming saves nothing and shows no message.
                        if (s.Length > 0)
                        {
                            // The encoder follows the file extension, not the requested format. So
                            // out.jpg is written as JPEG even on this PNG path, and an unknown
                            // extension falls back to Bitmap.Save without a format.
                            switch (Path.GetExtension(s).ToLower())
                            {
                                case ".png":
                                    bmp.Save(s, System.Drawing.Imaging.ImageFormat.Png);
                                    break;
                                case ".tif":
                                case ".tiff":
                                    bmp.Save(s, System.Drawing.Imaging.ImageFormat.Tiff);
                                    break;
                                case ".bmp":
                                    bmp.Save(s, System.Drawing.Imaging.ImageFormat.Bmp);
                                    break;
                                case ".jpg":
                                case ".jpeg":
                                    bmp.Save(s, System.Drawing.Imaging.ImageFormat.Jpeg);
                                    break;
                                default:
                                    bmp.Save(s);
                                    break;
                            }

                            // The confirmation has no buttons and closes itself after 3 seconds.
                            MessageBoxDialog.Show(this, $"Saved as {s}", "Saving selection", ButtonPreset.None,
                                MessageDialog.DialogIcon.Warning, null, TimeSpan.FromSeconds(3));
                        }
                    }
                }
                else
                {
                    BackgroundProcess saver;
                    // The enumerator and both savers use this fixed 512 by 512 pixel tile size.
                    System.Drawing.Size tileSize = new System.Drawing.Size(512, 512);
                    AreaSelectionEnumerator enumerator = ViewerControl.EnumerateSelection(args.Area, args.Filename,
                              args.TargetSize, tileSize, !args.AddScaleBar);

                    // Hd5 goes to the HD view saver. Every other non-PNG format goes to the TIFF
                    // saver.
                    if (args.FileFormat == ImageFormat.Hd5)
                    {
                        saver = new AreaSelectionHDViewSaver(enumerator, tileSize, args.TargetSize, args.Filename);
                    }
                    else
                    {
                        //  Workaround for inconsistent pixel dimensions in Cross Platform rendering when window is maximized (Fei.Applications.Perseus.Views.OffScreenRenderer takes parameters by screen pixels (not from WPF independent unit))
                        //  the workaround is to manually calculate the stageDpi (for Tiff stage calibration) from regular Viewer Transform and replace it with a Transform created with a fixed dpi of 96
                        ViewportTransform tiffTransform = ViewportTransform.CreateFromStageArea(args.Area.Location, args.Area.Size, args.Area.ViewerRotation, ViewerControl.ViewportTransform.StageR, args.TargetSize);

                        // The stage DPI for TIFF calibration is computed from the fixed transform
                        // above, not from the on-screen viewer transform.
                        PointF realStageDpi = ViewerControl.ConvertViewToStageDpi(args.TargetSize, tiffTransform);

                        saver = new AreaSelectionTiffSaver(enumerator, tileSize, args.TargetSize, realStageDpi, args.Filename); 
                    }

                    IProgressDialogViewModel<IProgressContentViewModel> saveDialog =
                        MapsServices.GetService<IDialogFactoryService>()
                        .CreateProgressDialog("Save", $"Saving to {Path.GetFileName(args.Filename)}");

                    // Cancelling the progress dialog cancels the saver through the dialog's token.
                    saveDialog.CancellationToken.Register(() => { saver.Cancel(); });

                    // All handlers are attached before Run, so Started, ProgressChanged and
                    // Finished cannot be missed.
                    saver.Started += (e, o) =>
                    {
                        saveDialog.ShowDialog();
                    };

                    saver.ProgressChanged += (s, e) =>
                    {
                        // The saver's percentage is passed straight to the dialog content.
                        saveDialog.Content.Progress = e.ProgressPercentage;
                    };

                    saver.Finished += (e, o) =>
                    {
                        // On finish the progress dialog closes, and a dialog showing the saved
                        // file's path opens.
                        saveDialog.Close();
                        SaveImageDialogViewModel saveDialogViewModel = new SaveImageDialogViewModel();
                        saveDialogViewModel.Content.ImagePath = args.Filename;
                        saveDialogViewModel.ShowDialog();
                    };

                    saver.Run();
                }
            }
        }

        /// <summary>
        /// Renders a stage region to a bitmap for the interaction service and returns it through
        /// ImageCreationComplete. Position and size are converted to meters first. Rendering runs
        /// on the UI thread, through a blocking Invoke when called from elsewhere, so image is set
        /// before the callback. The callback runs on the calling thread and is skipped if none is
        /// set.
        /// </summary>
        private void CreateImageFromViewerRegionRequested(object sender,
            ViewerImageCreationEventArgs creationArgs)
        {
            var stagePosInMeters =
                new PointD(creationArgs.StagePosition.X.Value.Meters, creationArgs.StagePosition.Y.Value.Meters);
            Bitmap image = null;

            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() =>
                {
                    image = ViewerControl.GetSelection(stagePosInMeters,
                        new SizeLength(creationArgs.RegionSize.Width.Meters, creationArgs.RegionSize.Height.Meters,
                            LinearUnit.Meters), creationArgs.ViewerRotation.ToFeiType(), creationArgs.TargetImageSize,
                        true);
                });
            }
            else
            {
                image = ViewerControl.GetSelection(stagePosInMeters,
                    new SizeLength(creationArgs.RegionSize.Width.Meters, creationArgs.RegionSize.Height.Meters,
                        LinearUnit.Meters), creationArgs.ViewerRotation.ToFeiType(), creationArgs.TargetImageSize, true);
            }

            viewerInteractionService.ImageCreationComplete?.Invoke(this, image);
        }

        /// <summary>
        /// Turns a region request into an area selection. The location, base-unit size and rotation
        /// go into ViewerDragData, which is passed with the target size to AreaSelectionComplete.
        /// Failures are logged and shown through ShowUnhandledException, which also shuts the
        /// application down when the window is not loaded and visible.
        /// </summary>
        private void ViewModelBaseOnRequestImageFromRegion(object sender,
            RequestImageFromRegionEventArgs args)
        {
            // creates a image out of a region

            try
            {
                var viewerDragData = new ViewerDragData(args.Area.Location.X, args.Area.Location.Y,
                    args.Area.Size.Width.ToBase(), args.Area.Size.Height.ToBase(), args.Area.ViewerRotation.ToBase());
                var selection = new AreaSelectionDetails(viewerDragData, args.TargetSize);

                viewerInteractionService.AreaSelectionComplete(this, selection);
            }
            catch (Exception exc)
            {
                Log.Error("Error creating image from selected region. " + exc, exc);
                ShowUnhandledException("Error creating image from selected region: " + exc.Message);
            }
        }

        #region Unhandled exception management

        /// <summary>
        /// An exception object that does not derive from Exception is logged in string form and
        /// then shown. A logging failure is swallowed so that the message still appears.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = e.ExceptionObject as Exception;

            if (ex != null)
            {
                HandleUnhandledException(ex);
                return;
            }
            try
            {
                Log.Info("CurrentDomain_UnhandledException caught, non-CLR Exception: " + e.ExceptionObject);
            }
            catch
            {
            }

            ShowUnhandledException("Unhandled exception: " + e.ExceptionObject);
        }

        // Runs on UI Thread
        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking it handled keeps the application running after the message, instead of
            // letting the dispatcher terminate it.
            HandleUnhandledException(e.Exception);
            e.Handled = true;
        }

        /// <summary>
        /// Central reporting path. It tracks the exception, switches synchronously to the UI
        /// thread, logs, and shows the message. Logging sits in an empty catch, so a failing log
        /// cannot stop the message box.
        /// </summary>
        private void HandleUnhandledException(Exception ex)
        {
            Track.Exception(ex);

            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action(() => { HandleUnhandledException(ex); }), DispatcherPriority.Normal);
                return;
            }

            try
            {
                Log.Error("Unhandled Exception.", ex);
            }
            catch
            {
            }

            ShowUnhandledException(ex.Message);
        }

        /// <summary>
        /// Without a loaded, visible window there is no owner, and the application shuts down with
        /// exit code 1 once the message is dismissed. With the window visible, the application
        /// keeps running.
        /// </summary>
        private void ShowUnhandledException(string message)
        {
            Window owner = null;
            if (IsLoaded && IsVisible)
            {
                owner = this;
            }

            MessageBoxDialog.Show(owner, message, "Unhandled Exception", ButtonPreset.Ok,
                MessageDialog.DialogIcon.Error);

            if (owner == null)
                System.Windows.Application.Current.Shutdown(1);
        }

        #endregion Unhandled exception management

        #region Close window events

        /// <summary>
        /// Closes the window at the application's request. The flag makes Window_Closing skip the
        /// quit question. During a close already in progress, nothing happens.
        /// </summary>
        private void AppClose()
        {
            if (!windowClosing)
            {
                appRequestedClose = true;
                Close();
            }
        }

        /// <summary>
        /// Closing protocol. It stores the window position, then asks MainMenuViewModel.Quit unless
        /// the application requested the close. Only when the close is not cancelled does it
        /// release the menu, the microscope window, the view model and the viewer. A cancelled
        /// close enables the close button again after Close disabled it.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            windowClosing = true;

            if (viewModel != null)
            {
                // Stored even when the close is then cancelled.
                viewModel.LastWindowPosition = new Point(Left, Top);

                if (!appRequestedClose && !viewModel.MainMenuViewModel.Quit())
                {
                    e.Cancel = true;
                }
            }

            if (!e.Cancel)
            {
                object menuobject = FindName("menuBar");
                if (menuobject is Menu menu)
                {
                    PerseusMenuProcessor.UnprocessMenu(menu);
                }

                if (microscopeControls != null)
                {
                    microscopeControls.Close();
                    microscopeControls = null;
                }

                viewModel?.Dispose();
                ViewerControl?.Dispose();
            }
            else
            {
                var closeButton = (Button) Template.FindName("PART_WindowClose", this);
                closeButton.IsEnabled = true;
            }

            // Reset at the end, so AppClose works again after a cancelled close.
            windowClosing = false;
        }

        #endregion Close window events

        #region Help Menu

        /// <summary>
        /// Modal About dialog. Its binding updates are logged under its title, and the logging
        /// handler is removed when it closes.
        /// </summary>
        private void aboutMenu_Click(object sender, RoutedEventArgs e)
        {
            AboutDialog about = new AboutDialog
            {
                DataContext = viewModel.AboutViewModel,
                Owner = this,
            };

            about.SourceUpdated += Dialog_SourceUpdated;
            about.Closed += Dialog_Closed1;
            about.ShowDialog();
        }


        #endregion Help Menu        
       

        /// <summary>
        /// Asks for registration parameters for a tile layer and queues a registration job on
        /// confirmation. The defaults are the layer's reference channel and the stitching preset
        /// from settings. On OK the chosen channel and profile become list positions, so picking
        /// the second channel gives 1. Any other result returns without queuing.
        /// </summary>
        public void ShowRegistrationDialog(TileLayer currentTileLayer)
            {

            var stitchingSettings = MapsServices.GetService<IConfigurationService>().GetSettings<IStitchingSettings>();

            int defaultChanIndex = currentTileLayer.ReferenceChannelIndex;
            int defaultProfileIndex = stitchingSettings.StitchingPreset;
            var registrationViewModel = new RegistrationDialogViewModel(String.Format("Re-running registration on {0} tile layer will replace the current registration.{1}Do you want to queue registration job?",
                currentTileLayer.DisplayName, Environment.NewLine),
                currentTileLayer.ChannelDefinitions.ToList(), defaultChanIndex, stitchingSettings.StitchingProfiles.Values.ToList(), defaultProfileIndex);

            var result = MapsServices.GetService<IDialogFactoryService>().CreateCustomContentDialog(
                "Registration Tiles - Define Parameters",
                registrationViewModel,
                ButtonPreset.None,
                System.Windows.HorizontalAlignment.Right,
                true
                );
            // The preset buttons are replaced: Queue job is bound to the OK command, and Cancel to
            // the cancel command.
            result.AddCustomButton("Queue job", result.OkCommand, true, false, true, "Add registration job");
            result.AddCustomButton("Cancel", result.CancelCommand, false, true, true, "Cancel registration");

            dialogService.ShowCustomDialog(result);
            if (result.Result == MessageDialog.Result.Ok)
            {
                // IndexOf gives -1 when the selected item is not in the list.
                defaultChanIndex = currentTileLayer.ChannelDefinitions.IndexOf(registrationViewModel.SelectedChannel);
                defaultProfileIndex = registrationViewModel.Profiles.IndexOf(registrationViewModel.SelectedProfile);
            }
            else
            {
                return;
            }

            var registrationService = MapsServices.GetService<IRegistrationService>();
            // The profile index is passed before the channel index.
            registrationService.QueueRegistrationTiles(currentTileLayer, defaultProfileIndex, defaultChanIndex);
        }
        
        /// <summary>
        /// Shows the history modally and calls CleanUp once it closes. A null argument throws
        /// ArgumentException. The request handler passes null when the requester is not a
        /// ProjectHistoryViewModel.
        /// </summary>
        public void ShowProjectHistory(ProjectHistoryViewModel requestingViewModel)
        {
            if (requestingViewModel == null)
            {
                throw new ArgumentException("Project history not provided.", nameof (requestingViewModel));
            }

            dialogService.ShowCustomContentDialog("Project History", requestingViewModel, false);
            requestingViewModel.CleanUp();
        }

        /// <summary>
        /// Removes the logging handler when a dialog window closes.
        /// </summary>
        private void Dialog_Closed1(object sender, EventArgs e)
        {
            if (sender is Window window)
            {
                window.SourceUpdated -= Dialog_SourceUpdated;
            }
        }

        /// <summary>
        /// Logs binding updates from a dialog under the dialog window's title.
        /// </summary>
        private void Dialog_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            if (sender is Window window)
            {
                UiLog.HandleUserInput(e, window.Title);
            }
        }

        /// <summary>
        /// Modal new-project window, with its binding updates logged until it closes.
        /// </summary>
        public void ShowNewProjectDialog(object dataContext)
        {
            NewProjectWindow newProject = new NewProjectWindow
            {
                DataContext = dataContext,
                Owner = this
            };

            newProject.SourceUpdated += Dialog_SourceUpdated;
            newProject.Closed += Dialog_Closed1;


            newProject.ShowDialog();
        }

        /// <summary>
        /// Unlike the other dialogs, this one is shown modeless with Show. The method returns at
        /// once, and the help window stays open beside the main window.
        /// </summary>
        public void ShowUserHelpDialog(object dataContext)
        {
            UserHelpWindow userHelpWindow = new UserHelpWindow
            {
                DataContext = dataContext,
                Owner = this,
            };

            userHelpWindow.SourceUpdated += Dialog_SourceUpdated;
            userHelpWindow.Closed += Dialog_Closed1;

            userHelpWindow.Show();
        }

        /// <summary>
        /// Import flow. The user first browses for a data folder, and the import dialog opens only
        /// if browsing succeeds. If no import is running afterwards, because browsing was cancelled
        /// or the dialog closed without importing, the project history dialog opens instead.
        /// CleanUp runs in every case.
        /// </summary>
        public void ShowImportProjectDialog()
        {
            var importViewModel = ImportProjectViewModel.CreateImportProjectViewModel();
            importViewModel.Initialize();
            bool continueImport = importViewModel.BrowseImportProjectDataFolder();
            if (continueImport)
            {
                dialogService.ShowCustomContentDialog("Import Project", importViewModel, true);
            }

            if (!importViewModel.Importing)
            {
                var projectViewModel = ProjectHistoryViewModel.CreateProjectHistoryViewModel();
                dialogService.ShowCustomContentDialog("Project History", projectViewModel, true);
            }

            importViewModel.CleanUp();
        }

        public void ShowProjectProperties()
        {
            dialogService.ShowCustomContentDialog("Project properties", viewModel.ProjectPropertiesViewModel,
                true);
        }

        /// <summary>
        /// Modal holder selection, bound to the project properties view model.
        /// </summary>
        public void ShowHolderSelection()
        {
            var holderSelectionWindow = new HolderSelectWindow
            {
                DataContext = viewModel.ProjectPropertiesViewModel,
                Owner = this
            };

            holderSelectionWindow.ShowDialog();
        }

        public void ShowFiducialList()
        {
        }


        /// <summary>
        /// Shows the bug report modally. It is owned by this window only when the window is loaded
        /// and visible; otherwise it has no owner.
        /// </summary>
        public void ShowBugReport(object requestingViewModel)
        {
            Window owner = null;
            if (IsLoaded && IsVisible)
            {
                owner = this;
            }

            var bugReport = new BugReportWindow
            {
                DataContext = requestingViewModel,
                Owner = owner
            };

            bugReport.ShowDialog();
        }


        /// <summary>
        /// Refreshes the layer group picker and shows it modally. The group is set only when the
        /// dialog was accepted with an item selected; otherwise it is null.
        /// </summary>
        private void ViewModelBase_RequestSelectLayerGroup(object sender, SelectLayerGroupEventArgs args)
        {
            viewModel.LayerGroupsViewModel.Refresh();
            dialogService.ShowCustomContentDialog("Select LayerGroup", viewModel.LayerGroupsViewModel, true);
            if (viewModel.LayerGroupsViewModel.Accepted && (viewModel.LayerGroupsViewModel.SelectedItem != null))
            {
                args.SelectedLayerGroup = viewModel.LayerGroupsViewModel.SelectedItem.LayerGroup;
            }
            else
            {
                args.SelectedLayerGroup = null;
            }
        }

        #region UI Methods

        /// <summary>
        /// Acts only when the clicked element's logical parent is the sender. Marking the event
        /// handled then stops other handlers on the route from receiving the press.
        /// </summary>
        private void OnPreviewMouseDown(object sender, MouseEventArgs e)
        {
            var source = e.OriginalSource as FrameworkElement;
            if (source != null && Equals(source.Parent, sender))
            {
                OnMouseDown(sender, e);
            }
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            e.Handled = true;
        }

        private void PanelsToggleButtons_Click(object sender, RoutedEventArgs e)
        {
            UpdateViewerDockPanel();
        }

        private void RightPanelToggleButtons_Click(object sender, RoutedEventArgs e)
        {
            UpdateViewerDockPanel();
        }

        /// <summary>
        /// Places the viewer in the main grid from the workflow panel's visibility and the left and
        /// right panel toggles. It then recomputes the layer tree split and the workflow column
        /// limits. Many events call it, and it sets everything from current state each time.
        /// </summary>
        private void UpdateViewerDockPanel()
        {
            if (WorkflowPanelHolder.Visibility == Visibility.Visible)
            {
                // With the workflow panel shown, the viewer uses column 2 alone when the left
                // panel is open, or columns 0 to 2 when it is closed.
                if (ShowLeftPanelButton.IsChecked == true)
                {
                    Grid.SetColumn(ViewerDockPanel, 2);
                    Grid.SetColumnSpan(ViewerDockPanel, 1);
                    // A stepper with span 1 is in CenterViewOnly placement and is left where
                    // ChangeWorkflowStepperSize put it.
                    if (Grid.GetColumnSpan(workflowControllerExpanded) != 1)
                    {
                        Grid.SetColumn(workflowControllerExpanded, 2);
                        Grid.SetColumnSpan(workflowControllerExpanded, 3);
                    }
                }
                else
                {
                    Grid.SetColumn(ViewerDockPanel, 0);
                    Grid.SetColumnSpan(ViewerDockPanel, 3);
                    if (Grid.GetColumnSpan(workflowControllerExpanded) != 1)
                    {
                        Grid.SetColumn(workflowControllerExpanded, 0);
                        Grid.SetColumnSpan(workflowControllerExpanded, 5);
                    }
                }
            }
            else
            {
                // The Viewer need to take space from both sides, the left side (taken by the workflow panel) and the right side (taken by the settings panel)
                // However, this is only true if the viewer is in the maximized size, otherwise it will take space only on the visible side
                if (ShowLeftPanelButton.IsChecked == true)
                {
                    // With the left panel shown, the viewer starts at column 2 and spans 3, or 4
                    // when the right panel is hidden as well.
                    Grid.SetColumn(ViewerDockPanel, 2);
                    Grid.SetColumnSpan(ViewerDockPanel, ShowRightPanelButton.IsChecked == true ? 3 : 4);
                }
                else
                {
                    // With the left panel hidden, the viewer starts at column 0 and spans 5, or 6
                    // when the right panel is hidden too.
                    Grid.SetColumn(ViewerDockPanel, 0);
                    Grid.SetColumnSpan(ViewerDockPanel, ShowRightPanelButton.IsChecked == true ? 5 : 6);
                }
            }
 
            SetTreeViewGridSplitterPosition();
            // The right panel is laid out now so that RightPanelColumn.ActualWidth below is
            // current.
            RightPanel.UpdateLayout();

            // Example: with the workflow panel visible and a right column 300 wide, the workflow
            // column can grow to 540 and cannot shrink below 420. With the panel hidden, both
            // limits are 0.
            WorkflowPanelColumn.MaxWidth = WorkflowPanelHolder.Visibility == Visibility.Visible
                ? 840 - RightPanelColumn.ActualWidth
                : 0;
            WorkflowPanelColumn.MinWidth = WorkflowPanelHolder.Visibility == Visibility.Visible
                ? defaultWorkflowPanelWidth
                : 0;
        }

        /// <summary>
        /// Limits the layer tree and the layer row beneath it. Example: panel 1000, splitter 5,
        /// full expander 300. The tree limit is min(300, 1000 − 486) = 300, and the row is 303. The
        /// rest is 1000 − 5 − 303 = 692, which becomes the layer row minimum, with a maximum of
        /// 1000 − 5 − 38 = 957.
        /// </summary>
        private void SetTreeViewGridSplitterPosition()
        {
            double expanderMaxHeight = GetGridsplitterMaxPosition();
            // Updated only when the limit is positive and differs from the tree's current
            // MaxHeight. The row gets 3 units more than the tree.
            if ((expanderMaxHeight > 0) && (Math.Abs(treeViewLayers.MaxHeight - expanderMaxHeight) > 0))
            {
                treeViewLayers.MaxHeight = expanderMaxHeight;
                TreeViewRow.Height = new System.Windows.GridLength(expanderMaxHeight + 3);
                TreeViewRow.MaxHeight = expanderMaxHeight + 3;
            }

            var restHeight = MainControlPanel.ActualHeight - Gridsplitter.ActualHeight - TreeViewRow.MaxHeight;

            // Before any tree limit has been set, TreeViewRow.MaxHeight is positive infinity and
            // this gives negative infinity. The layer row limits are then left alone.
            if (!double.IsNegativeInfinity(restHeight) && restHeight > 0)
            {
                LayerRow.MinHeight = restHeight;
                LayerRow.MaxHeight =
                    MainControlPanel.ActualHeight - Gridsplitter.ActualHeight - 38;
            }
        }

        /// <summary>
        /// Returns the smaller of the expander's full height and the panel height minus 486.
        /// Example: a 300 expander in a 700 panel gives min(300, 214) = 214. The result is negative
        /// when the panel is shorter than 486.
        /// </summary>
        private double GetGridsplitterMaxPosition()
        {
            double expanderHeight = GetWholeExpanderHeight();
            double gridsplitterMaxHeight = MainControlPanel.ActualHeight - minEditControlHeight;

            if (expanderHeight < gridsplitterMaxHeight)
            {
                return expanderHeight;
            }

            return gridsplitterMaxHeight;
        }

        /// <summary>
        /// The height of the header toggle, plus the tree content height when expanded. Returns 0
        /// when there is no tree.
        /// </summary>
        private double GetWholeExpanderHeight()
        {
            if (treeViewLayers != null)
            {
                var expander = treeViewLayers.GetVisualAncestor<Expander>();
                var expanderToggle = expander.FindChild<System.Windows.Controls.Primitives.ToggleButton>(String.Empty);

                var treeviewContent = treeViewLayers.FindChild<ItemsPresenter>(string.Empty);
           
                return expanderToggle.ActualHeight + (expander.IsExpanded ? treeviewContent.ActualHeight : 0);
            }

            return 0;
        }

        /// <summary>
        /// Uses BeginInvoke, so the action always runs later on the application dispatcher, never
        /// inline.
        /// </summary>
        private void postInMainThread(Action action)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(action);
        }

        private void GridSplitter_MouseEnter(object sender, MouseEventArgs e)
        {
            // Overrides the cursor for the whole application while the pointer is over the
            // splitter.
            Mouse.OverrideCursor = Cursors.SizeNS;
        }
        
        private void GridSplitter_MouseLeave(object sender, MouseEventArgs e)
        {
            // Resets to Arrow, which also replaces an AppStarting cursor set by
            // ActionToolBoxViewModel_PropertyChanged.
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        private void WorkflowPanelHolder_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateViewerDockPanel();
        }

        private void WorkflowPanelSplitter_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateViewerDockPanel();
        }

        private void WorkflowSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateViewerDockPanel();
        }

        #region Left Panel Controls

        private void MicroscopePanelExpander_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateViewerDockPanel();
        }

        /// <summary>
        /// Re-places the viewer only when the control becomes visible, not when it hides.
        /// </summary>
        private void leftPanelControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.Property.Equals(IsVisibleProperty) && e.NewValue is bool visible)
            {
                if (visible)
                {
                    UpdateViewerDockPanel();
                }
            }
        }

        /// <summary>
        /// In a maximized window, the first resize of the layer tree control records the panel
        /// height as maxHeight. Later resizes clamp the panel to that height if it grows beyond it.
        /// The viewer is re-placed in every case.
        /// </summary>
        private void leftPanelControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                if (sender == TreeViewLayerControl)
                {
                    if (maxHeight == 0)
                    {
                        maxHeight = MainControlPanel.ActualHeight;
                    }
                    else
                    {
                        if (MainControlPanel.ActualHeight > maxHeight)
                        {
                            MainControlPanel.Height = maxHeight;
                            MainControlPanel.MaxHeight = maxHeight;
                        }
                    }
                }
            }

            UpdateViewerDockPanel();
        }

        /// <summary>
        /// Collapsing stores the row height, hides the splitter, and lets the row shrink to the
        /// expander header.
        /// </summary>
        private void TreeViewLayersExpander_Collapsed(object sender, RoutedEventArgs e)
        {
            lastTreeViewRowPosition = TreeViewRow.Height.Value;
            gridSplitterControl.Visibility = Visibility.Collapsed;
            TreeViewRow.Height = GridLength.Auto;
        }


        private void TreeViewLayersExpander_Expanded(object sender, RoutedEventArgs e)
        {
            // Expanding sizes the row to the tree plus the row's minimum height, then clamps it
            // through SetTreeViewGridSplitterPosition.
            TreeViewRow.Height = new GridLength(treeViewLayers.ActualHeight + TreeViewRow.MinHeight);
            gridSplitterControl.Visibility = Visibility.Visible;
            SetTreeViewGridSplitterPosition();
        }

        private void LayerTreeExpanderContent_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateViewerDockPanel();
        }

        #endregion

        #region Workflow Panel Resizing Controls

        /// <summary>
        /// While the viewer is still wider than its column minimum, the holder stretches with the
        /// drag. Otherwise the holder is pinned at the last recorded width and left-aligned, which
        /// stops further growth. ActualWidth is read before layout reruns, so it holds the width
        /// from the last layout pass.
        /// </summary>
        private void WorkflowPanelSplitter_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            if (ViewerDockPanel.ActualWidth > DockPanelColumn.MinWidth)
            {
                // It is impossible to assign a Stretch alignment with a predefined width,
                // save previous with just to resume it when max width condition is achived
                WorkflowPanelHolder.Width = double.NaN;
                panelHolderMaxWidth = WorkflowPanelHolder.ActualWidth;
                WorkflowPanelHolder.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            }
            else
            {
                WorkflowPanelHolder.Width = panelHolderMaxWidth;
                WorkflowPanelHolder.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }
        }
        #endregion

        #endregion

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // SourceInitialized is the first point at which the window has a Win32 handle, so the
            // message hook is attached here.
            IntPtr windowHandle = new WindowInteropHelper(this).Handle;
            HwndSource.FromHwnd(windowHandle)?.AddHook(WindowProc);
        }

        /// <summary>
        /// Message hook. It reacts only to WM_COPYDATA, reading a project folder path and importing
        /// it when allowed.
        /// </summary>
        private IntPtr WindowProc(
          IntPtr hwnd,
          int msg,
          IntPtr wParam,
          IntPtr lParam,
          ref bool handled)
        {
            
            //always do else can have race
            if (msg == WM_COPYDATA)
            {
                string s = "";
                // TryGetMessageFrom extracts the sent string. If it fails, nothing is imported.
                if (WindowMessages.TryGetMessageFrom(hwnd, msg, wParam, lParam, ref handled, out s))
                {
                    // Imports are allowed only while QuitEnabled is true. Otherwise the user is
                    // told that a job queue is running.
                    if (viewModel.MainMenuViewModel.QuitEnabled)
                    {
                        // A minimized window is restored and activated before the import, so the
                        // user sees the dialogs that follow.
                        if (this.WindowState == System.Windows.WindowState.Minimized)
                        {
                            this.WindowState = System.Windows.WindowState.Normal;
                        }

                        this.Activate();
                        Import(s);
                    }
                    else
                    {
                        dialogService.ShowMessage("Cannot open project",
                    "Cannot open another project while job queue is running.",
                        ButtonPreset.Ok, MessageDialog.DialogIcon.Error);

                    }
               }
                
                // Every WM_COPYDATA is marked handled, whether or not a path was read.
                handled = true;
            }
            // Zero is returned for all messages. Messages left unhandled continue to default
            // processing.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Matches OnMainWindowLoaded, so that method can be passed to Dispatcher.BeginInvoke as a
        /// delegate.
        /// </summary>
        private delegate void VoidDelegate();
    }
}
