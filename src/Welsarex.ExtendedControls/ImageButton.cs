/*
 * A WPF Button that exposes two image sources, an image size, two border brushes and a toggle
 * state as dependency properties, so they can be set and bound from XAML. Pressing drives the
 * toggle: when IsToggle is true, each change of IsPress to true flips IsChecked. Releases, and
 * buttons that are not toggles, leave IsChecked alone. The static constructor points WPF at a
 * default style keyed by this type, so the control's look comes from that style rather than from
 * Button's.
 */
namespace Welsarex.ExtendedControls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class ImageButton : Button
    {
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(ImageSource), typeof(ImageButton), new PropertyMetadata(null));
        public static readonly DependencyProperty ImageInvProperty = DependencyProperty.Register("ImageInv", typeof(ImageSource), typeof(ImageButton), new PropertyMetadata(null));

        /// <summary>
        /// Both size defaults are NaN rather than 0; when bound to a Width or Height, NaN lets WPF
        /// layout size the element from its content instead of collapsing it.
        /// </summary>
        public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register("ImageHeight", typeof(double), typeof(ImageButton), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register("ImageWidth", typeof(double), typeof(ImageButton), new PropertyMetadata(double.NaN));

        /// <summary>
        /// Each brush default is created once, when the type loads, and that one brush instance is
        /// the default shared by every ImageButton that does not set its own.
        /// </summary>
        public static readonly DependencyProperty HooverBorderColorProperty = DependencyProperty.Register("HooverBorderColor", typeof(Brush), typeof(ImageButton), new PropertyMetadata(new BrushConverter().ConvertFromString("#FF0083DE")));
        public static readonly DependencyProperty PressBorderColorProperty = DependencyProperty.Register("PressBorderColor", typeof(Brush), typeof(ImageButton), new PropertyMetadata(new BrushConverter().ConvertFromString("#FF0083DE")));
        public static readonly DependencyProperty IsToggleProperty = DependencyProperty.Register("IsToggle", typeof(bool), typeof(ImageButton), new PropertyMetadata(false));
        /// <summary>
        /// No default value is given here, so IsPress starts at the bool default, false; its
        /// callback is what turns presses into IsChecked changes.
        /// </summary>
        public static readonly DependencyProperty IsPressProperty = DependencyProperty.Register("IsPress", typeof(bool), typeof(ImageButton), new PropertyMetadata(onIsPressChangedCallback));
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(ImageButton), new PropertyMetadata(false));

        public ImageSource Image
        {
            get
            {
                return (ImageSource)GetValue(ImageProperty);
            }

            set
            {
                SetValue(ImageProperty, value);
            }
        }

        public ImageSource ImageInv
        {
            get
            {
                return (ImageSource)GetValue(ImageInvProperty);
            }

            set
            {
                SetValue(ImageInvProperty, value);
            }
        }

        public double ImageHeight
        {
            get
            {
                return (double)GetValue(ImageHeightProperty);
            }

            set
            {
                SetValue(ImageHeightProperty, value);
            }
        }

        public double ImageWidth
        {
            get
            {
                return (double)GetValue(ImageWidthProperty);
            }

            set
            {
                SetValue(ImageWidthProperty, value);
            }
        }

        public Brush HooverBorderColor
        {
            get
            {
                return (Brush)GetValue(HooverBorderColorProperty);
            }

            set
            {
                SetValue(HooverBorderColorProperty, value);
            }
        }

        public Brush PressBorderColor
        {
            get
            {
                return (Brush)GetValue(PressBorderColorProperty);
            }

            set
            {
                SetValue(PressBorderColorProperty, value);
            }
        }

        public bool IsToggle
        {
            get
            {
                return (bool)GetValue(IsToggleProperty);
            }

            set
            {
                SetValue(IsToggleProperty, value);
            }
        }

        public bool IsPress
        {
            get
            {
                return (bool)GetValue(IsPressProperty);
            }

            set
            {
                SetValue(IsPressProperty, value);
            }
        }

        public bool IsChecked
        {
            get
            {
                return (bool)GetValue(IsCheckedProperty);
            }

            set
            {
                SetValue(IsCheckedProperty, value);
            }
        }

        /// <summary>
        /// Overriding the default style key makes WPF look up this control's theme style by the
        /// ImageButton type; without it the control would be drawn with the plain Button style.
        /// </summary>
        static ImageButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
        }

        /// <summary>
        /// Runs on every IsPress change. Example with IsToggle true and IsChecked false: IsPress
        /// false to true sets IsChecked to true, true to false does nothing, and the next false to
        /// true sets it back to false.
        /// </summary>
        private static void onIsPressChangedCallback(DependencyObject dobj, DependencyPropertyChangedEventArgs args)
        {
            ImageButton imgBtn = dobj as ImageButton;
            // A button that is not a toggle never touches IsChecked, whatever IsPress does.
            if (imgBtn == null || !imgBtn.IsToggle)
            {
                return;
            }

            // Only the rising edge counts, so a release cannot flip the state a second time.
            if (!(bool)args.NewValue)
            {
                return;
            }

            imgBtn.IsChecked = !imgBtn.IsChecked;
        }
    }
}
