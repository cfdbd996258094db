/*
 * Runs one room's turn loop on a thread-pool thread. BeginRun queues Run, which rotates through
 * GameRoom.Players. Each turn draws a card, asks the current player to place it, and then, if the
 * player has puppets left, asks for a puppet placement. Each answer is checked against the map
 * before it is applied. Every message goes out through BoardcastMessageInRoom to all players, with
 * the current player as its audience. The game ends when the cards run out or the room empties,
 * and the loop also stops after StopRun; GetNext updates curplayer under a lock on the players
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using OnlineGameLibrary.MessageEx;
using OnlineGameLibrary.Contract;
using OnlineGameLibrary.Game;
using System.ServiceModel.Channels;

using KakaSongGame.Contract;
using RalleRix.Logic;

namespace KakaSongGame
{
    public class KaKaSongGame1 : GameBase
    {
        /// <summary>
        /// Read from the room config in the constructor; the same span serves as both the request
        /// due time and the receive timeout.
        /// </summary>
        private TimeSpan playerwaitingtime;
        private int puppetcount;

        private CardSet _cardset;
        private CardMap _cardmap;

        /// <summary>
        /// Set to the first room player when Run starts and advanced by GetNext. It becomes null
        /// once the room is empty, which ends the game as Void.
        /// </summary>
        private Player curplayer = null;

        private bool _stopflag = false;

        public KaKaSongGame1(GameRoom gameroom)
            : base(gameroom)
        {
            this.GameInfo = GlobalConst.GetGameInfo();

            // Both values are unboxed with a direct Int32 cast, so each key must be present and
            // hold a boxed Int32, or construction throws.
            playerwaitingtime = TimeSpan.FromSeconds((Int32)gameroom.GameConfig.ConfigDict[GlobalConst.PlayerWaitingTime_Config]);
            puppetcount = (Int32)gameroom.GameConfig.ConfigDict[GlobalConst.PlayerPuppetCount_Config];

            _cardset = new CardSet();
            // Built from the players present at construction. Run later finds each turn's
            // GamePlayer by ID using First, which throws if no entry matches.
            IEnumerable<GamePlayer> players = GameRoom.Players.Select(p => (new GamePlayer(p.PlayerID, p.PlayerDisplayName)));
            _cardmap = new CardMap(players.ToList(), puppetcount);
        }

        public override void OnPlayerLeave(string playerid)
        {

        }

        public override void BeginRun(Action<GameEndEventArgs> onend)
        {
            // Returns at once; Run receives onend as its thread-pool state object.
            ThreadPool.QueueUserWorkItem(Run, onend);
        }

        private void Run(object o)
        {
            // Reads index 0 without a check, so the room needs at least one player when Run
            // starts.
            curplayer = GameRoom.Players[0];

            // After StopRun no new turn begins; the turn in progress finishes first.
            while (!_stopflag)
            {
                if (null == curplayer)
                {
                    HandleGameEnd(GameResult.Void, o as Action<GameEndEventArgs>);
                    break;
                }

                // The empty-room check runs first, so a room that empties just as the cards run
                // out reports Void rather than GameDone.
                if (_cardset.Count == 0)
                {
                    HandleGameEnd(GameResult.GameDone, o as Action<GameEndEventArgs>);
                    break;
                }

                Card card = _cardset.GetCard();
                GamePlayer gameplayer = _cardmap.Players.First(gp => gp.ID == curplayer.PlayerID);

                ///////////////////////////////
                //put card
                Message msg = MessageUtil.SetAudience(
                    MessageUtil.SetDueTime(
                        MessageUtil.CreateMessage(FENMEVIKGameMessageDefines.REQUEST_PUT_CARD, card),
                        DateTime.Now.Add(playerwaitingtime))
                    , new List<string> { curplayer.PlayerID });

                BoardcastMessageInRoom(msg);

                MessageContent outcontent;
                // Blocks up to playerwaitingtime for this player's RESPONSE_PUT_CARD. When
                // isreceived is false, nothing is placed.
                bool isreceived = curplayer.ReceiveMessageFromPlayer(
                    playerwaitingtime,
                    FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD,
                    out outcontent);

                CardInMap cardinmap = null;
                Message responsemsg = null;
                if (isreceived)
                {
                    cardinmap = outcontent.MessageBodyContent as CardInMap;

                    // The placement is applied only if the answer carries the same card that was
                    // sent and the map accepts its position.
                    if (null != cardinmap && cardinmap.Card.IsEqual(card) && _cardmap.TestSetCard(cardinmap))
                    {
                        //set card
                        _cardmap.SetCard(cardinmap, gameplayer);

                        //response
                        responsemsg =
                     MessageUtil.SetAudience(
                       MessageUtil.CreateMessage(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD, cardinmap),
                       new List<string> { curplayer.PlayerID });
                    }
                }

                //invalid answer
                if (null == responsemsg)
                {
                    // A null body tells clients that the placement was missing or rejected; the
                    // turn still goes on to the puppet step.
                    responsemsg =
                    MessageUtil.SetAudience(
                      MessageUtil.CreateMessage(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD, null),
                      new List<string> { curplayer.PlayerID });
                }

                //response
                BoardcastMessageInRoom(responsemsg);

                /////////////////////////
                //put puppet
                if (gameplayer.PuppetRemain > 0)
                {
                    // The puppet step runs whenever the player has puppets left, whether or not
                    // the card was placed this turn.
                    Message puppetmsg = MessageUtil.SetAudience(
                        MessageUtil.SetDueTime(
                            MessageUtil.CreateMessage(FENMEVIKGameMessageDefines.REQUEST_PUT_PUPPET, null),
                            DateTime.Now.Add(playerwaitingtime))
                        , new List<string> { curplayer.PlayerID });

                    BoardcastMessageInRoom(puppetmsg);

                    MessageContent outputmsg;
                    bool isrecvpuppet = curplayer.ReceiveMessageFromPlayer(
                        playerwaitingtime,
                        FENMEVIKGameMessageDefines.RESPONSE_PUT_PUPPET,
                        out outputmsg);

                    PuppetOperation operation = null;
                    Message puppetresponse = null;
                    if (isrecvpuppet)
                    {
                        operation = outputmsg.MessageBodyContent as PuppetOperation;

                        // A missing or non-PuppetOperation body falls through to the null reply
                        // below. When IsPutPuppet is false, the operation is echoed back as given
                        // and the map is left unchanged.
                        if (null == operation)
                        {
                        }
                        else if (!operation.IsPutPuppet)
                            puppetresponse =
                          MessageUtil.SetAudience(
                            MessageUtil.CreateMessage(FENMEVIKGameMessageDefines.RESPONSE_PUT_PUPPET, operation),
                            new List<string> { curplayer.PlayerID });
                        else
                        {
                            //try to put puppet
                            RegionInMap region = _cardmap.GetRegion(operation.Row, operation.Column, operation.Direction);
                            // The region comes from the operation's cell and side, and ownership
                            // is set only when the map allows this player to claim it.
                            if (null != region && _cardmap.TestSetOwner(region, gameplayer))
                            {
                                _cardmap.SetOwner(operation.Row, operation.Column, operation.Direction, gameplayer);
                                puppetresponse =
                                    MessageUtil.SetAudience(
                                      MessageUtil.CreateMessage(FENMEVIKGameMessageDefines.RESPONSE_PUT_PUPPET, operation),
                                      new List<string> { curplayer.PlayerID });
                            }
                        }
                    }

                    if (null == puppetresponse)
                    {
                        puppetresponse =
                           MessageUtil.SetAudience(
                             MessageUtil.CreateMessage(FENMEVIKGameMessageDefines.RESPONSE_PUT_PUPPET, null),
                             new List<string> { curplayer.PlayerID });
                    }

                    BoardcastMessageInRoom(puppetresponse);
                }

                // Rotation advances even after a timed-out or invalid answer, so a silent player
                // loses the turn instead of stalling the game.
                GetNext();
            }
        }

        /// <summary>
        /// Sends GAME_END with the result to every player, then invokes the callback that was
        /// passed to BeginRun.
        /// </summary>
        private void HandleGameEnd(GameResult result, Action<GameEndEventArgs> onend)
        {
            //response to all players
            Message msg = MessageUtil.CreateMessage(GameMessageDefines.GAME_END, result);
            BoardcastMessageInRoom(msg);

            onend(
                new GameEndEventArgs()
                {
                    GameRoom = GameRoom,
                    Result = result,
                });
        }

        private void BoardcastMessageInRoom(Message msg)
        {
            // A Message can be read only once, so it is buffered and each player gets a fresh copy
            // from the buffer.
            MessageBuffer buffer = msg.CreateBufferedCopy(int.MaxValue);
            // Takes the same lock on the players list that GetNext uses.
            lock (GameRoom.Players)
            {
                foreach (var p in GameRoom.Players)
                {
                    p.SendMessageToPlayer(buffer.CreateMessage());
                }
            }
        }

        public Player GetNext()
        {
            lock (GameRoom.Players)
            {
                if (GameRoom.Players.Count == 0)
                {
                    curplayer = null;
                    return null;
                }

                // Wraps to the start after the last player: with three players, index 2 becomes 3,
                // which is not below Count, so play passes to index 0. If curplayer has left the
                // list, IndexOf returns -1 and the increment picks index 0.
                int memindex = GameRoom.Players.IndexOf(curplayer);
                Debug.Assert(memindex >= 0);
                memindex++;
                if (memindex >= GameRoom.Players.Count)
                    memindex = 0;
                curplayer = GameRoom.Players[memindex];
            }

            return curplayer;
        }

        public override void StopRun()
        {
            // Only sets the flag that Run polls. When the loop exits this way, HandleGameEnd is
            // not called, so no GAME_END message or onend callback is sent.
            _stopflag = true;
        }
    }
}
