// Stand-in for the MAPS core's main window view model and the view models it holds. Creating it
// starts the platform stand-in; the viewer, the stage and the microscope are not rebuilt, so their
// commands do nothing here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Maps.Common.Services;
using Maps.Plugins.Interfaces.Services;
using Maps.Plugins.Services;
using Microsoft.Win32;
using Rendario.Applications.Perseus.Interfaces;

namespace Maps.UI.ViewModels
{
    /// <summary>
    /// View model of the main window.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindowViewModel" /> class and starts the platform.
        /// </summary>
        public MainWindowViewModel(Action appClose, bool startOfflineViewer)
        {
            this.PerseusApplication = new PerseusApplication(startOfflineViewer);
            this.WindowVisibilityViewModel = new WindowVisibilityViewModel();
            this.PerseusApplication.ServiceContainer.Register<ILayoutService>(new LayoutService(this.WindowVisibilityViewModel));
            this.ViewerControlViewModel = new ViewerControlViewModel();
            this.ActionToolBoxViewModel = new ActionToolBoxViewModel { ViewerControlViewModel = this.ViewerControlViewModel };
            this.ViewerToolBoxViewModel = new ViewerToolBoxViewModel { ViewerControlViewModel = this.ViewerControlViewModel };
            var menu = MapsServices.GetService<IMenuPluginContainer>();
            this.MainMenuViewModel = new MainMenuViewModel(menu) { ViewerControlViewModel = this.ViewerControlViewModel };
            this.ShowHelpCommand = new RelayCommand(() => this.RaiseShowUserHelp(this));
            menu.Entries.Add(new MenuEntry { Section = "HelpSection", Header = "User Guide", Command = this.ShowHelpCommand });
        }

        /// <summary>Gets the platform.</summary>
        public IPerseusApplication PerseusApplication { get; }

        /// <summary>Gets the address of the user guide, in the program's folder.</summary>
        public string UserGuideAddress => new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserGuide", "index.html")).AbsoluteUri;

        /// <summary>Gets the action tool box.</summary>
        public ActionToolBoxViewModel ActionToolBoxViewModel { get; }

        /// <summary>Gets the viewer tool box.</summary>
        public ViewerToolBoxViewModel ViewerToolBoxViewModel { get; }

        /// <summary>Gets the main menu.</summary>
        public MainMenuViewModel MainMenuViewModel { get; }

        /// <summary>Gets the layer control.</summary>
        public LayerControlViewModel LayerControlViewModel { get; } = new LayerControlViewModel();

        /// <summary>Gets the main viewer.</summary>
        public ViewerControlViewModel ViewerControlViewModel { get; }

        /// <summary>Gets the tile alignment.</summary>
        public TileAlignmentViewModel TileAlignmentViewModel { get; } = new TileAlignmentViewModel();

        /// <summary>Gets live imaging.</summary>
        public LiveImagingViewModel LiveImagingViewModel { get; } = new LiveImagingViewModel();

        /// <summary>Gets the visibility of the window's panels, switched by the layouts.</summary>
        public WindowVisibilityViewModel WindowVisibilityViewModel { get; }

        /// <summary>Gets the about box.</summary>
        public AboutViewModel AboutViewModel { get; } = new AboutViewModel();

        /// <summary>Gets the project properties.</summary>
        public ProjectPropertiesViewModel ProjectPropertiesViewModel { get; } = new ProjectPropertiesViewModel();

        /// <summary>Gets the tile set template creation.</summary>
        public CreateTileSetTemplateViewModel CreateTileSetTemplateViewModel { get; } = new CreateTileSetTemplateViewModel();

        /// <summary>Gets the layer groups.</summary>
        public LayerGroupsViewModel LayerGroupsViewModel { get; } = new LayerGroupsViewModel();

        /// <summary>Gets the edit tabs; the one tab edits nothing while nothing is selected.</summary>
        public List<MainTabControlTabItemViewModel> MainTabControlTabItems { get; } = new List<MainTabControlTabItemViewModel> { new MainTabControlTabItemViewModel() };

        /// <summary>Gets the command showing the user guide.</summary>
        public ICommand ShowHelpCommand { get; }

        /// <summary>Gets or sets a value indicating whether workflows are available.</summary>
        public bool WorkflowsAvailable { get; set; }

        /// <summary>Gets or sets the last position of the window.</summary>
        public Point LastWindowPosition { get; set; }

        /// <summary>Runs once the main window has loaded; the stand-in has nothing to start.</summary>
        public void MainWindowLoaded()
        {
        }

