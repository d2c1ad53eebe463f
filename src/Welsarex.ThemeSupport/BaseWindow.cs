/*
 * Gives each window a fixed font, a blue one-pixel border and title bar colors, and merges the
 * Customizations.xaml resources into its own resources. Activation events swap the icon template
 * between the active and inactive resource entries. Loaded sets the icon and a title bar height
 * converted from device pixels, which needs the window's presentation source to exist.
 */
using MahApps.Metro.Controls;
using System;
using System.Windows;
using System.Windows.Media;

namespace Welsarex.ThemeSupport
{
    /// <summary>
    /// Window base to handle theme and colors
    /// </summary>
    public class BaseWindow : MetroWindow
    {
        /// <summary>
        /// Create a theme for this Window
        /// </summary>
        public BaseWindow()
        {
            FontFamily = new FontFamily("Segoe UI");
            // alle gebruikte metro Window parameters
            BorderBrush = (Brush)brushConverter.ConvertFrom("#0874aa");
            BorderThickness = new Thickness(1);
            WindowTitleBrush = (Brush)brushConverter.ConvertFrom("#0874aa");
            NonActiveWindowTitleBrush = (Brush)brushConverter.ConvertFrom("#6f7785");

            // Loaded runs once the window has a presentation source, which PixelsToWpfUnits needs.
            Loaded += BaseWindow_Loaded;
            Activated += BaseWindow_Activated;
            Deactivated += BaseWindow_Deactivated;

            var dictionary = new ResourceDictionary();
            dictionary.Source = new Uri("pack://application:,,,/Welsarex.ThemeSupport;component/Customizations.xaml");
            // Added before any handler runs, so the Resources lookups by key below find their
            // entries through the merged dictionaries.
            Resources.MergedDictionaries.Add(dictionary);
        }

        private void BaseWindow_Deactivated(object sender, EventArgs e)
        {
            // icon aanpassen
            IconTemplate = (DataTemplate)Resources["InactiveWindowIconTemplate"];
        }

        private void BaseWindow_Activated(object sender, EventArgs e)
        {
            // icon aanpassen
            IconTemplate = (DataTemplate)Resources["ActiveWindowIconTemplate"];
        }

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // At 150% scaling the device-to-WPF transform divides by 1.5, so 31 pixels become
            // about 20.67 units, which the int cast cuts to 20.
            double titlebarHeight = PixelsToWpfUnits(31);
            TitlebarHeight = (int)titlebarHeight;

            // icon aanpassen
            Icon = (ImageSource)Resources["AAActiveIcon"];
            IconTemplate = (DataTemplate)Resources["ActiveWindowIconTemplate"];
        }

        /// <summary>
        /// custom titlebarhoogte mogelijk maken
        /// </summary>
        /// <param name="pixels"></param>
        /// <returns></returns>
        private double PixelsToWpfUnits(double pixels)
        {
            return PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice.Transform(new Point(pixels, pixels)).Y;
        }

        /// <summary>
        /// Static and shared by all windows; its initializer runs before the first constructor uses
        /// it.
        /// </summary>
        static BrushConverter brushConverter = new BrushConverter();
    }
}
