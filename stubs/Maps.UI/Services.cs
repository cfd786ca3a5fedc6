// Stand-in for the services of the Perseus platform and the MAPS core: the registry's entries
// the main window uses, each with the members it calls.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Fei.Applications.Perseus.Interfaces;
using Fei.Applications.Perseus.Interfaces.Registration;
using Fei.Applications.Perseus.Project;
using Fei.Applications.Perseus.Views.Interfaces;
using Maps.Common.Services;
using Maps.Common.Services.LoggingService;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Interfaces.Services.LicenseService;
using Maps.Plugins.Interfaces.Services.ViewLookupService;
using Maps.Plugins.ViewModels;
using Maps.UI.ViewModels;
using Maps.UI.Views.ViewerControlComponents;
using Rendario.Applications.Common.Services.PerformanceLoggingService;

namespace Maps.Plugins.Services
{
    /// <summary>
    /// Switches the layouts of the main window's panels.
    /// </summary>
    public class LayoutService : ILayoutService
    {
        private readonly ILayoutPanelsSwitcher panelSwitcher;
        private ILayout currentLayout;

        /// <summary>Initializes a new instance of the <see cref="LayoutService" /> class.</summary>
        public LayoutService(ILayoutPanelsSwitcher panelSwitcher)
        {
            this.panelSwitcher = panelSwitcher;
        }

        /// <summary>Gets or sets the default layout.</summary>
        public ILayout DefaultLayout { get; set; }

        /// <summary>Gets or sets the right panel layout.</summary>
        public ILayout RightPanelLayout { get; set; }

        /// <summary>Gets or sets the manual stitch alignment layout.</summary>
        public ILayout ManualStitchAlignmentLayout { get; set; }

        /// <summary>Gets or sets the live imaging layout.</summary>
        public ILayout LiveImagingLayout { get; set; }

        /// <summary>Gets or sets the holder alignment layout.</summary>
        public ILayout HolderAlignmentLayout { get; set; }

        /// <summary>Gets or sets the Z stack viewer layout.</summary>
        public ILayout ZStackViewerLayout { get; set; }

        /// <summary>Gets or sets the VolumeScope layout.</summary>
        public ILayout VolumeScopeLayout { get; set; }

        /// <inheritdoc />
        public void SwitchToLayout(ILayout layout)
        {
            this.currentLayout?.Finish(this.panelSwitcher);
            this.currentLayout = layout;
            layout.Begin(this.panelSwitcher);
        }
    }

    /// <summary>
    /// Hosts the viewer.
    /// </summary>
    public class ViewerService : IViewerService
    {
        /// <summary>Gets the viewer.</summary>
        public IViewer Viewer { get; private set; }

        /// <summary>Sets the viewer.</summary>
        public void SetViewer(IViewer viewer)
        {
            this.Viewer = viewer;
        }
    }

    /// <summary>
    /// Suspends the viewer.
    /// </summary>
    public class ViewerSuspendService : IViewerSuspendService
    {
        /// <summary>Gets the viewer.</summary>
        public IViewer Viewer { get; private set; }

        /// <summary>Sets the viewer.</summary>
        public void SetViewer(IViewer viewer)
        {
            this.Viewer = viewer;
        }
    }
}

namespace Maps.UI.Services
{
    internal class LoggingService : ILoggingService
    {
        public void LogInfo(string message, Originator originator)
        {
            Trace.TraceInformation($"{originator}: {message}");
        }

        public void LogWarning(string message, Originator originator)
        {
            Trace.TraceWarning($"{originator}: {message}");
        }

        public void LogError(string message, Originator originator, Exception exception)
        {
            Trace.TraceError($"{originator}: {message} {exception}");
        }
    }

    internal class DispatcherService : IDispatcherService, IDispatcherContainer
    {
        public Dispatcher Dispatcher { get; set; } = Dispatcher.CurrentDispatcher;

        public void BeginInvoke(Action action)
        {
            this.Dispatcher.BeginInvoke(action);
        }

        public void Invoke(Action action)
        {
            this.Dispatcher.Invoke(action);
        }
    }

    internal class ViewLookupService : IViewLookupService
    {
        private readonly Dictionary<Type, Func<FrameworkElement>> factories = new Dictionary<Type, Func<FrameworkElement>>();

        public void RegisterView<TViewModel>(Func<FrameworkElement> createView)
        {
            this.factories[typeof(TViewModel)] = createView;
        }

        public FrameworkElement GetView(object viewModel)
        {
            if (viewModel == null || !this.factories.TryGetValue(viewModel.GetType(), out Func<FrameworkElement> createView))
            {
                return null;
            }

            var view = createView();
            view.DataContext = viewModel;
            return view;
        }
    }

    internal class ViewerInteractionService : IViewerInteractionService
    {
        public event EventHandler<ViewerImageCreationEventArgs> CreateImageFromViewerRegionRequested;

        public EventHandler<System.Drawing.Bitmap> ImageCreationComplete { get; set; }

