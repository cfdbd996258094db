// Stand-in for the game server's side of OnlineGameLibrary.Contract.Player: how a server game talks
// to a player. The player's end is Channel, where the game's messages arrive and where the player
// answers; the server that joins it to a client is not in the project.
using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.Threading;
using OnlineGameLibrary.Game;
using OnlineGameLibrary.MessageEx;

namespace OnlineGameLibrary.Contract
{
    public partial class Player
    {
        private readonly PlayerChannel _channel = new PlayerChannel();

        public IPlayerDuplexChannel Channel
        {
            get { return _channel; }
        }

        public void SendMessageToPlayer(Message msg)
        {
            _channel.Deliver(msg);
        }

        /// <summary>
        /// Waits up to timeout for the player's first message of the define; false when none came.
        /// </summary>
        public bool ReceiveMessageFromPlayer(TimeSpan timeout, MessageDefine define, out MessageContent content)
        {
            var receive = _channel.BeginReceive(define, null, null);
            receive.AsyncWaitHandle.WaitOne(timeout);
            _channel.CancelReceive(receive);
            content = receive.IsCompleted ? define.GetMessage(receive.Message) : null;
            return receive.IsCompleted;
        }

        public IAsyncResult BeginReceiveMessageFromPlayer(MessageDefine define, AsyncCallback callback, object state)
        {
            return _channel.BeginReceive(define, callback, state);
        }

        /// <summary>
        /// Waits for the receive to complete and returns the message's body.
        /// </summary>
        public object EndReceiveMessageFromPlayer(IAsyncResult result)
        {
            var receive = (PlayerReceive)result;
            receive.AsyncWaitHandle.WaitOne();
            return receive.Define.GetMessage(receive.Message).MessageBodyContent;
        }

        public void CancelReceiveMessageFromPlayer(IAsyncResult result)
        {
            _channel.CancelReceive((PlayerReceive)result);
        }
    }

    /// <summary>
    /// The player's end of the channel. A message the player sends goes to the first waiting receive
    /// of its define, or waits for one; the game's next message to the player drops what no receive
    /// took, so a late answer never counts for a later request.
    /// </summary>
    internal class PlayerChannel : IPlayerDuplexChannel
    {
        private readonly List<Message> _untaken = new List<Message>();
        private readonly List<PlayerReceive> _receives = new List<PlayerReceive>();

        public event EventHandler<MessageEventArgs> MessageReceived;

        public void SendMessage(Message msg)
        {
            PlayerReceive receive;
            lock (_receives)
            {
                receive = _receives.Find(r => r.Define.IsMessageMatch(msg));
                if (receive == null)
                {
                    _untaken.Add(msg);
                    return;
                }
                _receives.Remove(receive);
                receive.Message = msg;
            }
            receive.Complete();
        }

        internal void Deliver(Message msg)
        {
            lock (_receives)
            {
                _untaken.Clear();
            }
            var handler = MessageReceived;
            if (handler != null)
                handler(this, new MessageEventArgs() { Message = msg });
        }

        internal PlayerReceive BeginReceive(MessageDefine define, AsyncCallback callback, object state)
        {
            var receive = new PlayerReceive(define, callback, state);
            lock (_receives)
            {
                receive.Message = _untaken.Find(define.IsMessageMatch);
                if (receive.Message == null)
                {
                    _receives.Add(receive);
                    return receive;
                }
                _untaken.Remove(receive.Message);
                receive.CompletedSynchronously = true;
            }
            receive.Complete();
            return receive;
        }

        internal void CancelReceive(PlayerReceive receive)
        {
            lock (_receives)
            {
                _receives.Remove(receive);
            }
        }
    }

    /// <summary>
    /// One receive of the game's; it is complete once a message is taken for it.
    /// </summary>
    internal class PlayerReceive : IAsyncResult
    {
        private readonly ManualResetEvent _taken = new ManualResetEvent(false);
        private readonly AsyncCallback _callback;

        internal PlayerReceive(MessageDefine define, AsyncCallback callback, object state)
        {
            Define = define;
            _callback = callback;
            AsyncState = state;
        }

        internal MessageDefine Define { get; private set; }

        internal Message Message { get; set; }

        public object AsyncState { get; private set; }

        public WaitHandle AsyncWaitHandle
        {
            get { return _taken; }
        }

        public bool CompletedSynchronously { get; internal set; }

        public bool IsCompleted
        {
            get { return Message != null; }
        }

        internal void Complete()
        {
            _taken.Set();
            if (_callback != null)
                _callback(this);
        }
    }
}
