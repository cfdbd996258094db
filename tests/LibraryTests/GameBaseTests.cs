/*
 * Drives the client GameBase through a fake channel. Each test builds a Game and calls GameStart,
 * then pushes messages in with Channel.Receive as if the server sent them. It then checks the
 * Calls list that the overrides fill, which fixes both which handler each message reaches and the
 * order of the calls. The last test checks that DisposeGame stops all dispatch, including the
 * game-end path.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.Windows;
using OnlineGameLibrary.Contract;
using OnlineGameLibrary.Game;
using OnlineGameLibrary.MessageEx;
using Xunit;

namespace LibraryTests
{
    public class GameBaseTests
    {
        /// <summary>
        /// Stands in for the server: SendMessage only records outgoing messages, and Receive raises
        /// MessageReceived on the calling thread, so the tests assert as soon as it returns.
        /// </summary>
        class Channel : IPlayerDuplexChannel
        {
            public event EventHandler<MessageEventArgs> MessageReceived;
            public readonly List<Message> Sent = new List<Message>();

            public void SendMessage(Message msg)
            {
                Sent.Add(msg);
            }

            public void Receive(Message msg)
            {
                if (MessageReceived != null)
                    MessageReceived(this, new MessageEventArgs { Message = msg });
            }
        }

        class Game : GameBase
        {
            public readonly List<string> Calls = new List<string>();

            public Game(IPlayerDuplexChannel channel)
                : base(new GameRoom(), new Player { PlayerID = "p1" }, channel)
            {
            }

            public override FrameworkElement GameUI { get; protected set; }

            /// <summary>
            /// Records the player id, the action and the string body, so a message with an audience
            /// of two shows up as two entries.
            /// </summary>
            public override void onPlayerAction(string PlayerID, DateTime duetime, Message message)
            {
                Calls.Add("player " + PlayerID + " " + message.GetAction() + " " + message.GetBody<string>());
            }

            public override void onGameAction(DateTime duetime, Message msg)
            {
                Calls.Add("game " + msg.GetAction());
                // Records first and then hands on to the base, so in the end test the GAME_END
                // entry comes ahead of whatever the base handling leads to.
                base.onGameAction(duetime, msg);
            }

            public override void onPlayerLeave(string PlayerID)
            {
            }

            public override void GameEnd()
            {
                Calls.Add("end");
            }
        }

        /// <summary>
        /// The two defines differ only in scope, so the missing z entries in the first test come
        /// down to scope alone.
        /// </summary>
        static readonly MessageDefine Move = new MessageDefine("http://game", "MOVE", typeof(string));
        static readonly MessageDefine RoomMove = new MessageDefine("http://gameroom", "MOVE", typeof(string));

        [Fact]
        public void GameMessagesReachEachPlayerOfTheAudienceOrTheGame()
        {
            var channel = new Channel();
            var game = new Game(channel);
            game.GameStart();

            channel.Receive(Move.CreateMessage("x").SetAudience(new List<string> { "p1", "p2" }));
            channel.Receive(Move.CreateMessage("y"));
            channel.Receive(RoomMove.CreateMessage("z").SetAudience(new List<string> { "p1" }));
            channel.Receive(RoomMove.CreateMessage("z"));

            // Four messages give only three entries: x is split into one call per listed player,
            // and no call carries z, so the room-scoped messages never reach onPlayerAction.
            Assert.Equal(new List<string> { "player p1 MOVE x", "player p2 MOVE x", "game MOVE" }, game.Calls);
        }

        [Fact]
        public void GameEndCallsGameEndAndRaisesGameEnded()
        {
            var channel = new Channel();
            var game = new Game(channel);
            var results = new List<GameResult>();
            game.GameEnded += (s, e) => results.Add(e.Result);
            game.GameStart();

            channel.Receive(GameMessageDefines.GAME_END.CreateMessage(GameResult.Terminated));

            Assert.Equal(new List<string> { "game GAME_END", "end" }, game.Calls);
            Assert.Equal(new List<GameResult> { GameResult.Terminated }, results);
        }

        [Fact]
        public void NothingIsDispatchedAfterDisposeGame()
        {
            var channel = new Channel();
            var game = new Game(channel);
            game.GameStart();
            game.DisposeGame();

            channel.Receive(Move.CreateMessage("x"));
            channel.Receive(GameMessageDefines.GAME_END.CreateMessage(GameResult.Completed));

            Assert.Empty(game.Calls);
        }
    }
}
