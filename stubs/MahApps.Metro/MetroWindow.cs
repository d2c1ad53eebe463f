// Stand-in for MahApps.Metro's MetroWindow, which is not served here: a plain Window that holds
// the four title-bar settings BaseWindow sets. It draws no title bar of its own.
using System.Windows;
using System.Windows.Media;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public Brush WindowTitleBrush { get; set; }

        public Brush NonActiveWindowTitleBrush { get; set; }

        public DataTemplate IconTemplate { get; set; }

        public int TitlebarHeight { get; set; }
    }
}
