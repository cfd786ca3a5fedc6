// Stand-in for the Perseus platform (the host program, not rebuilt): starting it registers the
// services the main window asks for in the one service registry. No plug-in is loaded here.
using System;
using System.Collections.Generic;
using System.Windows;
using Maps.Common.Services;
using Maps.Common.Services.LoggingService;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Interfaces.Services.DialogFactoryService;
using Maps.Plugins.Interfaces.Services.DialogService;
using Maps.Plugins.Interfaces.Services.LicenseService;
using Maps.Plugins.Interfaces.Services.ViewLookupService;
using Maps.Plugins.Services;
using Maps.UI.Services;
using Fei.Applications.Perseus.Interfaces;
using Fei.Applications.Perseus.Interfaces.Registration;
using Rendario.Applications.Common.Services.PerformanceLoggingService;

namespace Rendario.Applications.Perseus.Interfaces
{
    /// <summary>A plug-in.</summary>
    public interface IPlugin
    {
        /// <summary>Gets a value indicating whether the plug-in is active.</summary>
        bool Active { get; }

        /// <summary>Gets the default state of the plug-in, <c>null</c> when it has none.</summary>
        object DefaultState { get; }

        /// <summary>Gets the workflows of the plug-in.</summary>
        IEnumerable<IWorkflow> GetWorkflows();
    }

    /// <summary>Holds the loaded plug-ins.</summary>
    public class PluginContainer
    {
        /// <summary>Gets the plug-ins by identifier.</summary>
        public Dictionary<Guid, IPlugin> Plugins { get; } = new Dictionary<Guid, IPlugin>();
    }

    /// <summary>How the platform was started.</summary>
    public class PerseusApplicationInfo
    {
        /// <summary>Gets or sets a value indicating whether the platform runs as the offline viewer.</summary>
        public bool IsOfflineViewer { get; set; }
    }

    /// <summary>The platform.</summary>
    public interface IPerseusApplication
    {
        /// <summary>Gets the service registry.</summary>
        ServiceContainer ServiceContainer { get; }

        /// <summary>Gets the plug-ins.</summary>
        PluginContainer PluginContainer { get; }

        /// <summary>Gets how the platform was started.</summary>
        PerseusApplicationInfo PerseusApplicationInfo { get; }
    }

    /// <summary>
    /// Starts the platform: registers its services.
    /// </summary>
    public class PerseusApplication : IPerseusApplication
    {
        /// <summary>Initializes a new instance of the <see cref="PerseusApplication" /> class.</summary>
        public PerseusApplication(bool isOfflineViewer)
        {
            this.PerseusApplicationInfo = new PerseusApplicationInfo { IsOfflineViewer = isOfflineViewer };
            var services = this.ServiceContainer;
            var loggingService = new LoggingService();
            services.Register<ILoggingService>(loggingService);
            var dispatcherService = new DispatcherService();
            services.Register<IDispatcherService>(dispatcherService);
            services.Register<IDispatcherContainer>(dispatcherService);
            var dialogService = new DialogService();
            services.Register<IDialogService>(dialogService);
            services.Register<IDialogFactoryService>(dialogService);
            services.Register<IViewLookupService>(new ViewLookupService());
            services.Register<IViewerInteractionService>(new ViewerInteractionService());
            services.Register<ILayersManagerService>(new LayersManagerService());
            services.Register<IViewerService>(new ViewerService());
            services.Register<IViewerSuspendService>(new ViewerSuspendService());
            services.Register<IUIPluginContainer>(new UIPluginContainer());
            services.Register<IWorkflowService>(new WorkflowService());
            services.Register<IMenuPluginContainer>(new MenuPluginContainer());
            var configurationService = new ConfigurationService();
            services.Register<IConfigurationService>(configurationService);
            services.Register<IConfigurationProvider>(configurationService);
            services.Register<IProjectService>(new ProjectService());
            services.Register<IUIPopulationService>(new UIPopulationService());
            services.Register<ILicenseService>(new LicenseService());
            services.Register<IRegistrationService>(new RegistrationService(loggingService));
            services.Register<IPerformanceLoggingService>(new PerformanceLoggingService(loggingService));
        }

        /// <inheritdoc />
        public ServiceContainer ServiceContainer => MapsServices.Container;

        /// <inheritdoc />
        public PluginContainer PluginContainer { get; } = new PluginContainer();

        /// <inheritdoc />
        public PerseusApplicationInfo PerseusApplicationInfo { get; }
    }
}

namespace Maps.UI.Workflows
{
    using Maps.UI.ViewModels;
    using Rendario.Applications.Perseus.Interfaces;

    /// <summary>
    /// Creates the core's workflows; they drive the microscope, which is not rebuilt, so there are none.
    /// </summary>
    public class CoreWorkflowCreator
    {
        /// <summary>Initializes a new instance of the <see cref="CoreWorkflowCreator" /> class.</summary>
        public CoreWorkflowCreator(IPerseusApplication application, MainWindowViewModel mainWindowViewModel)
        {
        }

        /// <summary>Gets the core's workflows.</summary>
        public IEnumerable<IWorkflow> GetWorkflows()
        {
            return new List<IWorkflow>();
        }
    }

    /// <summary>
    /// Sets the states of the core's state machine; the stand-in has no state machine.
    /// </summary>
    public static class StatesInitializer
    {
        /// <summary>Sets the states, from a plug-in's default state when given.</summary>
        public static void Initialize(IPerseusApplication application, MainWindowViewModel mainWindowViewModel, object defaultState = null)
        {
        }
    }
}

namespace Maps.Plugins.ViewModels
{
    /// <summary>A tab of the settings.</summary>
    public class SettingsTabControlPlugin
    {
        /// <summary>Initializes a new instance of the <see cref="SettingsTabControlPlugin" /> class.</summary>
        public SettingsTabControlPlugin(UIElement view, Guid pluginId, string header, object viewModel)
        {
            this.View = view;
            this.PluginId = pluginId;
            this.Header = header;
            this.ViewModel = viewModel;
        }

        /// <summary>Gets the view.</summary>
        public UIElement View { get; }

        /// <summary>Gets the identifier of the plug-in the tab comes from.</summary>
        public Guid PluginId { get; }

        /// <summary>Gets the header.</summary>
        public string Header { get; }

        /// <summary>Gets the view model.</summary>
        public object ViewModel { get; }
    }
}

namespace Maps.Plugins.ViewModels.Interfaces
{
    /// <summary>A view a view model can close.</summary>
    public interface ICloseableView
    {
        /// <summary>Closes the view.</summary>
        void CloseView();
    }

    /// <summary>A view model that knows its view.</summary>
    public interface IViewAware
    {
        /// <summary>Registers the view.</summary>
        void RegisterCloseableView(ICloseableView view);
    }
}
