/*
 * Client side of a rock, paper, scissors game built on GameBase. GameStart creates the GameView
 * before the base start runs, and each incoming message is matched by action to update that view.
 * GAME_BEGIN clears both panels. REQUEST_ACTION asks the local player to pick a hand and sends the
 * pick back as RESPONSE_ACTION. GAME_RESULT shows the result text. Game-wide messages go through
 * the same handler before the base class sees them.
 */
using System;
using OnlineGameLibrary.Game;
using System.ServiceModel.Channels;
using SampleGame.Client.View;

using OnlineGameLibrary.MessageEx;
using OnlineGameLibrary.Contract;
using System.Windows;

namespace SampleGame.Client
{
    public class SampleGame1 : GameBase
    {
        public SampleGame1(GameRoom gameroom, Player curplayer, IPlayerDuplexChannel channel) : base(gameroom, curplayer, channel) { }

        private GameView _gameui;

        public override void GameEnd()
        {
        }

        public override System.Windows.FrameworkElement GameUI
        {
            get
            {
                return _gameui;
            }
            protected set
            {
                // A value that is not a GameView is stored as null.
                _gameui = value as GameView;
            }
        }

        /// <summary>
        /// Reads _gameui, so GameStart must have run first; PlayerID is not used.
        /// </summary>
        public override void onPlayerAction(string PlayerID, DateTime duetime, Message message)
        {
            string action = MessageUtil.GetAction(message);
            if (action == SampleGameMessageDefines.GAME_BEGIN.Action)
            {
                _gameui.playeraPanel.PlayerAction = SampleGameAction.None;
                _gameui.playerbPanel.PlayerAction = SampleGameAction.None;
                _gameui.msgtb.Text = "Begin";
            }
            else if (action == SampleGameMessageDefines.REQUEST_ACTION.Action)
            {
                _gameui.msgtb.Text = "Show Hand!";
                // The callback runs when the local player picks a hand, and the chosen action
                // becomes the message body.
                _gameui.RequireAction( ga => {
                    Message gm = MessageUtil.CreateMessage(SampleGameMessageDefines.RESPONSE_ACTION, ga);
                    SendMessageToGameServer(gm);
                });
            }
            else if (action == SampleGameMessageDefines.GAME_RESULT.Action)
            {
                SampleGameResult result = MessageUtil.GetMessage(SampleGameMessageDefines.GAME_RESULT, message).MessageBodyContent as SampleGameResult;
                _gameui.msgtb.Text = result.Result;
            }
        }

        /// <summary>
        /// GAME_RESULT comes with no audience, so it is handled here as for a player.
        /// </summary>
        public override void onGameAction(DateTime duetime, Message msg)
        {
            onPlayerAction(null, duetime, msg);
            base.onGameAction(duetime, msg);
        }

        public override void onPlayerLeave(string PlayerID)
        {
        }

        public override void GameStart()
        {
            // The view is created here, not in the constructor, so it exists before base.GameStart
            // runs.
            GameUI = new GameView();
            base.GameStart();
        }
    }
}
