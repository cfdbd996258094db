/*
 * Shows a player's marker, coloured by PuppetColor and placed inside its parent by Position. Both
 * are dependency properties whose change callbacks act on the control directly: a colour change
 * repaints the path, and a direction change sets the control's vertical and horizontal alignment.
 * Because the callbacks run only on change, the default values leave the path fill and alignment
 * as the XAML defines them until a value is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using RalleRix.Logic;

namespace KaKaSongGame
{
    public partial class PlayerPin : UserControl
    {
        public PlayerPin()
        {
            InitializeComponent();
        }
        public Color PuppetColor
        {
            // The getter casts the stored value back to Color; values that arrive through binding
            // or animation go through the same registered callback as direct sets.
            get { return (Color)GetValue(PuppetColorProperty); }
            set { SetValue(PuppetColorProperty, value); }
        }

        public OpenDirection Position
        {
            // Setting the same direction again does not run the callback, so alignment changed in
            // some other way stays until a different direction is set.
            get { return (OpenDirection)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }
        // Using a DependencyProperty as the backing store for PuppetColor.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PuppetColorProperty =
            DependencyProperty.Register("PuppetColor", typeof(Color),
            typeof(PlayerPin), new PropertyMetadata((s, e) =>
                  {
                      (s as PlayerPin).path.Fill = new SolidColorBrush((Color)e.NewValue);
                  }));

        // Using a DependencyProperty as the backing store for Position.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(OpenDirection),
            typeof(PlayerPin), new PropertyMetadata((o, e) =>
                 {
                     var pin = o as PlayerPin;
                     // Directions other than the five handled below leave both alignments as they
                     // were.
                     switch ((OpenDirection)e.NewValue)
                     {
                         // Center centres the pin on both axes; each compass value pins one edge
                         // and centres the other axis.
                         case OpenDirection.Center:
                             pin.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                             pin.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                             break;
                         case OpenDirection.Left:
                             pin.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                             pin.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                             break;
                         case OpenDirection.Top:
                             pin.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                             pin.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                             break;
                         case OpenDirection.Right:
                             pin.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                             pin.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                             break;
                         case OpenDirection.Bottom:
                             pin.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                             pin.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                             break;
                     }
                 }));
    }
}
