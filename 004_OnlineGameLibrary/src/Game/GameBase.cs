/*
 * Base for a client-side game that holds the room, the local player and a duplex channel to the
 * server. After GameStart subscribes to the channel, messages whose scope is the game namespace
 * reach onMessageReceived, which splits them into game-wide or per-player calls. A GAME_END action
 * calls GameEnd and then raises GameEnded. DisposeGame unsubscribes once and drops the channel,
 * after which sends are skipped.
 */
using System;
using System.Collections.Generic;
using OnlineGameLibrary.Contract;
using System.ServiceModel.Channels;
using OnlineGameLibrary.MessageEx;
using System.Windows;

namespace OnlineGameLibrary.Game
{
    public abstract class GameBase
    {
        protected GameRoom GameRoom;

        protected Player CurrentPlayer;

        private IPlayerDuplexChannel _serviceproxy;

        #region 游戏结束事件
        /// <summary>
        /// 当服务器宣布游戏结束时所引发的事件
        /// </summary>
        public event EventHandler<GameEndEventArgs> GameEnded;
        #endregion
        /// <summary>
        /// 当指定用户行动时的处理函数
        /// </summary>
        /// <param name="PlayerID">行动用户的id</param>
        /// <param name="duetime">消息截止时间</param>
        /// <param name="message">消息数据集</param>
        public abstract void onPlayerAction(string PlayerID, DateTime duetime, Message message);

        /// <summary>
        /// 当指定用户退出游戏时的处理函数
        /// </summary>
        /// <param name="PlayerID">退出用户的id</param>
        public abstract void onPlayerLeave(string PlayerID);

        /// <summary>
        /// 当游戏结束时的处理函数
        /// </summary>
        public abstract void GameEnd();
        #region 游戏界面
        /// <summary>
        /// 游戏界面
        /// </summary>
        public abstract FrameworkElement GameUI { get; protected set;}

        /// <summary>
        /// Guards DisposeGame so that unsubscribing and clearing the channel happen at most once.
        /// </summary>
        private bool isendexcuted = false;
        #endregion

        /// <summary>
        /// Only stores the references; no messages arrive until GameStart subscribes to the
        /// channel.
        /// </summary>
        public GameBase(GameRoom gameroom,Player curplayer,IPlayerDuplexChannel serviceproxy)
        {
            CurrentPlayer = curplayer;
            GameRoom = gameroom;
            _serviceproxy = serviceproxy;
        }

        /// <summary>
        /// The scope check drops room and other non-game messages on the same channel; GetScope
        /// throws if a message has no scope header.
        /// </summary>
        private void serviceproxy_MessageReceivedFromServer(object sender, MessageEventArgs e)
        {
            if (GameMessageDefines.Namespace == e.Message.GetScope())
            {
                onMessageReceived(e.Message);
            }
        }

        protected void SendMessageToGameServer(Message msg)
        {
            if(_serviceproxy!=null)
                _serviceproxy.SendMessage(msg);
        }
        #region 消息处理函数
        protected virtual void onMessageReceived(Message msg)
        {
            List<string> plst = msg.GetAudience();
            DateTime duetime = msg.GetDueTime();
            // No audience means a game-wide message; otherwise each listed player gets its own
            // call with its own copy of the message, as a message body can be read only once.
            if (plst == null)
                onGameAction(duetime, msg);
            else
            {
                // Buffers the message once so that each listed player gets a fresh copy; an
                // audience of three players yields three messages from the one buffer.
                MessageBuffer buffer = msg.CreateBufferedCopy(int.MaxValue);
                foreach (string playerid in plst)
                {
                    onPlayerAction(playerid, duetime, buffer.CreateMessage());
                }
            }
        }

        public virtual void onGameAction(DateTime duetime, Message msg)
        {
            // Only GAME_END is handled here; other game-wide actions are ignored unless a subclass
            // overrides this method.
            if (msg.GetAction() == GameMessageDefines.GAME_END.Action)
            {
                GameEnd();
                if (GameEnded != null)
                {
                    // Reads the body as the type GAME_END declares and casts it to GameResult,
                    // only when a handler is attached.
                    GameResult result = (GameResult)(GameMessageDefines.GAME_END.GetMessage(msg).MessageBodyContent);
                    GameEnded(this,new GameEndEventArgs(){Result=result});
                }
            }
        }
        #endregion

        #region 游戏处理
        public virtual void GameStart()
        {
            _serviceproxy.MessageReceived += new EventHandler<MessageEventArgs>(serviceproxy_MessageReceivedFromServer);
        }

        public virtual void DisposeGame()
        {
            if (!isendexcuted)
            {
                isendexcuted = true;
                _serviceproxy.MessageReceived -= new EventHandler<MessageEventArgs>(serviceproxy_MessageReceivedFromServer);
                _serviceproxy = null;
            }
        }
        #endregion
    }
}
