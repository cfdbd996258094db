/*
 * Serializable player record that raises PropertyChanged when its ID, display name or state takes
 * a new value, so a UI bound to a room's player list can update single entries. The setters skip
 * the event when the new value equals the old one.
 */
using System.Runtime.Serialization;
using OnlineGameLibrary.MessageEx;
using System.ComponentModel;

namespace OnlineGameLibrary.Contract
{
    [DataContract(Namespace = "http://gameservice")]
    public partial class Player : INotifyPropertyChanged
    {
        private string playerid;

        [DataMember]
        public string PlayerID
        {
            get { return playerid; }
            set {
                // String != compares contents, so assigning the same ID text again raises no
                // event.
                if (playerid != value)
                {
                    playerid = value;
                    onPropertyChanged("PlayerID");
                }
            }
        }
        private string playerdisplayname;
    
        [DataMember]
        public string PlayerDisplayName
        {
            get { return playerdisplayname; }
            set
            {
                if (playerdisplayname != value)
                {
                    playerdisplayname = value;
                    onPropertyChanged("PlayerDisplayName");
                }
            }
        }
        private PlayerState playerstate;

        [DataMember]
        public PlayerState PlayerState
        {
            get { return playerstate; }
            set {if (playerstate != value){playerstate = value;onPropertyChanged("PlayerState");} }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when a handler is attached; invoking a null event delegate would
        /// throw.
        /// </summary>
        private void onPropertyChanged(string propertyname)
        {
            if (PropertyChanged!=null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }
    }
}
