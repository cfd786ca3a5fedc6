using Maps.Handlers;
using UnifiedUI.Controls;

namespace Maps
{
    /// <summary>
    /// Shows the user guide whose address the DataContext gives.
    /// </summary>
    public partial class UserHelpWindow : UUIWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserHelpWindow" /> class.
        /// </summary>
        public UserHelpWindow()
        {
            CefSharpInitializerStaticHandler.Initialize();
            InitializeComponent();
        }
    }
}
