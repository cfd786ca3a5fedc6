using Maps.Common.Services;
using Maps.Common.Services.LoggingService;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Maps.Properties
{
    /// <summary>
    /// This class is an adapter for Logging functions.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "The class is used to access the log message instances.")]
    internal static class Log
    {
        private static ILoggingService loggingService
        {
            get
            {
                return MapsServices.GetService<ILoggingService>();
            }
        }

        /// <summary>
        /// Logs the log message with info log type.
        /// </summary>
        /// <param name="logMessage">Log Object to be logged.</param>
        public static void Info(string logMessage)
        {
            loggingService.LogInfo(logMessage, Originator.MainApplication);
        }

        /// <summary>
        /// Logs the log message with warn log type.
        /// </summary>
        /// <param name="logMessage">Log Object to be logged.</param>
        public static void Warning(string logMessage)
        {
            loggingService.LogWarning(logMessage, Originator.MainApplication);
        }

        /// <summary>
        /// Logs the log message with error log type.
        /// </summary>
        /// <param name="logMessage">Log Object to be logged.</param>
        /// <param name="exception">The exception which causes this error.</param>
        public static void Error(string logMessage, Exception exception = null)
        {
            loggingService.LogError(logMessage, Originator.MainApplication, exception);
        }
    }
}
