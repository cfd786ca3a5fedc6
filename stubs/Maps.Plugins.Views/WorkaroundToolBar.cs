// Stand-in for Maps.Plugins.Views.WorkaroundToolBar of the MAPS plug-in views: a plain tool bar.
using System.Windows.Controls;

namespace Maps.Plugins.Views
{
    /// <summary>
    /// Tool bar of the main window.
    /// </summary>
    public class WorkaroundToolBar : ToolBar
    {
    }
}
