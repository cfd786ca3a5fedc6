// Stand-in for CefSharp (Chromium Embedded Framework): the request handler interface and the
// types its members name. The browser engine itself is not rebuilt.
using System;

namespace CefSharp
{
    /// <summary>What the browser does with a resource it is about to load.</summary>
    public enum CefReturnValue
    {
        /// <summary>Do not load.</summary>
        Cancel,

        /// <summary>Load now.</summary>
        Continue,

        /// <summary>Load once the callback is run.</summary>
        ContinueAsync,
    }

    /// <summary>Error codes of the browser.</summary>
    public enum CefErrorCode
    {
        /// <summary>No error.</summary>
        None,
    }

    /// <summary>Where a new window opens.</summary>
    public enum WindowOpenDisposition
    {
        /// <summary>Unknown.</summary>
        Unknown,
    }

    /// <summary>How a render process ended.</summary>
    public enum CefTerminationStatus
    {
        /// <summary>Abnormal end.</summary>
        AbnormalTermination,
    }

    /// <summary>A browser control.</summary>
    public interface IWebBrowser
    {
    }

    /// <summary>A browser instance.</summary>
    public interface IBrowser
    {
        /// <summary>Gets the host of the browser.</summary>
        IBrowserHost GetHost();
    }

    /// <summary>The host of a browser.</summary>
    public interface IBrowserHost
    {
        /// <summary>Gets the handle of the window that shows the browser.</summary>
        IntPtr GetWindowHandle();
    }

    /// <summary>A frame of a page.</summary>
    public interface IFrame
    {
    }

    /// <summary>A request of the browser.</summary>
    public interface IRequest
    {
        /// <summary>Gets the address requested.</summary>
        string Url { get; }
    }

    /// <summary>Callback of a request.</summary>
    public interface IRequestCallback
    {
    }

    /// <summary>Callback of an authentication.</summary>
    public interface IAuthCallback
    {
    }

    /// <summary>Certificate information.</summary>
    public interface ISslInfo
    {
    }

    /// <summary>A response of a request.</summary>
    public interface IResponse
    {
    }

    /// <summary>
    /// Handles the requests of a browser.
    /// </summary>
    public interface IRequestHandler
    {
        /// <summary>Asks for credentials.</summary>
        bool GetAuthCredentials(IWebBrowser browserControl, IBrowser browser, IFrame frame, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback);

        /// <summary>Runs before a page is browsed.</summary>
        bool OnBeforeBrowse(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, bool isRedirect);

        /// <summary>Runs before a resource is loaded.</summary>
        CefReturnValue OnBeforeResourceLoad(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback);

        /// <summary>Runs on a certificate error.</summary>
        bool OnCertificateError(IWebBrowser browserControl, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback);

        /// <summary>Runs when an address is opened from a tab.</summary>
        bool OnOpenUrlFromTab(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture);

        /// <summary>Runs when a plug-in crashed.</summary>
        void OnPluginCrashed(IWebBrowser browserControl, IBrowser browser, string pluginPath);

        /// <summary>Runs for an unknown protocol.</summary>
        bool OnProtocolExecution(IWebBrowser browserControl, IBrowser browser, string url);

        /// <summary>Runs on a storage quota request.</summary>
        bool OnQuotaRequest(IWebBrowser browserControl, IBrowser browser, string originUrl, long newSize, IRequestCallback callback);

        /// <summary>Runs when the render process ended.</summary>
        void OnRenderProcessTerminated(IWebBrowser browserControl, IBrowser browser, CefTerminationStatus status);

        /// <summary>Runs when the view is ready.</summary>
        void OnRenderViewReady(IWebBrowser browserControl, IBrowser browser);

        /// <summary>Runs on a redirect.</summary>
        void OnResourceRedirect(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, ref string newUrl);

        /// <summary>Runs on a response.</summary>
        bool OnResourceResponse(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response);
    }
}
