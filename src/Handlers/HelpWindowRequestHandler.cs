using CefSharp;

namespace Maps.Handlers
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using Maps.WinProc;

    public class HelpWindowRequestHandler : IRequestHandler
    {
        #region Public methods

        public bool GetAuthCredentials(IWebBrowser browserControl, IBrowser browser, IFrame frame,
                                       bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
        {
            return false;
        }

        public bool OnBeforeBrowse(IWebBrowser browserControl, IBrowser browser, IFrame frame,
                                   IRequest request, bool isRedirect)
        {
            return false;
        }

        /// <summary>
        /// Chromium Embedded Framework cannot show pdfs in a browser, so a separate window is used to open the pdf
        /// This is a workaround to close that window automatically after it is opened
        /// </summary>
        public CefReturnValue OnBeforeResourceLoad(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback)
        {
            var url = request.Url.ToLower();
            if (url.StartsWith("mailto:"))
            {
                // no guarantee on external application accepting the url with missing prefix
                Process.Start(request.Url);
                return CefReturnValue.Cancel;
            }
            else if (url.EndsWith(".pdf") && IsPdfDocumentUrl(url))
            {
                // Adding the window to be closed is required before starting the application,
                // since starting the application block the app until the opened window is closed.
                lock (browsersToClose)
                {
                    browsersToClose.Add(browser.GetHost().GetWindowHandle());
                }
                Process.Start(request.Url);
                return CefReturnValue.Cancel;
            }
            return CefReturnValue.Continue;
        }

        public bool OnCertificateError(IWebBrowser browserControl, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback)
        {
            return false;
        }

        public bool OnOpenUrlFromTab(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture)
        {
            return false;
        }

        public void OnPluginCrashed(IWebBrowser browserControl, IBrowser browser, string pluginPath)
        {
        }

        public bool OnProtocolExecution(IWebBrowser browserControl, IBrowser browser, string url)
        {
            return false;
        }

        public bool OnQuotaRequest(IWebBrowser browserControl, IBrowser browser, string originUrl, long newSize, IRequestCallback callback)
        {
            return false;
        }

        public void OnRenderProcessTerminated(IWebBrowser browserControl, IBrowser browser, CefTerminationStatus status)
        {
        }

        /// <summary>
        /// Chromium Embedded Framework cannot show pdfs in a browser, so a separate window is used to open the pdf
        /// This is a workaround to close that window automatically after it is opened
        /// </summary>
        public void OnRenderViewReady(IWebBrowser browserControl, IBrowser browser)
        {
            Task.Delay(System.TimeSpan.FromMilliseconds(delayBeforeClosingWindowInMillis)).ContinueWith((o) =>
            {
                var handle = browser.GetHost().GetWindowHandle();
                bool close;
                lock (browsersToClose)
                {
                    close = browsersToClose.Remove(handle);
                }
                if (close)
                {
                    NativeMethods.SendMessage(handle, NativeMethods.WM_CLOSE, System.IntPtr.Zero, System.IntPtr.Zero);
                }
            });
        }

        public void OnResourceRedirect(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, ref string newUrl)
        {
        }

        public bool OnResourceResponse(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            return false;
        }

        #endregion

        #region Private methods and variables

        private const int delayBeforeClosingWindowInMillis = 100;

        private static bool IsPdfDocumentUrl(string url)
        {
            System.Uri uri;
            if (!System.Uri.TryCreate(url, System.UriKind.Absolute, out uri))
            {
                return false;
            }

            if (uri.Scheme != System.Uri.UriSchemeHttp &&
                uri.Scheme != System.Uri.UriSchemeHttps &&
                uri.Scheme != System.Uri.UriSchemeFile)
            {
                return false;
            }

            return uri.AbsolutePath.EndsWith(".pdf", System.StringComparison.OrdinalIgnoreCase);
        }

        private List<System.IntPtr> browsersToClose = new List<System.IntPtr>();

        #endregion
    }
}
