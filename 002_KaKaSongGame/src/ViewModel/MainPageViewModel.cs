/*
 * Holds the state the main game page binds to and sends the local player's moves to the server.
 * The constructor wraps each player in a PlayerViewModel with a colour picked by position, finds
 * the local player by ID, builds a CardMap from the raw player list and piece count, and keeps the
 * message delegate. Settable properties raise PropertyChanged only when the value really changes.
 * SetCard and SetOwner pack a move into a Message and hand it at once to that delegate; the view
 * model keeps no record of sent moves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using RalleRix.Logic;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Collections.ObjectModel;
using OnlineGameLibrary.Contract;
using OnlineGameLibrary.MessageEx;
using System.ServiceModel.Channels;
using OnlineGameLibrary;
using System.Windows.Browser;
using KakaSongGame.Contract;

namespace KaKaSongGame.ViewModel
{
    public class MainPageViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Delegate every outgoing move goes through; the constructor does not check it, so a null
        /// delegate fails only when the first move is sent.
        /// </summary>
        private Action<Message> _messagechannel;

        /// <summary>
        /// Seven colours, assigned by player order; they repeat from the eighth player on.
        /// </summary>
        private Color[] PresetColors = new Color[]{ Colors.Red,
                                                    Colors.Green,
                                                    Colors.Yellow, 
                                                    Colors.Black, 
                                                    Colors.Blue, 
                                                    Colors.Brown, 
                                                    Colors.Purple};
                                  
        /// <summary>
        /// The constructor sets properties before anyone can subscribe, so its assignments raise no
        /// notifications that any view receives.
        /// </summary>
        public MainPageViewModel(IList<GamePlayer> players, 
                                 string playermeid, 
                                 int puppetcount,
                                 TimeSpan actiontimeout,
                                 Action<Message> messagechannel)
        {
            MapWindow = new MyRect();

            this.ActionTimeout = actiontimeout;
            this.PuppetNumber = puppetcount;
            // Select is lazy; the ObservableCollection constructor runs it once, so each
            // GamePlayer gets exactly one PlayerViewModel, in list order.
            var playerviewlist = players.Select(gp=>new PlayerViewModel(){GamePlayer=gp});
            PlayerList = new ObservableCollection<PlayerViewModel>(playerviewlist);

            for(int i=0;i<PlayerList.Count;i++)
            {
                // The colour index wraps with modulo: the ninth player (i = 8) gets 8 % 7 = 1,
                // which is Green, the same as the second player.
                PlayerList[i].PlayerColor = PresetColors[i % PresetColors.Length];
            }
            // First throws InvalidOperationException if no player has this ID, so playermeid must
            // match an entry in players.
            PlayerMe = players.First(p => p.ID == playermeid);
            // CardMap gets the raw GamePlayer list, not the coloured view models, plus the same
            // piece count stored in PuppetNumber.
            this.CardMap = new CardMap(players, puppetcount);

            _messagechannel = messagechannel;
        }

        /// <summary>
        /// Auto-property without notification: reassigning it does not refresh bindings.
        /// </summary>
        public OnlineGameLibrary.Contract.GameInfo GameInfo { get; set; }

        private int puppetnumber;

        public int PuppetNumber
        {
            get { return puppetnumber; }
            set { if (puppetnumber != value) { puppetnumber = value; onPropertyChanged("PuppetNumber"); } }
        }

        TimeSpan actiontimeout;
        public TimeSpan ActionTimeout {
            get {return actiontimeout;}
            set { if(actiontimeout!=value) {actiontimeout = value; onPropertyChanged("ActionTimeout"); }}
        }

        MyRect mapwindow;
        public MyRect MapWindow
        {
            get { return mapwindow; }
            // Comparison is by reference, so changing X or Y on the current MyRect does not raise
            // MapWindow; MyRect raises its own events for that.
            set { if (mapwindow != value) { mapwindow = value; onPropertyChanged("MapWindow");} }
        }

        ImageSource minimapimage;

        public ImageSource MiniMapImage
        {
            get { return minimapimage; }
            set { if (minimapimage != value) { minimapimage = value; onPropertyChanged("MiniMapImage"); } }
        }

        CardMap cardmap;
        public CardMap CardMap {
            get { return cardmap; }
            set { if (cardmap != value) { cardmap = value; onPropertyChanged("CardMap"); } }
        }

        ObservableCollection<PlayerViewModel> playerlist;
        public ObservableCollection<PlayerViewModel> PlayerList {
            get { return playerlist; }
            set { if (playerlist != value) { playerlist = value; onPropertyChanged("PlayerList"); } }
        }

        #region PropertyChanged event
        public event PropertyChangedEventHandler PropertyChanged;

        private void onPropertyChanged(string propertyname)
        {

            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }
        #endregion

        /// <summary>
        /// Chosen in the constructor from players; later assignments raise no PropertyChanged.
        /// </summary>
        public GamePlayer PlayerMe { get; set; }

        /// <summary>
        /// Auto-property without notification; this class never reads it.
        /// </summary>
        public IPlayerActionUI PlayerActionUI { get; set; }


        /// <summary>
        /// Sends the placed card, with its position and rotation as held in CardInMap, as a
        /// put-card response message.
        /// </summary>
        internal void SetCard(CardInMap cardim)
        {
            var operationmsg=MessageUtil.CreateMessage(FENMEVIKGameMessageDefines.RESPONSE_PUT_CARD, cardim);
            _messagechannel(operationmsg);
        }

        /// <summary>
        /// Both branches send the same message type with the same row, column and direction; they
        /// differ only in IsPutPuppet, which tells the receiver whether a piece is placed or
        /// declined.
        /// </summary>
        internal void SetOwner(bool isset, int row, int col, OpenDirection dir)
        {
            Message operationmsg=null;
            if (isset)
                operationmsg = MessageUtil.CreateMessage(FENMEVIKGameMessageDefines.RESPONSE_PUT_PUPPET,
                                                new PuppetOperation()
                                                {
                                                    IsPutPuppet = true,
                                                    Column =col,
                                                    Row=row,
                                                    Direction =dir
                                                });
            else
                operationmsg = MessageUtil.CreateMessage(FENMEVIKGameMessageDefines.RESPONSE_PUT_PUPPET,
                                                new PuppetOperation()
                                                {
                                                    IsPutPuppet = false,
                                                    Column =col,
                                                    Row=row,
                                                    Direction =dir
                                                });
            // The message goes out right away through the caller-supplied delegate, which decides
            // how it is delivered.
            _messagechannel(operationmsg);
        }

    }
}
