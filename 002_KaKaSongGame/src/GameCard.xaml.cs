/*
 * Shows one game card as an image and lets a click rotate it clockwise. Setting CardData loads the
 * image, applies the card's stored rotation and turns rotation off, so callers that want
 * click-to-rotate must set CanRotate to true after assigning the card. A mouse press and release
 * at the same point count as a click; that calls Rotate, which steps CardData.Rotation and plays
 * the clockwise storyboard. Highlight plays a storyboard for a given number of seconds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using RalleRix.Logic;
using KaKaSongGame.CtrlEx;

namespace KaKaSongGame
{
    /// <summary>
    /// GameCard shows a single Carcasonne card, also supports clockwise rotate on click
    /// </summary>
    public partial class GameCard : UserControl
    {
        public GameCard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Highlight the card
        /// </summary>
        /// <param name="secs">total seconds</param>
        public void Highlight(int secs)
        {
            // The storyboard runs until the delayed callback below stops it; calling Highlight
            // again restarts it and schedules another stop.
            highlightsb.Begin();
        
            // MyTimer.DelayExcute gets the stop action and a delay of secs seconds, so
            // Highlight(3) starts the storyboard now and asks for it to stop after three seconds.
            MyTimer.DelayExcute(TimeSpan.FromSeconds(secs), () => { highlightsb.Stop(); });
        }

        /// <summary>
        /// The change callback runs only when a new value is set, so the image is built once per
        /// CardData assignment and not for the default.
        /// </summary>
        public static readonly DependencyProperty CardDataProperty =
            DependencyProperty.Register("CardData", typeof(CardInMap),
            typeof(GameCard), new PropertyMetadata((s, e) =>
            {
                var owner = s as GameCard;
                var data = e.NewValue as CardInMap;
                // A null value is ignored, so the image and angle from the previous card stay on
                // screen.
                if (data != null)
                    owner.InitView(data);
            }));

        public CardInMap CardData
        {
            get { return (CardInMap)GetValue(CardDataProperty); }
            set { SetValue(CardDataProperty, value); }
        }

        private void InitView(CardInMap cardim)
        {
            // The file name joins the card's castle and road values, each written by
            // Byte4ToString, with an underscore and a .jpg extension, under the CardImages
            // resource folder.
            string imgpath = "/KaKaSongGame.Client;component/CardImages/" + Byte4ToString(cardim.Card.CastleData) + "_" + Byte4ToString(cardim.Card.RoadData) + ".jpg";
            img1.Source = new BitmapImage(new Uri(imgpath, UriKind.Relative));
            (img1.RenderTransform as System.Windows.Media.RotateTransform).Angle = AngleTransform(cardim.Rotation);
           
           
            // Every new card starts locked, so a stray click cannot rotate it until CanRotate is
            // set again.
            CanRotate = false;
        }

        /// <summary>
        /// Writes the value as lowercase hex, left-padded with zeros to eight digits and prefixed
        /// with "0x": 255 gives "ff", then "0x000000ff". A negative value already formats to eight
        /// hex digits, so the loop adds nothing.
        /// </summary>
        private string Byte4ToString(int intvalue)
        {
            string str = intvalue.ToString("X").ToLower();

            for (int i = str.Length; i < 8; i++)
            {
                str = str.Insert(0, "0");
            }
            return "0x" + str;
        }

        /// <summary>
        /// Turns the rotation enum into degrees for the image's RotateTransform; any value outside
        /// the four cases gives 0.
        /// </summary>
        private int AngleTransform(RotationDegree d)
        {

            int angle=0;

            switch (d)
            {
                case RotationDegree.D0:
                    angle = 0;
                    break;
                case RotationDegree.D90:
                    angle = 90;
                    break;
                case RotationDegree.D180:
                    angle = 180;
                    break;
                case RotationDegree.D270:
                    angle = 270;
                    break;
            }

            return angle;
            
        }
       
        /// <summary>
        /// Pointer position at the last left-button press, measured relative to the parent element.
        /// </summary>
        private Point pos = new Point();
        private void LayoutRoot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (sender as FrameworkElement).CaptureMouse();
            // Capturing the mouse makes sure the matching button-up reaches this handler even if
            // the pointer has left the card.
            pos = e.GetPosition(this.Parent as FrameworkElement);
        }

        private void LayoutRoot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (sender as FrameworkElement).ReleaseMouseCapture();
            Point mouseup;
            mouseup = e.GetPosition(this.Parent as FrameworkElement);
            // Only an exact match counts as a click; any movement between press and release, even
            // one pixel, is treated as a drag and does not rotate.
            if (pos.X == mouseup.X && pos.Y == mouseup.Y)
            {
                this.Rotate();

            }
        }

        /// <summary>
        /// Backing field for CanRotate; false until a caller sets it, and reset to false by
        /// InitView.
        /// </summary>
        bool canrotate=false;
        public bool CanRotate {
            get { return canrotate; }
            set { canrotate = value; }
        }
        private void Rotate()
        {
            if (CanRotate)
            {

                // Adds one step and wraps with modulo 4, so the value after 3 becomes 0; only the
                // data and the storyboard change here, not the image's transform angle.
                CardData.Rotation=(RotationDegree)(((int)CardData.Rotation + 1) % 4);
                clockwiseSB.Begin();
            }
        }    
    }
}
