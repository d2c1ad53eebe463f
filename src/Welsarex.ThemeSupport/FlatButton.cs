using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Welsarex.ThemeSupport
{
    /// <summary>
    /// Eigen button-object dat ook IsChecked kan hebben
    /// We gebruiken dit voor menu-buttons aan de linkerkant
    /// </summary>
    public class FlatButton : Button, INotifyPropertyChanged
    {
        /// <summary>
        /// The property-changed callback forwards each IsChecked change to PropertyChanged, so
        /// bindings that watch INotifyPropertyChanged also see changes made through the dependency
        /// property.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(FlatButton), new PropertyMetadata(false, (s, e) => (s as FlatButton)?.OnPropertyChanged(e.Property.Name)));
        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }

        public static readonly DependencyProperty ContentCheckedProperty = DependencyProperty.Register("ContentChecked", typeof(object), typeof(FlatButton), new PropertyMetadata(null));
        public object ContentChecked { get => GetValue(ContentCheckedProperty); set => SetValue(ContentCheckedProperty, value); }

        public static readonly DependencyProperty BackgroundHoverProperty = DependencyProperty.Register("BackgroundHover", typeof(Brush), typeof(FlatButton), new PropertyMetadata(null));
        public Brush BackgroundHover { get => (Brush)GetValue(BackgroundHoverProperty); set => SetValue(BackgroundHoverProperty, value); }

        public static readonly DependencyProperty BackgroundCheckedProperty = DependencyProperty.Register("BackgroundChecked", typeof(Brush), typeof(FlatButton), new PropertyMetadata(null));
        public Brush BackgroundChecked { get => (Brush)GetValue(BackgroundCheckedProperty); set => SetValue(BackgroundCheckedProperty, value); }

        public static readonly DependencyProperty BackgroundCheckedHoverProperty = DependencyProperty.Register("BackgroundCheckedHover", typeof(Brush), typeof(FlatButton), new PropertyMetadata(null));
        public Brush BackgroundCheckedHover { get => (Brush)GetValue(BackgroundCheckedHoverProperty); set => SetValue(BackgroundCheckedHoverProperty, value); }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Om lijstitems te kunnen selecteren bij een 'lost focus' (move outside) die vanzelf wordt uitgevoerd bij 'mouse down'.
        /// Eerst valt een button uit focus, voordat het geselecteerd wordt
        /// </summary>
        private DateTime? ignoreDeadline = null;

        /// <summary>
        /// Zie note aan property declaratie
        /// </summary>
        public void SetIgnoreDeadline()
        {
            // This opens a 100 ms window during which mouse-out handling is skipped. It covers the
            // focus loss that mouse down causes before the item becomes selected. Calling it again
            // moves the deadline forward and does not add to it.
            ignoreDeadline = DateTime.Now.AddMilliseconds(100);
        }
        
        /// <summary>
        /// Geeft aan of de control 'mouse-out' events mag negeren.
        /// </summary>
        public bool ShouldIgnore
        {
            // This is false before SetIgnoreDeadline is first called and again once the deadline
            // passes. It uses local wall-clock time, so a clock change during those 100 ms alters
            // the result.
            get
            {
                return (ignoreDeadline.HasValue && DateTime.Now < ignoreDeadline);
            }
        }

        /// <summary>
        /// When the name comes from the IsChecked callback, the registered name "IsChecked" is
        /// passed explicitly, so CallerMemberName does not apply there.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "") => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
