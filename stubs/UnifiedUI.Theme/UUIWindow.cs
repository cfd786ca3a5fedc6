// Stand-in for UnifiedUI.Controls.UUIWindow of the maker's UnifiedUI theme: a window whose
// template holds a close button (PART_WindowClose) above the window's content.
using System.Windows;
using System.Windows.Controls;

namespace UnifiedUI.Controls
{
    /// <summary>
    /// Themed window: runs <see cref="Window_Loaded"/> on load and closes through <see cref="Close(object, RoutedEventArgs)"/>.
    /// </summary>
    public class UUIWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UUIWindow" /> class.
        /// </summary>
        public UUIWindow()
        {
            var root = new FrameworkElementFactory(typeof(DockPanel));
            var closeButton = new FrameworkElementFactory(typeof(Button), "PART_WindowClose");
            closeButton.SetValue(DockPanel.DockProperty, Dock.Top);
            closeButton.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            closeButton.SetValue(ContentControl.ContentProperty, "X");
            root.AppendChild(closeButton);
            root.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            this.Template = new ControlTemplate(typeof(UUIWindow)) { VisualTree = root };
            this.Loaded += this.Window_Loaded;
        }

        /// <summary>
        /// Hooks the close button of the template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (this.Template.FindName("PART_WindowClose", this) is Button closeButton)
            {
                closeButton.Click += (sender, e) => this.Close(sender, e);
            }
        }

        /// <summary>
        /// Runs when the window has loaded.
        /// </summary>
        public virtual void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        public virtual void Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }

    /// <summary>
    /// Themed modal window.
    /// </summary>
    public class UUIModal : Window
    {
    }
}
