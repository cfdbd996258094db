/*
 * Drives the sample rock-paper-scissors game with two scripted players and checks the results it
 * sends. The constructor builds a fresh game for each test, and BeginRun starts it. Round then
 * reads each player's messages in the order the server sends them: game begin, action request,
 * then result. Hands go back through Answer, and StopRun called mid-round lets that round finish
 * with no further round following.
 */
using System;
using System.Threading;
using OnlineGameLibrary.Contract;
using OnlineGameLibrary.Game;
using OnlineGameLibrary.MessageEx;
using SampleGame;
using SampleGame.Server;
using Xunit;

namespace ServerGameTests
{
    public class RockPaperScissorsTests
    {
        // The client's defines for the server's messages.
        static readonly MessageDefine GAME_BEGIN = new MessageDefine("http://game", "GAME_BEGIN", typeof(TimeSpan));
        static readonly MessageDefine REQUEST_ACTION = new MessageDefine("http://game", "REQUEST_ACTION", typeof(object));
        static readonly MessageDefine RESPONSE_ACTION = new MessageDefine("http://game", "RESPONSE_ACTION", typeof(SampleGameAction));
        /// <summary>
        /// Round reads results under the action named here, because Next(define) asserts that the
        /// message's action equals define.Action.
        /// </summary>
        static readonly MessageDefine GAME_RESULT = new MessageDefine("http://game", "RESPONSE_PUT_CARD", typeof(SampleGameResult));

        readonly ScriptedPlayer p1 = new ScriptedPlayer("p1");
        readonly ScriptedPlayer p2 = new ScriptedPlayer("p2");
        readonly GameBase game;

        public RockPaperScissorsTests()
        {
            // xUnit creates a new instance for each test, so every test gets its own game and
            // players. p1 is added first, and the results report p1's hand as player A.
            game = new SampleGameCreator().CreateGame(ScriptedPlayer.Room(new GameConfig(), p1, p2));
        }

        /// <summary>
        /// Plays one round with the hands given, null for a player who does not answer.
        /// </summary>
        SampleGameResult Round(SampleGameAction? a, SampleGameAction? b, bool stop = false)
        {
            // Both players must take GAME_BEGIN and REQUEST_ACTION before answering, since Next
            // takes messages strictly in arrival order and checks each action.
            p1.Next(GAME_BEGIN);
            p2.Next(GAME_BEGIN);
            p1.Next(REQUEST_ACTION);
            p2.Next(REQUEST_ACTION);
            // Stopping after the request but before the answers checks that a round already asked
            // for still completes.
            if (stop)
                game.StopRun();
            if (a.HasValue)
                p1.Answer(RESPONSE_ACTION, a.Value);
            if (b.HasValue)
                p2.Answer(RESPONSE_ACTION, b.Value);
            // p2's copy of the result is consumed only so its queue stays in step for the next
            // round; p1's copy is the one decoded.
            p2.Next(GAME_RESULT);
            return (SampleGameResult)GAME_RESULT.GetMessage(p1.Next(GAME_RESULT)).MessageBodyContent;
        }

        [Fact]
        public void AnsweredHandsGiveTheWinnerOrADrawAndStopRunEndsTheRounds()
        {
            game.BeginRun(e => { });

            var result = Round(SampleGameAction.Paper, SampleGameAction.Rock);
            Assert.Equal("p1 win!", result.Result);
            Assert.Equal(1, result.Round);
            Assert.Equal(SampleGameAction.Paper, result.PlayerAAction);
            Assert.Equal(SampleGameAction.Rock, result.PlayerBAction);
            // Rounds continue in the same game, so each call reads the next round's messages.
            Assert.Equal("p2 win!", Round(SampleGameAction.Rock, SampleGameAction.Paper).Result);
            Assert.Equal("p1 win!", Round(SampleGameAction.Rock, SampleGameAction.Scissors).Result);
            Assert.Equal("Draw!", Round(SampleGameAction.Scissors, SampleGameAction.Scissors, stop: true).Result);

            // After the stopped round, 1.5 seconds with no message shows that no further round
            // began.
            Assert.Null(p1.Next(TimeSpan.FromSeconds(1.5)));
        }

        [Fact]
        public void UnansweredHandIsNoneAndLosesAndALateOneDoesNotCountNextRound()
        {
            game.BeginRun(e => { });

            // p2 never answers, so its hand is reported as None and p1's Rock wins.
            var result = Round(SampleGameAction.Rock, null);
            Assert.Equal("p1 win!", result.Result);
            Assert.Equal(SampleGameAction.None, result.PlayerBAction);

            // This answer arrives after round one's result, and round two must not count it, so
            // p2's hand there is still None.
            p2.Answer(RESPONSE_ACTION, SampleGameAction.Paper);
            result = Round(SampleGameAction.Rock, null, stop: true);
            Assert.Equal(SampleGameAction.None, result.PlayerBAction);
            Assert.Equal("p1 win!", result.Result);
        }

        [Fact]
        public void PlayerLeavingEndsTheGameWithError()
        {
            GameResult? ended = null;
            game.BeginRun(e => ended = e.Result);
            p1.Next(GAME_BEGIN);
            game.OnPlayerLeave("p2");
            // Asserting right after OnPlayerLeave expects the end callback to have run within that
            // call.
            Assert.Equal(GameResult.Error, ended);

            // The round in progress finishes, and no new one begins.
            p1.Next(REQUEST_ACTION);
            p1.Answer(RESPONSE_ACTION, SampleGameAction.Rock);
            p2.Answer(RESPONSE_ACTION, SampleGameAction.Rock);
            p1.Next(GAME_RESULT);
            // Silence after the result confirms that no next round was requested.
            Assert.Null(p1.Next(TimeSpan.FromSeconds(1.5)));
        }
    }
}
