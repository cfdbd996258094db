/*
 * Event data for GameBase.GameEnded, holding a game result and a room; GameBase fills only Result,
 * so GameRoom stays null.
 */
using System;
using OnlineGameLibrary.Contract;

namespace OnlineGameLibrary.Game
{
    public class GameEndEventArgs : EventArgs
    {
        private GameRoom _gameroom;

        public GameRoom GameRoom
        {
            get { return _gameroom; }
            set { _gameroom = value; }
        }

        private GameResult _result;

        public GameResult Result
        {
            get { return _result; }
            set { _result = value; }
        }
    }
}
