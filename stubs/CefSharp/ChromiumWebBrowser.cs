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
            nameof(Address), typeof(string), typeof(ChromiumWebBrowser), new PropertyMetadata(null, (d, e) => ((ChromiumWebBrowser)d).Load((string)e.NewValue)));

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
            var window = Window.GetWindow(this);
            return window == null ? IntPtr.Zero : new WindowInteropHelper(window).Handle;
        }

        private void Load(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            var request = new Request { Url = url };
            if (this.RequestHandler == null || this.RequestHandler.OnBeforeResourceLoad(this, this, null, request, null) == CefReturnValue.Continue)
            {
                this.Content = url;
                this.RequestHandler?.OnRenderViewReady(this, this);
            }
        }

        private class Request : IRequest
        {
            public string Url { get; set; }
        }
    }
}
