/*
 * Stands in for a connected client in the server tests. Every message the server pushes to the
 * player's channel is buffered into a queue, and tests take them in order with Next, which can
 * also check the action and audience. Answers go back on the same channel, either explicitly
 * through Answer or automatically through the Reply function, which is consulted for each received
 * message.
 */
using System;
using System.Collections.Concurrent;
using System.ServiceModel.Channels;
using OnlineGameLibrary.Contract;
using OnlineGameLibrary.MessageEx;
using Xunit;

namespace ServerGameTests
{
    /// <summary>
    /// A player at the client's end of the server's channel: it keeps what it receives in order,
    /// and answers when the test says, or at once through Reply.
    /// </summary>
    class ScriptedPlayer
    {
        /// <summary>
        /// A thread-safe queue filled by the channel's event handler and drained by the test
        /// thread; TryTake blocks until an item arrives or the wait runs out.
        /// </summary>
        readonly BlockingCollection<MessageBuffer> _received = new BlockingCollection<MessageBuffer>();

        public readonly Player Player;

        public Func<Message, Message> Reply;

        public ScriptedPlayer(string id)
        {
            Player = new Player { PlayerID = id, PlayerDisplayName = id };
            Player.Channel.MessageReceived += (s, e) =>
            {
                // A WCF Message can be read only once, so it is buffered, and the queue and Reply
                // each get their own copy from the buffer.
                var buffer = e.Message.CreateBufferedCopy(int.MaxValue);
                _received.Add(buffer);
                // Reply is read once into a local so a change from another thread cannot fall
                // between the null check and the call.
                var reply = Reply;
                var answer = reply == null ? null : reply(buffer.CreateMessage());
                if (answer != null)
                    Player.Channel.SendMessage(answer);
            };
        }

        public Message Next(TimeSpan wait)
        {
            MessageBuffer buffer;
            return _received.TryTake(out buffer, wait) ? buffer.CreateMessage() : null;
        }

        public Message Next(MessageDefine define)
        {
            // The ten-second bound makes a missing message fail the test instead of hanging it.
            var msg = Next(TimeSpan.FromSeconds(10));
            Assert.NotNull(msg);
            Assert.Equal(define.Action, msg.GetAction());
            return msg;
        }

        public object NextBody(MessageDefine define, string audience)
        {
            var msg = Next(define);
            // A null audience skips the check; otherwise the message must be addressed to exactly
            // that one player.
            if (audience != null)
                Assert.Equal(new[] { audience }, msg.GetAudience());
            return define.GetMessage(msg).MessageBodyContent;
        }

        public void Answer(MessageDefine define, object body)
        {
            Player.Channel.SendMessage(define.CreateMessage(body));
        }

        public static GameRoom Room(GameConfig config, params ScriptedPlayer[] players)
        {
            var room = new GameRoom { GameConfig = config };
            foreach (var p in players)
                room.Players.Add(p.Player);
            return room;
        }
    }
}
