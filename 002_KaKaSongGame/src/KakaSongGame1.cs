/*
 * Connects a game room's message channel to the Carcassonne board view: the constructor reads the
 * room's config, builds the player list and view model, and binds them to a new MainPage. Incoming
 * player messages are filtered by scope, every player who has not left is reset to waiting, and
 * then the request or response is applied to the card map and the player-action control on the UI
 * thread. Moves made in the view model leave through the callback that forwards them to the game
 * server.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using OnlineGameLibrary.Contract;
using OnlineGameLibrary.Game;
using System.ServiceModel.Channels;
using OnlineGameLibrary.MessageEx;
using KakaSongGame;
using KakaSongGame.Contract;
using KaKaSongGame.ViewModel;
using RalleRix.Logic;

namespace KaKaSongGame
{
    public class KakaSongGame1 : GameBase
    {
        MainPage _mainpagev;
        MainPageViewModel _mainpagevm;

        /// <summary>
        /// Both are filled from the room config in the constructor; the waiting time is given in
        /// whole seconds, so 10 becomes a 10-second TimeSpan.
        /// </summary>
        TimeSpan playerwaitingtime;
        int puppetcount;
        public KakaSongGame1(GameRoom gameroom, Player curplayer, IPlayerDuplexChannel channel)
            : base(gameroom, curplayer, channel)
        {

            // The casts unbox the config values, so each stored object must be a boxed int or the
            // constructor throws InvalidCastException.
            playerwaitingtime = TimeSpan.FromSeconds((int)gameroom.GameConfig.ConfigDict[GlobalConst.PlayerWaitingTime_Config]);
            puppetcount = (int)gameroom.GameConfig.ConfigDict[GlobalConst.PlayerPuppetCount_Config];
            // Each room player becomes a GamePlayer with the same ID and display name, and
            // getPlayerVM later matches players by that ID.
            var players = from p in this.GameRoom.Players
                          select new RalleRix.Logic.GamePlayer(p.PlayerID, p.PlayerDisplayName);


            _mainpagevm = new MainPageViewModel(players.ToList(), curplayer.PlayerID, puppetcount, playerwaitingtime, onPlayerSendMessage);

            _mainpagevm.GameInfo = gameroom.GameInfo;
            _mainpagev = new MainPage();
            _mainpagev.DataContext = _mainpagevm;
            // Every action handler below calls PlayerActionUI, so the page's player list control
            // is wired here at construction, before the handlers can use it.
            _mainpagevm.PlayerActionUI = _mainpagev.playerlist;
        }

        /// <summary>
        /// Returns the page built in the constructor; the setter discards assignments, so the view
        /// cannot be replaced.
        /// </summary>
        public override FrameworkElement GameUI
        {
            get
            {
                return this._mainpagev;
            }
            protected set
            {
            }
        }

        
        /// <summary>
        /// Messages outside the game's namespace are ignored. Only the first audience entry names
        /// the player acted upon, and LINQ First throws if the audience is empty.
        /// </summary>
        public override void onPlayerAction(string playerid, DateTime duetime, Message message)
        {
            var messagescope = MessageUtil.GetScope(message);
            if (GameMessageDefines.Namespace == messagescope)
            {
                var action = MessageUtil.GetAction(message);
                var audience = MessageUtil.GetAudience(message).First();

                var curplayervm = getPlayerVM(audience);

                // The reset is queued on the dispatcher before the action's own delegate, so it
                // runs first and the chosen player ends in the new state while the others show
                // Waiting.
                setAllPlayerWaiting();

                if (action == KakaSongGame.Contract.FENMEVIKGameMessageDefines.REQUEST_PUT_CARD.Action)
                {
                    // The card is read here, off the dispatcher, and only the view-model and
                    // control changes are marshalled through BeginInvoke.
                    var card = MessageUtil.GetMessage(FENMEVIKGameMessageDefines.REQUEST_PUT_CARD, message).MessageBodyContent as Card;
                    this.GameUI.Dispatcher.BeginInvoke(() =>
                        {
                            curplayervm.PlayerState = PlayerVMState.PutCard;
                            curplayervm.CardInMap = new CardInMap()
                            {
                                Card = card,
                               
                            };
                            this._mainpagevm.PlayerActionUI.SetCardCandidate(card, curplayervm.GamePlayer);
                        });
                    
                }
                else if (action == KakaSongGame.Contract.FENMEVIKGameMessageDefines.REQUEST_PUT_PUPPET.Action)
                {
                    this.GameUI.Dispatcher.BeginInvoke(() =>
                    {
                        curplayervm.PlayerState = PlayerVMState.PutPuppet;
                        this._mainpagevm.PlayerActionUI.SetPuppetCandidate(curplayervm.GamePlayer);
                    });
                }
                else if (action == KakaSongGame.Contract.FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD.Action)
                {
                    var gplayervm = getPlayerVM(audience);
                    var re = MessageUtil.GetMessage(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD, message);
                    // A null body, including one that is not a CardInMap, is treated as a timeout;
                    // otherwise the placement is tested against the map before both the map and
                    // the action control are updated.
                    var cardim = re.MessageBodyContent as CardInMap;
                    this.GameUI.Dispatcher.BeginInvoke(() =>
                    {
                        if (cardim != null)
                        {
                            if (!this._mainpagevm.CardMap.TestSetCard(cardim))
                            {
                                MessageBox.Show("cannot put here");
                            }
                            else
                            {
                                gplayervm.CardInMap = cardim;
                                gplayervm.PlayerState = PlayerVMState.PutCardComplete;
                                _mainpagevm.CardMap.SetCard(cardim, gplayervm.GamePlayer);
                                _mainpagevm.PlayerActionUI.SetCard(cardim, gplayervm.GamePlayer);
                            }
                        }
                        else
                        {
                            gplayervm.PlayerState = PlayerVMState.Timeout;
                            _mainpagevm.PlayerActionUI.PlayerActionTimeout(gplayervm.GamePlayer);
                        }
                    });
                    
                }
                else if (action == KakaSongGame.Contract.FENMEVIKGameMessageDefines.RESPONSE_PUT_PUPPET.Action)
                {
                    var gplayervm = getPlayerVM(audience);
                    var re = MessageUtil.GetMessage(FENMEVIKGameMessageDefines.RESPONSE_PUT_PUPPET, message);
                    var puppet = re.MessageBodyContent as PuppetOperation;
                    this.GameUI.Dispatcher.BeginInvoke(() =>
                    {
                        if (puppet != null)
                        {
                            // A declined puppet placement returns without touching state, leaving
                            // the player Waiting from the earlier reset.
                            if (!puppet.IsPutPuppet)
                                return;

                            // A null region or a refused TestSetOwner both show a message and
                            // change nothing; only a passing test sets the owner in the map and in
                            // the control.
                            var region = _mainpagevm.CardMap.GetRegion(puppet.Row, puppet.Column, puppet.Direction);
                            if (region == null)
                            {
                                MessageBox.Show("cannot put here");
                            }
                            else
                            {

                                if (!this._mainpagevm.CardMap.TestSetOwner(region, gplayervm.GamePlayer))
                                {
                                    MessageBox.Show("cannot put here");
                                }
                                else
                                {
                                    gplayervm.PlayerState = PlayerVMState.PutPuppetComplete;
                                    gplayervm.PuppetOperation = puppet;
                                    _mainpagevm.CardMap.SetOwner(puppet.Row, puppet.Column, puppet.Direction, gplayervm.GamePlayer);
                                    _mainpagevm.PlayerActionUI.SetOwner(puppet.Row, puppet.Column, puppet.Direction, gplayervm.GamePlayer);
                                }
                            }
                        }
                        else
                        {
                            gplayervm.PlayerState = PlayerVMState.Timeout;
                            _mainpagevm.PlayerActionUI.PlayerActionTimeout(gplayervm.GamePlayer);
                        }
                    });
                    
                }

              
            }
            
        }


        /// <summary>
        /// Reveals the page's dashboard through the dispatcher, like every other UI change in this
        /// class.
        /// </summary>
        public override void GameEnd()
        {
            this._mainpagev.Dispatcher.BeginInvoke(() =>
            {
                this._mainpagev.dashboard.Visibility = Visibility.Visible;
            });
            
        }
        /// <summary>
        /// Passed to the view model as its send callback, so outgoing moves reach the game server
        /// through GameBase.
        /// </summary>
        private void onPlayerSendMessage(Message msg)
        {
            SendMessageToGameServer(msg);
        }

        /// <summary>
        /// This override and DisposeGame only defer to GameBase.
        /// </summary>
        public override void onGameAction(DateTime duetime, Message msg)
        {
            base.onGameAction(duetime, msg);
        }

        public override void DisposeGame()
        {
            base.DisposeGame();
        }

        /// <summary>
        /// Marks the leaving player as Leave; setAllPlayerWaiting skips that state, so later resets
        /// do not revive the player.
        /// </summary>
        public override void onPlayerLeave(string playerid)
        {
            this._mainpagev.Dispatcher.BeginInvoke(() =>
            {
                var gplayervm = getPlayerVM(playerid);
                gplayervm.PlayerState = PlayerVMState.Leave;
            });
        }

        private void setAllPlayerWaiting()
        {
            this.GameUI.Dispatcher.BeginInvoke(() =>
            {
                foreach (var p in this._mainpagevm.PlayerList)
                {
                    if (p.PlayerState != PlayerVMState.Leave)
                        p.PlayerState = PlayerVMState.Waiting;
                }
            });
            
        }

        /// <summary>
        /// Finds the view model by GamePlayer ID; First throws InvalidOperationException when no
        /// player has that ID.
        /// </summary>
        PlayerViewModel getPlayerVM(string playerid)
        {
            return this._mainpagevm.PlayerList.First(p => p.GamePlayer.ID == playerid);
        }




    }

}
