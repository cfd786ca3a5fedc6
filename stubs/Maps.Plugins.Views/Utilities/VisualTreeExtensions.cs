// Stand-in for the visual-tree helpers of the MAPS plug-in views.
using System.Windows;
using System.Windows.Media;

namespace Maps.Plugins.Views.Utilities
{
    /// <summary>
    /// Searches the visual tree.
    /// </summary>
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// Finds the first descendant of the given type and name (any name when <paramref name="name"/> is empty).
        /// </summary>
        public static T FindChild<T>(this DependencyObject parent, string name)
            where T : FrameworkElement
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found && (string.IsNullOrEmpty(name) || found.Name == name))
                {
                    return found;
                }

                found = child.FindChild<T>(name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the nearest ancestor of the given type.
        /// </summary>
        public static T GetVisualAncestor<T>(this DependencyObject child)
            where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as T;
        }
    }
}
