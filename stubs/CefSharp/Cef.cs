// Stand-in for CefSharp's engine start: records the settings the engine is started with.
namespace CefSharp
{
    /// <summary>
    /// Settings of the browser engine.
    /// </summary>
    public class CefSettings
    {
        /// <summary>Gets or sets a value indicating whether pages are rendered off screen.</summary>
        public bool WindowlessRenderingEnabled { get; set; }

        /// <summary>Sets the arguments for the best off-screen rendering performance; the stand-in has none.</summary>
        public void SetOffScreenRenderingBestPerformanceArgs()
        {
        }
    }

    /// <summary>
    /// The browser engine.
    /// </summary>
    public static class Cef
    {
        private static CefSettings settings;

        /// <summary>Starts the engine once.</summary>
        public static bool Initialize(CefSettings settings)
        {
            if (Cef.settings != null)
            {
                return false;
            }

            Cef.settings = settings;
            return true;
        }
    }
}
