/*
 * Static adapter that forwards performance log requests to the performance logging service, tagged
 * with the main application as originator.
 */
using Rendario.Applications.Common.Services.PerformanceLoggingService;
using Maps.Common.Services;
using Maps.Common.Services.LoggingService;
using System.Diagnostics.CodeAnalysis;

namespace Maps.Properties
{
    /// <summary>
    /// This class is an adapter for Logging functions.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "The class is used to access the log message instances.")]
    internal static class Performance
    {
        /// <summary>
        /// The service is resolved from MapsServices on every access and is not cached.
        /// </summary>
        private static IPerformanceLoggingService PerformanceLoggingService
        {
            get
            {
                return MapsServices.GetService<IPerformanceLoggingService>();
            }
        }

        /// <summary>
        /// The tag and parameters pass through unchanged, and the returned log comes straight from
        /// the service.
        /// </summary>
        public static IPerformanceLog Log(string tag, params string[] param)
        {
            return PerformanceLoggingService.Log(tag, Originator.MainApplication, param);
        }
    }
}
