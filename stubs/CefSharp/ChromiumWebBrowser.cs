// Stand-in for CefSharp's WPF browser control. As the engine does, it asks its request handler
// about each address before loading it, and tells it when the view is ready; it does not render
// pages, it shows the address it loaded.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace CefSharp.Wpf
{
    /// <summary>
    /// Browser control.
    /// </summary>
    public class ChromiumWebBrowser : ContentControl, IWebBrowser, IBrowser, IBrowserHost
    {
        /// <summary><see cref="Address"/> dependency property.</summary>
        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register(
            nameof(Address), typeof(string), typeof(ChromiumWebBrowser), new PropertyMetadata(null, (d, e) => ((ChromiumWebBrowser)d).Load()));

        private IntPtr windowHandle;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChromiumWebBrowser" /> class; it loads once it is shown.
        /// </summary>
        public ChromiumWebBrowser()
        {
            this.Loaded += (sender, e) => this.Load();
        }

        /// <summary>Gets or sets the address to load.</summary>
        public string Address
        {
            get { return (string)this.GetValue(AddressProperty); }
            set { this.SetValue(AddressProperty, value); }
        }

        /// <summary>Gets or sets the handler asked about each request.</summary>
        public IRequestHandler RequestHandler { get; set; }

        /// <inheritdoc />
        public IBrowserHost GetHost()
        {
            return this;
        }

        /// <inheritdoc />
        public IntPtr GetWindowHandle()
        {
            return this.windowHandle;
        }

        private void Load()
        {
            var window = Window.GetWindow(this);
            if (!this.IsLoaded || window == null || string.IsNullOrEmpty(this.Address))
            {
                return;
            }

            this.windowHandle = new WindowInteropHelper(window).Handle;
            var request = new Request { Url = this.Address };
            if (this.RequestHandler == null || this.RequestHandler.OnBeforeResourceLoad(this, this, null, request, null) == CefReturnValue.Continue)
            {
                this.Content = request.Url;
                this.RequestHandler?.OnRenderViewReady(this, this);
            }
        }

        private class Request : IRequest
        {
            public string Url { get; set; }
        }
    }
}
