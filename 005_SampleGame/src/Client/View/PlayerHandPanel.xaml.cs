/*
 * A row of three hands from which the player picks one. The first Loaded adds Paper, Rock and
 * Scissors, and a click on one sets PlayerAction. PlayerAction has no backing field: the getter
 * reads the first selected hand, and the setter selects only the matching hand and then raises
 * PlayerActionChanged. GameView subscribes to that event for a single pick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SampleGame.Client.View
{
    public partial class PlayerHandPanel : UserControl
    {
        public PlayerHandPanel()
        {
            InitializeComponent();
            this.Loaded += PlayerHandPanel_Loaded;
        }

        /// <summary>
        /// Hands are added on the first Loaded only, so before it fires PlayerAction reads None and
        /// setting it changes no hand.
        /// </summary>
        void PlayerHandPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribed at once, so loading the control again does not add a second set of
            // hands.
            this.Loaded -= PlayerHandPanel_Loaded;
            handp.Children.Add(new Hand(SampleGameAction.Paper));
            handp.Children.Add(new Hand(SampleGameAction.Rock));
            handp.Children.Add(new Hand(SampleGameAction.Scissors));
            foreach (FrameworkElement fe in handp.Children)
            {
                // A click raises PlayerActionChanged every time, even when the same hand is
                // clicked again.
                fe.MouseLeftButtonDown += (s, arg) =>
                {
                    this.PlayerAction = (s as Hand).HandAction;
                };
            }

        }

        /// <summary>
        /// An explicit backing delegate, so the setter can check for subscribers and invoke them.
        /// </summary>
        private EventHandler _playeractionchanged;
        public event EventHandler PlayerActionChanged {
            add{
                _playeractionchanged += value;
            }
            remove{
                _playeractionchanged -= value;
            }
        }

        public SampleGameAction PlayerAction
        {
            get
            {
                foreach (Hand h in handp.Children)
                {
                    if (h.IsSelected)
                        return h.HandAction;
                }
                return SampleGameAction.None;
            }
            set
            {
                foreach (Hand h in handp.Children)
                {
                    // Setting None deselects every hand, since no hand carries None.
                    if (h.HandAction == value)
                        h.IsSelected = true;
                    else
                        h.IsSelected = false;
                }
                // Raised after every set, whether or not the selection changed.
                if (_playeractionchanged != null)
                    _playeractionchanged(this, new EventArgs());
            }
        }
    }
}
