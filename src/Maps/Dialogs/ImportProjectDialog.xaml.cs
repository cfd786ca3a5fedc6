using System.ComponentModel;
using Maps.UI.ViewModels;
using UnifiedUI.Controls;

namespace Maps
{
    /// <summary>
    /// Logic for ImportProject dialog.
    /// </summary>
    public partial class ImportProjectDialog : UUIModal
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportProjectDialog" /> class.
        /// </summary>
        public ImportProjectDialog()
        {
            Topmost = ViewModelBase.UseTopMostDialogs;
            InitializeComponent();
        }

        /// <summary>
        /// Handles the ViewDone event of the ImportProjectView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ImportProjectView_ViewDone(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Windows the closing.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!IsEnabled)
            {
                e.Cancel = true;
            }
        }
    }
}
