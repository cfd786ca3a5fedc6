/*
 * Modal window that registers itself as closeable with its data context once loaded. When it
 * closes, it cancels the pending project import unless the close came through CloseView. isClosing
 * is set once Closed runs, and mustCancelImport is cleared only by CloseView.
 */
using System;
using System.Windows;
using Maps.Plugins.ViewModels.Interfaces;
using UnifiedUI.Controls;

namespace Maps
{
    public partial class NewProjectWindow : UUIModal, ICloseableView
    {
        private bool isClosing;
        /// <summary>
        /// Starts true, so closing by any route other than CloseView cancels the import.
        /// </summary>
        private bool mustCancelImport = true;

        public NewProjectWindow()
        {
            Topmost = UI.ViewModels.ViewModelBase.UseTopMostDialogs;
            InitializeComponent();
            this.Loaded += (s, e) =>
            {
                if (DataContext is IViewAware viewAware)
                    viewAware.RegisterCloseableView(this);
            };
        }

        public void CloseView()
        {
            // Stops CloseView from calling Close again after the window has already closed.
            if (!this.isClosing)
            {
                this.mustCancelImport = false;
                Close();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                isClosing = true;
                if (this.mustCancelImport)
                {
                    //dynamic is used, because NewProjectViewModel can not be referenced from here.
                    ((dynamic)DataContext).CancelImportProject();
                }
            }
            catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException ex)
            {
                // Only binding failures are caught, such as a null data context or one without
                // CancelImportProject, and any other exception propagates.
                Properties.Log.Error("Exception thrown while trying to close the new project window.", ex);
            }
        }
    }
}
