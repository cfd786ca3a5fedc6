using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using Maps.Plugins.Interfaces.Services.DialogFactoryService.Dialogs;
using Maps.UI.ViewModels;
using UnifiedUI.Controls;
using MessageDialog = Maps.Plugins.Interfaces.Services.DialogFactoryService.Dialogs.MessageDialog;

namespace Maps
{
    /// <summary>
    /// Interaction logic for MessageBoxView.xaml
    /// </summary>
    public partial class MessageBoxDialog : UUIModal, IDisposable
    {
        private readonly Timer timer = new Timer();

        private bool disposedValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBoxDialog" /> class.
        /// </summary>
        public MessageBoxDialog()
        {
            Topmost = ViewModelBase.UseTopMostDialogs;
            InitializeComponent();
            timer.Tick += timer_Tick;
        }

        /// <summary>
        ///  When the timer for the closing of the window is ticked, the window should close.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            Hide();
        }

        private void MessageBoxView_ViewDone(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Shows the specified message box.
        /// </summary>
        /// <param name="owner">Owner-Window</param>
        /// <param name="message">The message box message to be displayed.</param>
        /// <param name="caption">The message box caption to be displayed.</param>
        /// <param name="buttons">The message box buttons to be displayed.</param>
        /// <param name="image">The message box image to be displayed.</param>
        /// <param name="customMessageButtons">The customized message buttons to be displayed.</param>
        /// <returns>The button that was clicked bz user (by default this is <see cref="MessageDialog.Result.None"/>.</returns>
        public static MessageDialog.Result Show(Window owner, string message, string caption, MessageDialog.ButtonPreset buttons, MessageDialog.DialogIcon image, IList<MessageBoxViewButton> customMessageButtons = null)
        {
            return Show(owner, message, caption, buttons, image, null, TimeSpan.Zero, customMessageButtons);
        }

        public static MessageDialog.Result Show(Window owner, string message, string caption, MessageDialog.ButtonPreset buttons, MessageDialog.DialogIcon image, string customImageSource, TimeSpan timeSpan, IList<MessageBoxViewButton> customMessageButtons = null)
        {
            var model = new MessageBoxViewModel();
            model.Text = message;
            model.Buttons = buttons;
            if (customMessageButtons != null)
            {
                foreach (var button in customMessageButtons)
                {
                    model.AddCustomButton(button);
                }
            }
            model.Image = image;
            model.CustomImageSource = customImageSource;

            using (var messageBox = new MessageBoxDialog() { DataContext = model, Owner = owner, Title = caption })
            {
                messageBox.Topmost = true;
                messageBox.Activate();

                messageBox.ShowDialog(timeSpan);
                return model.DialogResult;
            }
        }

        /// <summary>
        /// Shows the specified message box.
        /// </summary>
        /// <param name="owner">Owner-Window.</param>
        /// <param name="message">The message box message to be displayed.</param>
        /// <param name="caption">The message box caption to be displayed.</param>
        /// <param name="buttons">The message box buttons to be displayed.</param>
        /// <param name="image">The message box image to be displayed.</param>
        /// <param name="customImageSource">The source url for the custom image to be displayed.</param>
        /// <param name="timeSpan">Period after which the message box dialog will close. <see cref="TimeSpan.Zero"/> for infinite.</param>
        /// <param name="showNotAgain">Show checkbox if "don't show again".</param>
        /// <param name="notAgain">if set to <c>false</c>, display that message again.</param>
        /// <param name="customMessageButtons">The customized message buttons to be displayed.</param>
        /// <returns>
        /// The button that was clicked. If user did not interrupt than
        /// <see cref="MessageDialog.Result.None" />
        /// </returns>
        public static MessageDialog.Result Show(Window owner, string message, string caption, MessageDialog.ButtonPreset buttons, MessageDialog.DialogIcon image, string customImageSource, TimeSpan timeSpan, bool showNotAgain, ref bool notAgain, IList<MessageBoxViewButton> customMessageButtons = null)
        {
            var model = new MessageBoxViewModel();
            model.Text = message;
            model.Buttons = buttons;
            if (customMessageButtons != null)
            {
                foreach (var button in customMessageButtons)
                {
                    model.AddCustomButton(button);
                }
            }
            model.Image = image;
            model.CustomImageSource = customImageSource;
            model.ShowNotAgain = showNotAgain;
            model.NotAgain = notAgain;

            using (var messageBox = new MessageBoxDialog() { DataContext = model, Owner = owner, Title = caption })
            {
                messageBox.ShowDialog(timeSpan);
                notAgain = model.NotAgain;

                return model.DialogResult;
            }
        }

        private void ShowDialog(TimeSpan timeSpan)
        {
            var empty = TimeSpan.Zero;
            if (!empty.Equals(timeSpan))
            {
                timer.Interval = (int)timeSpan.TotalMilliseconds;
                timer.Start();
            }
            ShowDialog();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.timer.Dispose();
                }

                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
