// Stand-in for the MAPS common services: the service registry of the platform, the dispatcher,
// logging and usage tracking. The platform itself is not rebuilt.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Data;
using System.Windows.Threading;
using Maps.Common.Services.LoggingService;

namespace Maps.Common.Services
{
    /// <summary>
    /// Registry of the platform's services: one instance per service type.
    /// </summary>
    public class ServiceContainer
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        /// <summary>Registers the instance of a service type.</summary>
        public void Register<T>(T service)
        {
            this.services[typeof(T)] = service;
        }

        /// <summary>Gets the instance registered for a service type, <c>null</c> when none is.</summary>
        public T GetService<T>()
        {
            return this.services.TryGetValue(typeof(T), out object service) ? (T)service : default(T);
        }
    }

    /// <summary>
    /// Access to the platform's service registry.
    /// </summary>
    public static class MapsServices
    {
        /// <summary>Gets the registry, the same one the platform holds.</summary>
        public static ServiceContainer Container { get; } = new ServiceContainer();

        /// <summary>Gets the instance registered for a service type.</summary>
        public static T GetService<T>()
        {
            return Container.GetService<T>();
        }
    }

    /// <summary>Runs actions on the user interface thread.</summary>
    public interface IDispatcherService
    {
        /// <summary>Runs the action later on the user interface thread.</summary>
        void BeginInvoke(Action action);

        /// <summary>Runs the action on the user interface thread and waits for it.</summary>
        void Invoke(Action action);
    }

    /// <summary>Holds the dispatcher of the user interface thread.</summary>
    public interface IDispatcherContainer
    {
        /// <summary>Gets or sets the dispatcher.</summary>
        Dispatcher Dispatcher { get; set; }
    }
}

namespace Maps.Common.Services.LoggingService
{
    /// <summary>Part of the program a log entry comes from.</summary>
    public enum Originator
    {
        /// <summary>The main application.</summary>
        MainApplication,
    }

    /// <summary>Writes the log.</summary>
    public interface ILoggingService
    {
        /// <summary>Logs information.</summary>
        void LogInfo(string message, Originator originator);

        /// <summary>Logs a warning.</summary>
        void LogWarning(string message, Originator originator);

        /// <summary>Logs an error.</summary>
        void LogError(string message, Originator originator, Exception exception);
    }
}

namespace Rendario.Applications.Common.Services.PerformanceLoggingService
{
    using Maps.Common.Services.LoggingService;

    /// <summary>A running performance measurement.</summary>
    public interface IPerformanceLog : IDisposable
    {
    }

    /// <summary>Logs performance measurements.</summary>
    public interface IPerformanceLoggingService
    {
        /// <summary>Starts a measurement.</summary>
        IPerformanceLog Log(string tag, Originator originator, params string[] parameters);
    }
}

namespace Maps.Common.Properties
{
    /// <summary>
    /// Usage tracking; the stand-in writes what it tracks to the trace.
    /// </summary>
    public static class Track
    {
        /// <summary>Tracks an exception.</summary>
        public static void Exception(Exception exception)
        {
            Trace.WriteLine($"Tracked exception: {exception}");
        }
    }
}

namespace Maps.Common.Various
{
    using Maps.Common.Services;

    /// <summary>
    /// Logs the user's input.
    /// </summary>
    public static class UiLog
    {
        /// <summary>Logs a value the user changed in a view.</summary>
        public static void HandleUserInput(DataTransferEventArgs e, string source)
        {
            MapsServices.GetService<ILoggingService>()?.LogInfo($"{source}: {e.TargetObject} {e.Property?.Name} changed", Originator.MainApplication);
        }
    }
}
