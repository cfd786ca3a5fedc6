// Stand-in for the Perseus menu processor and the inputs profiles: puts the menu entries of the
// menu container at the menu's named separators, and binds the key gestures of a profile.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Maps.Plugins.Interfaces.Services;

namespace Maps.UI.Views.Utilities
{
    /// <summary>
    /// Adds the menu entries to the main menu and takes them out again.
    /// </summary>
    public static class PerseusMenuProcessor
    {
        private static readonly List<MenuItem> AddedItems = new List<MenuItem>();
        private static IMenuPluginContainer menuPluginContainer;

        /// <summary>Sets the container of the entries.</summary>
        public static void SetMenuPluginContainer(IMenuPluginContainer container)
        {
            menuPluginContainer = container;
        }

        /// <summary>Puts each entry after the separator its section names.</summary>
        public static void ProcessMenu(Menu menu)
        {
            foreach (var parent in menu.Items.OfType<MenuItem>())
            {
                foreach (var separator in parent.Items.OfType<Separator>().Where(s => !string.IsNullOrEmpty(s.Name)).ToList())
                {
                    int index = parent.Items.IndexOf(separator);
                    foreach (var entry in menuPluginContainer.Entries.Where(e => e.Section == separator.Name))
                    {
                        var item = new MenuItem { Header = entry.Header, Command = entry.Command };
                        parent.Items.Insert(++index, item);
                        AddedItems.Add(item);
                    }
                }
            }
        }

        /// <summary>Takes the entries out of the menu.</summary>
        public static void UnprocessMenu(Menu menu)
        {
            foreach (var parent in menu.Items.OfType<MenuItem>())
            {
                foreach (var item in parent.Items.OfType<MenuItem>().Where(AddedItems.Contains).ToList())
                {
                    parent.Items.Remove(item);
                    AddedItems.Remove(item);
                }
            }
        }
    }
}

namespace Fei.Applications.Perseus.Configuration.InputsProfiles
{
    /// <summary>The key gestures of a profile.</summary>
    public class InputsProfil
    {
        /// <summary>Gets or sets the gesture opening the logs.</summary>
        public string OpenLogs { get; set; }

        /// <summary>Gets or sets the gesture centering the view.</summary>
        public string CenterLayerView { get; set; }

        /// <summary>Gets or sets the gesture toggling the grid lines.</summary>
        public string ToggleGridLines { get; set; }

        /// <summary>Gets or sets the gesture opening the project folder.</summary>
        public string OpenProjectFolder { get; set; }

        /// <summary>Gets or sets the gesture opening the user guide.</summary>
        public string OpenUserGuide { get; set; }

        /// <summary>Gets or sets the gesture saving a screenshot.</summary>
        public string SaveScreenshot { get; set; }

        /// <summary>Gets or sets the gesture hiding all annotations.</summary>
        public string HideAllAnnotations { get; set; }

        /// <summary>Gets or sets the gesture showing all.</summary>
        public string ViewAll { get; set; }

        /// <summary>Gets or sets the gesture selecting nothing.</summary>
        public string SelectNone { get; set; }
    }

    /// <summary>The inputs profiles.</summary>
    public class InputsSettings
    {
        /// <summary>Gets the profiles by number.</summary>
        public Dictionary<int, InputsProfil> StandardInputs { get; } = new Dictionary<int, InputsProfil>();
    }

    /// <summary>
    /// Reads the inputs profiles and binds their gestures.
    /// </summary>
    public static class InputsHelper
    {
        /// <summary>Gets the inputs profiles: the standard profile 0.</summary>
        public static InputsSettings GetInputsSettings()
        {
            var settings = new InputsSettings();
            settings.StandardInputs[0] = new InputsProfil
            {
                OpenLogs = "Ctrl+Shift+L",
                CenterLayerView = "Ctrl+E",
                ToggleGridLines = "Ctrl+G",
                OpenProjectFolder = "Ctrl+Shift+O",
                OpenUserGuide = "F1",
                SaveScreenshot = "Ctrl+Shift+S",
                HideAllAnnotations = "Ctrl+H",
                ViewAll = "Home",
                SelectNone = "Escape",
            };
            return settings;
        }

        /// <summary>Binds a command to a key gesture such as "Ctrl+G".</summary>
        public static void BindCommandGesture(InputBindingCollection bindings, ICommand command, string gesture)
        {
            if (!string.IsNullOrEmpty(gesture))
            {
                bindings.Add(new KeyBinding(command, (KeyGesture)new KeyGestureConverter().ConvertFromInvariantString(gesture)));
            }
        }
    }
}
