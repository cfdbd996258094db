/*
 * Runs a two-player rock-paper-scissors match on the server. The creator, exported as "jsb",
 * builds one game per room, and BeginRun starts a thread-pool loop. Each round, the loop announces
 * the start, asks both players for a move with a five-second deadline, collects their replies and
 * broadcasts the result. The loop repeats until StopRun or OnPlayerLeave sets the stop flag, which
 * is read only after a round finishes. OnPlayerLeave also reports an Error end through the
 * callback saved in BeginRun.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Channels;
using OnlineGameLibrary.Game;
using OnlineGameLibrary.Contract;
using System.Threading;
using OnlineGameLibrary.MessageEx;

namespace SampleGame.Server
{
    [ExportGameCreator(IdentityName = "jsb")]
    public class SampleGameCreator : IGameCreator
    {
        #region IGameCreator Members

        public OnlineGameLibrary.Game.GameBase CreateGame(GameRoom gameroom)
        {
            return new SampleGame1(gameroom);
        }
        public GameInfo GetGameInfo()
        {
            return new GameInfo() { GameName = "剪刀石头布",Description="SampleGame", IdentityName = "jsb", MinPlayerNumber = 2, MaxPlayerNumber = 2 };
        }
        #endregion
    }


    internal class SampleGame1 : GameBase
    {
        /// <summary>
        /// Serves both as the due time sent with each request and as the limit on waiting for
        /// replies.
        /// </summary>
        private TimeSpan _actiontimeout;

        /// <summary>
        /// Stays null until BeginRun runs, so a player leaving before then reports no end.
        /// </summary>
        private Action<GameEndEventArgs> _gameend;

        /// <summary>
        /// Written by callers on other threads and read by the worker loop after each round, so the
        /// current round always completes.
        /// </summary>
        private bool _stopflag = false;

        public SampleGame1(GameRoom room)
            : base(room)
        {
            _actiontimeout = TimeSpan.FromSeconds(5);
        }

        public override void BeginRun(Action<GameEndEventArgs> onEnd)
        {
            _gameend = onEnd;
            
            ThreadPool.QueueUserWorkItem(o =>
            {
                int round = 1;
                // Index 0 is player A and index 1 is player B for the whole match, and
                // AnnounceResult names the winner by the same indexes.
                Player player1 = GameRoom.Players[0];
                Player player2 = GameRoom.Players[1];
                do
                {
                    Message beginmsg = MessageUtil.SetAudience(MessageUtil.CreateMessage(SampleGameMessageDefines.GAME_BEGIN), new List<string>() { player1.PlayerID, player2.PlayerID });

                    SendMessageToAllPlayer(beginmsg);
                    Thread.Sleep(1000);

                    Message msg = MessageUtil.SetDueTime(MessageUtil.SetAudience(MessageUtil.CreateMessage(SampleGameMessageDefines.REQUEST_ACTION), new List<string>() { player1.PlayerID, player2.PlayerID }), DateTime.Now + this._actiontimeout);
                    SendMessageToAllPlayer(msg);

                    // Entries follow the order of GameRoom.Players. A player who did not answer in
                    // time leaves a null entry, which becomes None and loses to any real move.
                    MessageContent[] actions = WaitAllPlayerMessage(SampleGameMessageDefines.RESPONSE_ACTION, this._actiontimeout);
                    SampleGameAction act1 = actions[0] == null ? SampleGameAction.None : (SampleGameAction)actions[0].MessageBodyContent;
                    SampleGameAction act2 = actions[1] == null ? SampleGameAction.None : (SampleGameAction)actions[1].MessageBodyContent;
                    AnnounceResult(act1, act2, round);
                    round++;
                }
                while (!this._stopflag);
            }, null);
        }

        /// <summary>
        /// Starts one asynchronous receive per player, passing the index as state so the callback
        /// signals that player's event. It then waits up to the timeout and either ends or cancels
        /// each receive depending on whether it completed. The returned array matches player order
        /// and holds null where no reply came.
        /// </summary>
        private MessageContent[] WaitAllPlayerMessage(MessageDefine define, TimeSpan timeout)
        {

            // Works on a copy, so the indexes used by the callbacks stay stable while waiting.
            List<Player> palyers = new List<Player>(GameRoom.Players);
            AutoResetEvent[] ares = new AutoResetEvent[palyers.Count];
            IAsyncResult[] iaress = new IAsyncResult[palyers.Count];
            MessageContent[] contents = new MessageContent[palyers.Count];
            for (int i = 0; i < palyers.Count; i++)
            {
                Player p = palyers[i];
                ares[i] = new AutoResetEvent(false);
                iaress[i] = p.BeginReceiveMessageFromPlayer(define, ar =>
                {
                    int index = (int)ar.AsyncState;
                    ares[index].Set();
                }, i);
            }
            // The return value is ignored; completion is checked per receive below, so some
            // players can have replies while others do not.
            WaitHandle.WaitAll(ares, timeout);
            for (int i = 0; i < palyers.Count; i++)
            {
                if (iaress[i].IsCompleted)
                {
                    contents[i] = new MessageContent();
                    contents[i].MessageBodyContent = palyers[i].EndReceiveMessageFromPlayer(iaress[i]);
                }
                else
                {
                    palyers[i].CancelReceiveMessageFromPlayer(iaress[i]);
                }
            }
            return contents;
        }

        /// <summary>
        /// A result of 1 credits Players[0], -1 credits Players[1], and 0 is a draw.
        /// </summary>
        private SampleGameResult AnnounceResult(SampleGameAction a, SampleGameAction b, int round)
        {
            int result = CalculateResult(a, b);
            string resultstr;
            if (result == 1)
                resultstr = GameRoom.Players[0].PlayerID + " win!";
            else if (result == -1)
                resultstr = GameRoom.Players[1].PlayerID + " win!";
            else
                resultstr = "Draw!";
            SampleGameResult r = new SampleGameResult()
            {
                PlayerAAction = a,
                PlayerBAction = b,
                Round = round,
                Result =resultstr ,
            };
            Message msg = MessageUtil.CreateMessage(SampleGameMessageDefines.GAME_RESULT, r);
            SendMessageToAllPlayer(msg);
            return r;
        }

        /// <summary>
        /// Returns 1 when a wins, -1 when b wins and 0 for equal moves, including both None. For
        /// example, Paper(2) minus Rock(1) is 1, so a wins. Rock(1) minus Scissors(3) is -2, so a
        /// wins. Scissors(3) minus Rock(1) is 2, so b wins.
        /// </summary>
        private int CalculateResult(SampleGameAction a, SampleGameAction b)
        {
            if (a == b)
                return 0;
            else
            {
                if (a == SampleGameAction.None)
                    return -1;
                if (b == SampleGameAction.None)
                    return 1;
                int dif = (int)a - (int)b;
                if (dif == 1 || dif == -2)
                    return 1;
                else
                    return -1;
            }
        }

        /// <summary>
        /// Asks a single player for a move and waits up to the timeout, returning None when no
        /// reply arrives.
        /// </summary>
        private SampleGameAction PlayerAction(Player player)
        {
            Message msg = MessageUtil.SetDueTime(MessageUtil.SetAudience(MessageUtil.CreateMessage(SampleGameMessageDefines.REQUEST_ACTION), new List<string>() { player.PlayerID }), DateTime.Now + this._actiontimeout);
            player.SendMessageToPlayer(msg);
            MessageContent content;
            var re=player.ReceiveMessageFromPlayer(this._actiontimeout,SampleGameMessageDefines.RESPONSE_ACTION,out content);
            if (re)
                return (SampleGameAction)content.MessageBodyContent;
            else
                return SampleGameAction.None;
        }

        private void SendMessageToAllPlayer(Message msg)
        {
            // A Message can be written only once, so each player receives a fresh copy made from
            // this buffer.
            var buff = msg.CreateBufferedCopy(int.MaxValue);
            lock (GameRoom.Players)
            {
                foreach (var player in GameRoom.Players)
                {
                    player.SendMessageToPlayer(buff.CreateMessage());
                }
            }
        }

        public override void OnPlayerLeave(string playerid)
        {
            // Ends the game with Error and, as StopRun does, lets no new round begin.
            this._stopflag = true;
            if(_gameend!=null)
                _gameend(new GameEndEventArgs(){Result=GameResult.Error});
        }

        /// <summary>
        /// Does not interrupt a round in progress; the loop exits after broadcasting that round's
        /// result.
        /// </summary>
        public override void StopRun()
        {
            this._stopflag = true;
        }
    }
}
