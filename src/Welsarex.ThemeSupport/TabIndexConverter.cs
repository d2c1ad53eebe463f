/*
 * Classifies a TabItem by its position among the visible tabs of its tab control, giving "First",
 * "Last" or an empty string, and supports binding in one direction only.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Welsarex.ThemeSupport
{
    /// <summary>
    /// TabIndexConverter
    /// </summary>
    public class TabIndexConverter : IValueConverter
    {
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var tabItem = value as TabItem;
            var tabControl = ItemsControl.ItemsControlFromItemContainer(tabItem);
            // Hidden tabs are left out. With tabs A, B (hidden), C and D, A gets "First", C gets
            // an empty string and D gets "Last". Every container must be a TabItem, or Cast
            // throws.
            var items = tabControl.ItemContainerGenerator.Items.Cast<TabItem>().Where(x => x.Visibility == Visibility.Visible).ToList();
            int numberOfItems = items.Count();
            var currentIndex = items.IndexOf(tabItem);
            // Checked first, so a single visible tab counts as "First", not "Last".
            if (currentIndex == 0)
            {
                return "First";
            }
            if ((numberOfItems - 1) == currentIndex)
            {
                return "Last";
            }
            return "";
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding back is not supported; returning UnsetValue leaves the source unchanged.
            return DependencyProperty.UnsetValue;
        }
    }
}
