/*
 * Describes one tab of the general settings view by name, title, label, icon and content. The
 * content is a user control that announces edits through OnSettingsChanged and offers Save and
 * Cancel overrides, both of which do nothing by default.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace Interfaces
{
    public class GeneralSettingsSubTab
    {
        public String Name { get; private set; }
        public String Title { get; private set; }
        public String Label { get; private set; }
        public ImageSource Icon { get; private set; }
        public PersistentUserControl Content { get; private set; }

        /// <summary>
        /// Every member is assigned once here; the properties have private setters.
        /// </summary>
        public GeneralSettingsSubTab(String name, String title, String label, ImageSource icon, PersistentUserControl content)
        {
            Name = name;
            Title = title;
            Label = label;
            Icon = icon;
            Content = content;
        }
    }

    public class PersistentUserControl : System.Windows.Controls.UserControl
    {
        public event EventHandler<System.Windows.RoutedEventArgs> OnSettingsChanged;

        /// <summary>
        /// Raises OnSettingsChanged with fresh RoutedEventArgs and this control as the sender. When
        /// there are no subscribers, nothing happens.
        /// </summary>
        public void RaiseSettingsChanged()
        {           
            if (OnSettingsChanged != null)
                OnSettingsChanged(this, new System.Windows.RoutedEventArgs());
        }

        #region VIRTUAL METHODS

        /// <summary>
        /// Save method
        /// </summary>
        public virtual void Save()
        {            
        }

        /// <summary>
        /// Cancel method
        /// </summary>
        public virtual void Cancel()
        {            
        }

        #endregion
    }
}
