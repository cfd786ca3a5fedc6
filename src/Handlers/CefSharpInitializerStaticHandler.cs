/*
 * Starts the embedded Chromium runtime with windowless, off-screen rendering settings, and uses a
 * static flag so that any later call to Initialize does nothing.
 */
using CefSharp;

namespace Maps.Handlers
{
    public class CefSharpInitializerStaticHandler
    {
        #region Public methods
        public static void Initialize()
        {
            if (!intialized)
            {
                CefSettings cefSharpSettings = new CefSettings();
                cefSharpSettings.SetOffScreenRenderingBestPerformanceArgs();
                cefSharpSettings.WindowlessRenderingEnabled = true;
                Cef.Initialize(cefSharpSettings);
                intialized = true;
            }
        }
        #endregion

        #region Private member variable
        private static bool intialized = false;
        #endregion
    }
}
