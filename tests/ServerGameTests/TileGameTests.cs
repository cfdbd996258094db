/*
 * Exercises the tile-laying game server through two scripted players, checking placement
 * broadcasts, rejected or silent turns, token claims, stopping and the end of the game. Start sets
 * a waiting time of 1 and a token count, creates the game for a room of p1 and p2, and records the
 * end result through the BeginRun callback and an event. Each player receives requests addressed
 * to either player, so most reads come from p1's queue and check the audience to see whose turn it
 * is. Once the scripted part is done, DeclineFromNowOn makes both players answer automatically so
 * the game can run on without the test.
 */
using System;
using System.Linq;
using System.ServiceModel.Channels;
using System.Threading;
using KakaSongGame;
using KakaSongGame.Contract;
using OnlineGameLibrary.Contract;
using OnlineGameLibrary.Game;
using OnlineGameLibrary.MessageEx;
using RalleRix.Logic;
using Xunit;

namespace ServerGameTests
{
    public class TileGameTests
    {
        readonly ScriptedPlayer p1 = new ScriptedPlayer("p1");
        readonly ScriptedPlayer p2 = new ScriptedPlayer("p2");
        /// <summary>
        /// Set by the end callback; endedevent is signalled after it, so a test that has waited on
        /// the event reads the stored result.
        /// </summary>
        GameResult? ended;
        readonly ManualResetEvent endedevent = new ManualResetEvent(false);

        GameBase Start(int puppets)
        {
            var config = new GameConfig();
            // A waiting time of 1 keeps unanswered turns short, as when p2 stays silent in the
            // misfit test.
            config.ConfigDict[GlobalConst.PlayerWaitingTime_Config] = 1;
            // With 0 tokens, no claim request follows a placement, and the next tile request comes
            // straight after the echo.
            config.ConfigDict[GlobalConst.PlayerPuppetCount_Config] = puppets;
            var game = new FENMEVIKGameCreator().CreateGame(ScriptedPlayer.Room(config, p1, p2));
            game.BeginRun(e =>
            {
                ended = e.Result;
                endedevent.Set();
            });
            return game;
        }

        /// <summary>
        /// Answers every request to the player at once, with no tile and no claim, so the game runs
        /// through the set.
        /// </summary>
        static Message Decline(Message msg, string playerid)
        {
            // Only messages addressed to this player alone are answered; broadcasts and requests
            // for the other player return null, so nothing is sent.
            if (msg.GetAudience() == null || msg.GetAudience().Single() != playerid)
                return null;
            if (msg.GetAction() == FENMEVIKGameMessageDefines.REQUEST_PUT_CARD.Action)
                return FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD.CreateMessage(null);
            if (msg.GetAction() == FENMEVIKGameMessageDefines.REQUEST_PUT_PUPPET.Action)
                return FENMEVIKGameMessageDefines.RESPONSE_PUT_PUPPET.CreateMessage(new PuppetOperation { IsPutPuppet = false });
            return null;
        }

        void DeclineFromNowOn()
        {
            // Reply fires only for messages that arrive after it is set, so every later request to
            // either player gets an immediate decline.
            p1.Reply = m => Decline(m, "p1");
            p2.Reply = m => Decline(m, "p2");
        }

        Card RequestCard(string playerid)
        {
            // p1's queue also holds requests meant for p2, so the audience argument checks whose
            // turn it is.
            return (Card)p1.NextBody(FENMEVIKGameMessageDefines.REQUEST_PUT_CARD, playerid);
        }

        [Fact]
        public void PlacedTileReachesEveryPlayer()
        {
            Start(0);
            var card = RequestCard("p1");
            Assert.Equal(1, card.RoadData);
            p1.Answer(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD, new CardInMap { Card = card, Row = 12, Column = 12, Rotation = RotationDegree.D90 });

            // p2's queue first holds its copy of p1's request, read here before the placement
            // broadcast.
            p2.Next(FENMEVIKGameMessageDefines.REQUEST_PUT_CARD);
            foreach (var player in new[] { p1, p2 })
            {
                // The placement is echoed to both players, addressed to p1, with the same
                // position, rotation and tile.
                var placed = (CardInMap)player.NextBody(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD, "p1");
                Assert.Equal(12, placed.Row);
                Assert.Equal(12, placed.Column);
                Assert.Equal(RotationDegree.D90, placed.Rotation);
                Assert.True(placed.Card.IsEqual(card));
            }
            DeclineFromNowOn();
        }

