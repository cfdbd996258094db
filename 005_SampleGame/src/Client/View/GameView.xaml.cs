using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SampleGame.Client.View
{
    public partial class GameView : UserControl
    {
        public GameView()
        {
            InitializeComponent();
        }
        Action<SampleGameAction> _playeraction;
        /// <summary>
        /// Subscribes for a single pick; a handler left by an earlier call is removed first, so one
        /// pick sends one choice however often this is called.
        /// </summary>
        public void RequireAction(Action<SampleGameAction> playeraction)
        {
            _playeraction = playeraction;
            playeraPanel.PlayerActionChanged -= playeraPanel_PlayerActionChanged;
            playeraPanel.PlayerActionChanged += playeraPanel_PlayerActionChanged;
        }

        void playeraPanel_PlayerActionChanged(object sender, EventArgs e)
        {
            // Unsubscribing first makes this a one-shot response, so later clicks in the same
            // round send nothing.
            playeraPanel.PlayerActionChanged -= playeraPanel_PlayerActionChanged;
            _playeraction(playeraPanel.PlayerAction);
        }
    }
}
