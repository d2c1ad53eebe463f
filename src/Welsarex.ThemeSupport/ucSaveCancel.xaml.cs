using Welsarex.Language;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Welsarex.ThemeSupport
{
    /// <summary>
    /// Contains a Save and Cancel button
    /// </summary>
    public partial class ucSaveCancel : UserControl
    {
        /// <summary>
        /// ucSaveCancel
        /// </summary>
        public ucSaveCancel()
        {
            InitializeComponent();
            // The second argument is the text used when no translation is found for the key.
            this.btnSave.Content = LangManager.GetValue("BUTTON_SAVE", "Save");
            this.btnCancel.Content = LangManager.GetValue("BUTTON_CANCEL", "Cancel");
        }

        /// <summary>
        /// Event for Save
        /// </summary>
        public event EventHandler<EventArgs> Saved;

        /// <summary>
        /// Event for Cancel
        /// </summary>
        public event EventHandler<EventArgs> Canceled;

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Both events are raised with no arguments. Closing or persisting is left to the
            // subscribers, and nothing happens if there are none.
            Saved?.Invoke(this, EventArgs.Empty);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Canceled?.Invoke(this, EventArgs.Empty);
        }
    }
}