        [Fact]
        public void MisfitOtherTileOrSilenceGetsTheNullReplyAndPassesTheTurn()
        {
            Start(0);
            var card = RequestCard("p1");
            p1.Answer(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD, new CardInMap { Card = card, Row = 12, Column = 12 });
            Assert.NotNull(p1.NextBody(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD, "p1"));

            // No neighbour at (0, 0).
            card = RequestCard("p2");
            p2.Answer(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD, new CardInMap { Card = card, Row = 0, Column = 0 });
            // A rejected placement is still broadcast, with a null body, and the turn passes to
            // p1.
            Assert.Null(p1.NextBody(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD, "p2"));

            // A blank tile would fit beside the first one, but it is not the tile drawn.
            RequestCard("p1");
            p1.Answer(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD, new CardInMap { Card = new Card(), Row = 12, Column = 13 });
            Assert.Null(p1.NextBody(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD, "p1"));

            RequestCard("p2");
            // p2 sends nothing, and after the waiting time the same null broadcast is sent for p2.
            Assert.Null(p1.NextBody(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD, "p2"));

            DeclineFromNowOn();
            // This request shows that the turn came back to p1 after p2's silence.
            RequestCard("p1");
        }

        [Fact]
        public void ClaimPutsATokenOnlyOnARegionAndOnlyWhileTokensRemain()
        {
            Start(1);
            var card = RequestCard("p1");
            p1.Answer(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD, new CardInMap { Card = card, Row = 12, Column = 12 });
            p1.Next(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD);
            // With one token, the placement is followed by a claim request to the same player.
            p1.NextBody(FENMEVIKGameMessageDefines.REQUEST_PUT_PUPPET, "p1");
            p1.Answer(FENMEVIKGameMessageDefines.RESPONSE_PUT_PUPPET,
                new PuppetOperation { IsPutPuppet = true, Row = 12, Column = 12, Direction = OpenDirection.Bottom });
            var echoed = (PuppetOperation)p1.NextBody(FENMEVIKGameMessageDefines.RESPONSE_PUT_PUPPET, "p1");
            Assert.True(echoed.IsPutPuppet);
            Assert.Equal(OpenDirection.Bottom, echoed.Direction);
            Assert.Equal(12, echoed.Row);

            RequestCard("p2");
            // A null placement places no tile, yet p2 is still asked to claim because it holds a
            // token.
            p2.Answer(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD, null);
            p1.Next(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD);
            p1.NextBody(FENMEVIKGameMessageDefines.REQUEST_PUT_PUPPET, "p2");
            p2.Answer(FENMEVIKGameMessageDefines.RESPONSE_PUT_PUPPET,
                new PuppetOperation { IsPutPuppet = true, Row = 0, Column = 0, Direction = OpenDirection.Left });
            // The claim at (0, 0), where no tile lies, is echoed with a null body.
            Assert.Null(p1.NextBody(FENMEVIKGameMessageDefines.RESPONSE_PUT_PUPPET, "p2"));

            // p1's only token is on the road, so p1 is not asked to claim.
            RequestCard("p1");
            p1.Answer(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD, null);
            DeclineFromNowOn();
            // p1 has no tokens left, so the echo is followed directly by p2's tile request, not a
            // claim request.
            p1.Next(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD);
            RequestCard("p2");
        }

        [Fact]
        public void StopRunLetsTheTurnInProgressFinishAndBeginsNoOther()
        {
            var game = Start(0);
            RequestCard("p1");
            // Stopping while p1's request is pending: the answer is still handled and its result
            // broadcast, and then two seconds of silence show that no next turn began.
            game.StopRun();
            p1.Answer(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD, null);
            p1.Next(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD);
            Assert.Null(p1.Next(TimeSpan.FromSeconds(2)));
        }

        [Fact]
        public void EmptySetEndsTheGameDone()
        {
            // Auto-decline is set before Start so the very first request is answered too, and the
            // game runs through the whole set.
            DeclineFromNowOn();
            Start(1);
            Message msg;
            do
            {
                // Skips every message up to GAME_END; each one must arrive within ten seconds.
                msg = p1.Next(TimeSpan.FromSeconds(10));
                Assert.NotNull(msg);
            }
            while (msg.GetAction() != GameMessageDefines.GAME_END.Action);

            Assert.Equal(GameResult.GameDone, GameMessageDefines.GAME_END.GetMessage(msg).MessageBodyContent);
            // The callback may run after GAME_END is sent, so the test waits on the event before
            // reading ended.
            Assert.True(endedevent.WaitOne(TimeSpan.FromSeconds(10)));
            Assert.Equal(GameResult.GameDone, ended);
        }
    }
}
