/*
 * Chooses the edit-control template for a tab item from the runtime type of its ContentViewModel.
 * The types are tested in a fixed order and the first match returns its resource key. A tab item
 * whose content matches none of them gets "NoLayerControl". A null item, a container that is not a
 * FrameworkElement, or an item that is not a tab item view model logs an error and yields null.
 * The listed lookups go through the virtual FindResource, so a subclass can rewrite the keys.
 */
using System.Windows;
using System.Windows.Controls;
using Maps.UI.ViewModels;
using System.Diagnostics.CodeAnalysis;

namespace Maps
{
    /// <summary>
    /// Selects the DataTemplate (cad ViewModel)
    /// </summary>
    public class SelectedItemEditControlDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// returns current DataTemplate.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Parameters are checked somewhere else.")]
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Both a FrameworkElement to search resources from and a non-null item are required,
            // otherwise control falls through to the error log.
            if ((container is FrameworkElement element) && (item != null))
            {
                if (item is MainTabControlTabItemViewModel tabControlTabItemViewModel)
                {
                    // If a content view model derives from more than one listed type, the earliest
                    // test in this chain decides the template.
                    if (tabControlTabItemViewModel.ContentViewModel is PluginLayerEditControlViewModel)
                    {
                        return FindResource(element, "PluginControlTemplate");
                    }
                    if (tabControlTabItemViewModel.ContentViewModel is MeasurementViewModel)
                    {
                        return this.FindResource(element, "MeasurementControl");
                    }
                    if (tabControlTabItemViewModel.ContentViewModel is AnnotationViewModel)
                    {
                        return this.FindResource(element, "AnnotationControl");
                    }
                    if (tabControlTabItemViewModel.ContentViewModel is GridSquaresViewModel)
                    {
                        return this.FindResource(element, "GridSquaresControl");
                    }
                    if (tabControlTabItemViewModel.ContentViewModel is HolderLayerViewModel)
                    {
                        return this.FindResource(element, "HolderControl");
                    }
                    if (tabControlTabItemViewModel.ContentViewModel is ImageEditControlViewModel)
                    {
                        return this.FindResource(element, "ImageEditControl");
                    }
                    if (tabControlTabItemViewModel.ContentViewModel is GroupEditControlViewModel)
                    {
                        return this.FindResource(element, "GroupEditControl");
                    }
                    if (tabControlTabItemViewModel.ContentViewModel is OverviewViewerControlViewModel)
                    {
                        return this.FindResource(element, "OverviewTabControl");
                    }
                    if (tabControlTabItemViewModel.ContentViewModel is MultiChannelCorrelationViewModel)
                    {
                        return this.FindResource(element, "VisualizationControl");
                    }
                    // This lookup calls the element directly instead of the virtual FindResource,
                    // so a subclass still gets the plain "NoLayerControl" key.
                    return element.FindResource("NoLayerControl") as DataTemplate;
                }
            }
            // Reached for a null item, a non-FrameworkElement container, and any item that is not
            // a tab item view model.
            Properties.Log.Error("No template resource found while selecting template.", (System.Exception)null);
            return null;
        }
        /// <summary>
        /// Finds the resource.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="resourceName">Name of the resource.</param>
        /// <returns>a Datatemplate.</returns>
        protected virtual DataTemplate FindResource(FrameworkElement element, string resourceName)
        {
            // WPF's FindResource throws when the key is not found, and the as-cast turns a
            // resource that is not a DataTemplate into null.
            return element.FindResource(resourceName) as DataTemplate;
        }
    }
}