        public void AreaSelectionComplete(object sender, AreaSelectionDetails selection)
        {
        }
    }

    internal class LayersManagerService : ILayersManagerService
    {
    }

    internal class UIPluginContainer : IUIPluginContainer
    {
        private readonly List<UIElement> controls = new List<UIElement>();

        public IEnumerable<UIElement> GetControls<T>()
        {
            return this.controls.Where(control => control is T);
        }
    }

    internal class WorkflowService : IWorkflowService
    {
        private readonly List<IWorkflow> workflows = new List<IWorkflow>();

        public event EventHandler WorkflowStarted;

        public event EventHandler WorkflowEnded;

        public event EventHandler<ChangeWorkflowPanelSizeEventArgs> ChangePanelSizeRequested;

        public event EventHandler<ChangeSteppersSizeEventArgs> ChangeSteppersSizeRequested;

        public void AddWorkflow(IWorkflow workflow)
        {
            this.workflows.Add(workflow);
        }

        public IEnumerable<IWorkflow> GetWorkflows()
        {
            return this.workflows;
        }
    }

    internal class MenuPluginContainer : IMenuPluginContainer
    {
        public IList<MenuEntry> Entries { get; } = new List<MenuEntry>();
    }

    internal class ViewerSettings : ViewModelBase, IViewerSettings
    {
        public int InputsProfile { get => this.Get<int>(); set => this.Set(value); }
    }

    internal class StitchingSettings : IStitchingSettings
    {
        public int StitchingPreset { get; set; }

        public IDictionary<int, string> StitchingProfiles { get; } = new Dictionary<int, string> { { 0, "Default" } };
    }

    internal class ConfigurationService : IConfigurationService, IConfigurationProvider
    {
        private readonly object[] settings = { new ViewerSettings(), new StitchingSettings() };

        public string PerseusVersionAppDataDir => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MAPS");

        public T GetSettings<T>()
        {
            return this.settings.OfType<T>().FirstOrDefault();
        }
    }

    internal class ProjectService : IProjectService
    {
        public event EventHandler<ProjectLoadEndEventArgs> ProjectLoadEnd;

        public string ProjectFolder { get; private set; }

        public string ReadProjectName(string projectFolderPath)
        {
            return Path.GetFileName(projectFolderPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }

        public void ImportProject(string projectFolderPath)
        {
            if (!Directory.Exists(projectFolderPath))
            {
                throw new DirectoryNotFoundException($"Project folder {projectFolderPath} not found.");
            }

            this.ProjectFolder = projectFolderPath;
            this.ProjectLoadEnd?.Invoke(this, new ProjectLoadEndEventArgs(projectFolderPath));
        }
    }

    internal class UIPopulationService : IUIPopulationService
    {
        public List<SettingsTabControlPlugin> Controls { get; } = new List<SettingsTabControlPlugin>();

        public void AddControl(SettingsTabControlPlugin control)
        {
            this.Controls.Add(control);
        }
    }

    internal class LicenseService : ILicenseService
    {
        public bool IsInternal => false;
    }

    // Stands in for the core's registration job queue: the image registration is the core's and is
    // not rebuilt, so the queued job is only written to the log.
    internal class RegistrationService : IRegistrationService
    {
        private readonly ILoggingService loggingService;

        public RegistrationService(ILoggingService loggingService)
        {
            this.loggingService = loggingService;
        }

        public void QueueRegistrationTiles(TileLayer tileLayer, int profileIndex, int channelIndex)
        {
            this.loggingService.LogInfo($"Registration job queued for tile layer {tileLayer.DisplayName}, stitching profile {profileIndex}, channel {channelIndex}; registration is not run here.", Originator.MainApplication);
        }
    }

    // Stands in for the platform's performance logging: times a measurement and writes it to the log.
    internal class PerformanceLoggingService : IPerformanceLoggingService
    {
        private readonly ILoggingService loggingService;

        public PerformanceLoggingService(ILoggingService loggingService)
        {
            this.loggingService = loggingService;
        }

        public IPerformanceLog Log(string tag, Originator originator, params string[] parameters)
        {
            return new PerformanceLog(this.loggingService, tag, originator, parameters);
        }

        private class PerformanceLog : IPerformanceLog
        {
            private readonly Stopwatch stopwatch = Stopwatch.StartNew();
            private readonly ILoggingService loggingService;
            private readonly string tag;
            private readonly Originator originator;
            private readonly string[] parameters;

            public PerformanceLog(ILoggingService loggingService, string tag, Originator originator, string[] parameters)
            {
                this.loggingService = loggingService;
                this.tag = tag;
                this.originator = originator;
                this.parameters = parameters;
            }

            public void Dispose()
            {
                this.stopwatch.Stop();
                this.loggingService.LogInfo($"{this.tag} ({string.Join(", ", this.parameters)}): {this.stopwatch.ElapsedMilliseconds} ms", this.originator);
            }
        }
    }
}
