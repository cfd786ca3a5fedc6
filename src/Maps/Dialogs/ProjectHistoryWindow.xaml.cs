/*
 * Registers itself with its data context on load as a closeable view, so the view model can close
 * it through CloseView, which closes it without any condition.
 */
using System.Windows;
using Maps.Plugins.ViewModels.Interfaces;
using UnifiedUI.Controls;

namespace Maps
{
    public partial class ProjectHistoryWindow : UUIModal, ICloseableView
    {
        public ProjectHistoryWindow()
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
            Close();
        }
    }
}
