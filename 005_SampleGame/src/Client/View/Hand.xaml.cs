/*
 * A single selectable hand card. The constructor loads its picture from a relative path built from
 * the action name, and the change callback of the IsSelected dependency property moves the card
 * and shows or hides an overlay.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SampleGame.Client.View
{
    public partial class Hand : UserControl
    {
        public Hand(SampleGameAction handaction)
        {
            InitializeComponent();
            this.HandAction = handaction;
            // For example, Rock gives /images/Rock.jpg.
            this.handimg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(String.Format("/images/{0}.jpg", handaction.ToString()),UriKind.Relative));
        }
        private SampleGameAction _handaction;
        public SampleGameAction HandAction { get { return _handaction; } private set { _handaction = value; } }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(Hand), new PropertyMetadata(
                (o, e) => {
                    Hand h = o as Hand;
                    bool selected = (bool)e.NewValue;
                    // Selected raises the card 100 pixels and shows a 0.4 opacity overlay;
                    // unselected puts it back at 0 and makes the overlay transparent.
                    if (selected)
                    {
                        (h.LayoutRoot.RenderTransform as TranslateTransform).Y = -100;
                        h.selectrt.Opacity = 0.4;
                    }
                    else
                    {
                        (h.LayoutRoot.RenderTransform as TranslateTransform).Y = 0;
                        h.selectrt.Opacity = 0;
                    }
                }));

    }
}
