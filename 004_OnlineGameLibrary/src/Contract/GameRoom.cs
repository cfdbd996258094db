/*
 * Serializable room state that also raises PropertyChanged, so a bound UI can follow room updates.
 * GameId, GameConfig, Players and GameState raise the event only when the new value differs from
 * the old one, while GameInfo is set silently. GameConfig and Players are compared by reference,
 * so changing values inside them raises nothing here.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace OnlineGameLibrary.Contract
{
    [DataContract(Namespace = "http://gameservice")]
    public class GameRoom : INotifyPropertyChanged
    {
        public GameRoom()
        {
            // Each new room starts with an empty player list; replacing the whole collection later
            // raises PropertyChanged for Players.
            Players = new ObservableCollection<Player>();
        }

        GameInfo _gameinfo;

        [DataMember]
        public GameInfo GameInfo
        {
            get { return _gameinfo; }
            set { _gameinfo = value; }
        }

        private Guid _guidid;

        [DataMember]
        public Guid GameId
        {
            get { return _guidid; }
            set {if (_guidid != value) { _guidid = value; onPropertyChanged("GameId"); } }
        }

        private GameConfig _gameconfig;

        [DataMember]
        public GameConfig GameConfig
        {
            get { return _gameconfig; }
            set { if (_gameconfig != value) { _gameconfig = value;onPropertyChanged("GameConfig"); } }
        }

        private ObservableCollection<Player> _players;

        [DataMember]
        public ObservableCollection<Player> Players
        {
            get { return _players; }
            set { if (_players != value) { _players = value; onPropertyChanged("Players"); } }
        }

        GameState _gamestate;

        [DataMember]
        public GameState GameState
        {
            get { return _gamestate; }
            set { if (_gamestate != value) { _gamestate = value; onPropertyChanged("GameState"); } }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when a handler is attached, since invoking a null event delegate
        /// throws.
        /// </summary>
        private void onPropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }
    }
}
