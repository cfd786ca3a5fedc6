/*
 * Picks tab header templates with the same type dispatch as the base selector. Every key that goes
 * through FindResource gets "_header" appended, so "MeasurementControl" becomes
 * "MeasurementControl_header". An angle measurement is checked first and gets
 * "AngleMeasurementControl_header".
 */
using System.Windows;
using Maps.UI.ViewModels;
using Rendario.Applications.Perseus.Project;
using System.Diagnostics.CodeAnalysis;

namespace Maps
{
    /// <summary>
    /// Selects the DataTemplate (cad ViewModel)
    /// </summary>
    public class TabHeaderDataTemplateSelector : SelectedItemEditControlDataTemplateSelector
    {
        /// <summary>
        /// returns current DataTemplate.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Parameters are checked somewhere else.")]
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is MainTabControlTabItemViewModel tabControlTabItemViewModel)
            {
                if (container is FrameworkElement element)
                {
                    if (tabControlTabItemViewModel.ContentViewModel is MeasurementViewModel vm)
                    {
                        // Only angle measurements take this branch, and every other measurement
                        // type reaches the base's "MeasurementControl" key.
                        if (vm.CurrentMeasurementLayer.MeasurementType == MeasurementType.Angle)
                        {
                            return this.FindResource(element, "AngleMeasurementControl");
                        }
                    }
                }
            }
            // The base's lookups call the overridden FindResource below, so its keys also receive
            // the suffix.
            return base.SelectTemplate(item,
                                       container);
        }
        /// <summary>
        /// Finds the resource.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="resourceName">Name of the resource.</param>
        /// <returns>a Datatemplate.</returns>
        protected override DataTemplate FindResource(FrameworkElement element, string resourceName)
        {
            // Example: "GroupEditControl" is looked up as "GroupEditControl_header".
            return element.FindResource($"{resourceName}_header") as DataTemplate;
        }
    }
}
