// Stand-in for the maker's UnifiedUI theme resources: an empty resource dictionary.
using System.Windows;

namespace UnifiedUI.Theme
{
    /// <summary>
    /// Gives the theme's resources.
    /// </summary>
    public static class UnifiedUIStyle
    {
        /// <summary>
        /// Returns the theme's resource dictionary.
        /// </summary>
        public static ResourceDictionary GetStyle()
        {
            return new ResourceDictionary();
        }
    }
}