        /// <summary>Stops live imaging.</summary>
        public void Dispose()
        {
            this.LiveImagingViewModel.StopLiveImaging();
        }
    }

    /// <summary>
    /// View model of the main menu: adds the core's entries to the menu.
    /// </summary>
    public class MainMenuViewModel : ViewModelBase
    {
        /// <summary>Initializes a new instance of the <see cref="MainMenuViewModel" /> class.</summary>
        public MainMenuViewModel(IMenuPluginContainer menu)
        {
            this.QuitEnabled = true;
            this.SaveScreenshotCommand = new RelayCommand(this.SaveScreenshot);
            this.OpenProjectFolderCommand = new RelayCommand(this.OpenProjectFolder);
            Add(menu, "PluginSection", "New Project", () => this.RaiseShowNewProject(new NewProjectViewModel()));
            Add(menu, "PluginSection", "Import Project", this.RaiseShowImportProject);
            Add(menu, "PluginSection", "Project History", () => this.RaiseShowProjectHistory(ProjectHistoryViewModel.CreateProjectHistoryViewModel()));
            Add(menu, "PluginSection", "Project Properties", this.RaiseProjectProperties);
            Add(menu, "OptionsSection", "Holder Selection", this.RaiseHolderSelection);
            Add(menu, "SettingsSection", "Tile Set Templates", this.RaiseShowTemplates);
            Add(menu, "HelpSection", "Report a Bug", () => this.RaiseShowBugReport(this));
        }

        /// <summary>Gets or sets a value indicating whether the program may quit (no job running).</summary>
        public bool QuitEnabled { get; set; }

        /// <summary>Gets the command saving a screenshot of the viewer.</summary>
        public ICommand SaveScreenshotCommand { get; }

        /// <summary>Gets the command opening the project folder.</summary>
        public ICommand OpenProjectFolderCommand { get; }

        /// <summary>Gets or sets the viewer the menu acts on.</summary>
        public ViewerControlViewModel ViewerControlViewModel { get; set; }

        /// <summary>Returns whether the program may quit.</summary>
        public bool Quit()
        {
            return this.QuitEnabled;
        }

        private static void Add(IMenuPluginContainer menu, string section, string header, Action action)
        {
            menu.Entries.Add(new MenuEntry { Section = section, Header = header, Command = new RelayCommand(action) });
        }

        private void SaveScreenshot()
        {
            var args = new ScreenshotRequestEventArgs();
            this.RaiseScreenshot(args);
            if (args.Bitmap == null)
            {
                return;
            }

            using (args.Bitmap)
            {
                var dialog = new SaveFileDialog { Filter = "PNG image|*.png", FileName = "Screenshot.png" };
                if (dialog.ShowDialog() == true)
                {
                    args.Bitmap.Save(dialog.FileName, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
        }

        private void OpenProjectFolder()
        {
            var folder = MapsServices.GetService<IProjectService>().ProjectFolder;
            if (folder != null)
            {
                Process.Start(folder);
            }
        }
    }

    /// <summary>
    /// Visibility of the main window's panels, switched by the layouts.
    /// </summary>
    public class WindowVisibilityViewModel : ViewModelBase, ILayoutPanelsSwitcher
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WindowVisibilityViewModel" /> class: no workflow runs at the start.
        /// </summary>
        public WindowVisibilityViewModel()
        {
            this.WorkflowPanelVisibility = Visibility.Collapsed;
        }

        /// <inheritdoc />
        public bool MainControlsIsExpanded { get => this.Get<bool>(); set => this.Set(value); }

        /// <inheritdoc />
        public bool MicroscopePanelIsExpanded { get => this.Get<bool>(); set => this.Set(value); }

        /// <inheritdoc />
        public Visibility ManualStitchAlignmentVisibility { get => this.Get<Visibility>(); set => this.Set(value); }

        /// <inheritdoc />
        public Visibility HolderAlignmentPaneVisibility { get => this.Get<Visibility>(); set => this.Set(value); }

        /// <inheritdoc />
        public Visibility MicroscopePanelVisibility { get => this.Get<Visibility>(); set => this.Set(value); }

        /// <inheritdoc />
        public Visibility RangeEditPanelVisibility { get => this.Get<Visibility>(); set => this.Set(value); }

        /// <inheritdoc />
        public Visibility ZStackViewerVisibility { get => this.Get<Visibility>(); set => this.Set(value); }

        /// <inheritdoc />
        public Visibility PluginPanelVisibility { get => this.Get<Visibility>(); set => this.Set(value); }

        /// <inheritdoc />
        public Visibility LiveImagingVisibility { get => this.Get<Visibility>(); set => this.Set(value); }

        /// <inheritdoc />
        public Visibility MiniViewerVisibility { get => this.Get<Visibility>(); set => this.Set(value); }

        /// <inheritdoc />
        public Visibility RightPanelVisibility { get => this.Get<Visibility>(); set => this.Set(value); }

        /// <inheritdoc />
        public Visibility MainControlsVisibility { get => this.Get<Visibility>(); set => this.Set(value); }

        /// <inheritdoc />
        public Visibility JobControlVisibility { get => this.Get<Visibility>(); set => this.Set(value); }

        /// <inheritdoc />
        public Visibility MainViewerVisibility { get => this.Get<Visibility>(); set => this.Set(value); }

        /// <summary>Gets or sets the visibility of the workflow panel.</summary>
        public Visibility WorkflowPanelVisibility { get => this.Get<Visibility>(); set => this.Set(value); }

        /// <inheritdoc />
        public bool WorkflowPanelAvailable { get => this.Get<bool>(); set => this.Set(value); }

        /// <inheritdoc />
        public bool MainControlsAvailable { get => this.Get<bool>(); set => this.Set(value); }

        /// <inheritdoc />
        public bool CanChangeProject { get => this.Get<bool>(); set => this.Set(value); }

        /// <inheritdoc />
        public bool SitePanelAllowed { get => this.Get<bool>(); set => this.Set(value); }
    }

    /// <summary>
    /// View model of a viewer.
    /// </summary>
    public class ViewerControlViewModel : ViewModelBase
    {
        /// <summary>Gets or sets the field of view shown.</summary>
        public double CurrentFieldOfView { get => this.Get<double>(); set => this.Set(value); }

        /// <summary>Gets or sets the field of view of the microscope.</summary>
        public double ActualFieldOfView { get => this.Get<double>(); set => this.Set(value); }
    }

    /// <summary>
    /// View model of the action tool box.
    /// </summary>
    public class ActionToolBoxViewModel : ViewModelBase
    {
        /// <summary>Gets or sets a value indicating whether the pyramid manager is busy.</summary>
        public bool IsPyramidManagerBusy { get => this.Get<bool>(); set => this.Set(value); }

        /// <summary>Gets or sets a value indicating whether the stage is moving.</summary>
        public bool IsStageMoving { get => this.Get<bool>(); set => this.Set(value); }

        /// <summary>Gets or sets the viewer the tools act on.</summary>
        public ViewerControlViewModel ViewerControlViewModel { get; set; }

        /// <summary>Gets the command opening the log viewer.</summary>
        public ICommand LaunchLogViewerCommand { get; } = new RelayCommand(() => { });

        /// <summary>Gets the command centering the viewer.</summary>
        public ICommand CenterViewCommand { get; } = new RelayCommand(() => { });

        /// <summary>Gets the command toggling the grid lines.</summary>
        public ICommand ToggleGridLinesCommand { get; } = new RelayCommand(() => { });

        /// <summary>Gets the command hiding all annotations.</summary>
        public ICommand ToggleHideAllAnnotationsCommand { get; } = new RelayCommand(() => { });

        /// <summary>Gets the command resetting the viewer.</summary>
        public ICommand ResetViewCommand { get; } = new RelayCommand(() => { });
    }

    /// <summary>
    /// View model of the viewer tool box.
    /// </summary>
    public class ViewerToolBoxViewModel : ViewModelBase
    {
        /// <summary>Gets or sets the viewer the tools act on.</summary>
        public ViewerControlViewModel ViewerControlViewModel { get; set; }
    }

    /// <summary>
    /// View model of the layer control.
    /// </summary>
    public class LayerControlViewModel : ViewModelBase
    {
        /// <summary>Gets the tile set templates.</summary>
        public TileSetTemplatesViewModel TileSetTemplatesViewModel { get; } = new TileSetTemplatesViewModel();

        /// <summary>Gets the command deselecting the layers.</summary>
        public ICommand DeselectItemsCommand { get; } = new RelayCommand(() => { });
    }

    /// <summary>
    /// View model of the tile alignment.
    /// </summary>
    public class TileAlignmentViewModel : ViewModelBase
    {
        /// <summary>Gets the viewer of the tile alignment.</summary>
        public ViewerControlViewModel ViewerViewModel { get; } = new ViewerControlViewModel();
    }

    /// <summary>
    /// View model of live imaging.
    /// </summary>
    public class LiveImagingViewModel : ViewModelBase
    {
        /// <summary>Gets a value indicating whether live imaging runs.</summary>
        public bool IsLive { get => this.Get<bool>(); private set => this.Set(value); }

        /// <summary>Starts live imaging.</summary>
        public void StartLiveImaging()
        {
            this.IsLive = true;
        }

        /// <summary>Stops live imaging.</summary>
        public void StopLiveImaging()
        {
            this.IsLive = false;
        }
    }
}
