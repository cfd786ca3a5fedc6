using System;
using System.Windows;
using Maps.UI.ViewModels;

namespace Maps
{
    /// <summary>
    /// Interaction logic for AboutDialog.xaml
    /// </summary>
    public partial class AboutDialog
    {
        /// <summary>
        /// <inheritDoc cref="Scale" /> dependency property
        /// </summary>
        public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register(nameof(Scale), typeof(double), typeof(AboutDialog));

        /// <summary>
        /// Gets or sets the scale.
        /// </summary>
        /// <value>
        /// The scale.
        /// </value>
        public double Scale
        {
            get { return (double) this.GetValue(ScaleProperty); }
            set { this.SetValue(ScaleProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AboutDialog" /> class.
        /// </summary>
        public AboutDialog()
        {
            Topmost = ViewModelBase.UseTopMostDialogs;
            Scale = 1.0;
            var pluginLayerEditResources = new ResourceDictionary()
            {
                Source = new Uri("pack://application:,,,/Maps.Plugins.Views;Component/CollectedResources.xaml",
                    UriKind.Absolute)
            };
            ResourceDictionary unifiedUIResources = UnifiedUI.Theme.UnifiedUIStyle.GetStyle();
            ResourceDictionary resourceDictionary = new ResourceDictionary();
            resourceDictionary.MergedDictionaries.Add(pluginLayerEditResources);
            resourceDictionary.MergedDictionaries.Add(unifiedUIResources);

            Resources = resourceDictionary;
            InitializeComponent();
        }

        /// <summary>
        /// Handles the OnClick event of the Button control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Handles the Loaded event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            PresentationSource source = PresentationSource.FromVisual(this);

            var transform = source.CompositionTarget.TransformToDevice;
            transform.Invert();
            var scale = (Size)transform.Transform((Vector)new Size(1.0, 1.0));
            this.Scale = scale.Width;
        }
    }
}
