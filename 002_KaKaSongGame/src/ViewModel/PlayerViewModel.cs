/*
 * Bindable state for one player: the game player, a card on the map, a view state, a color and a
 * puppet operation. Each setter stores a new value and raises PropertyChanged with the property's
 * name, and stays silent when the value is equal. Subscribing and unsubscribing use a lock-free
 * compare-and-swap loop on the handler field instead of a lock.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;

using RalleRix.Logic;
using KakaSongGame.Contract;

namespace KaKaSongGame.ViewModel
{
    public class PlayerViewModel:INotifyPropertyChanged
    {
        #region PropertyChanged members

        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler assumedHandler;

                // Reads the current delegate, builds the combined one, and publishes it only if
                // the field still holds what was read. If another thread changed the field in
                // between, the loop retries with the fresh value.
                do
                {
                    oldHandler = _propertyChanged;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);
                    assumedHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChanged, newHandler, oldHandler);

                }
                while (assumedHandler != oldHandler);
            }

            remove
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler assumedHandler;

                // Same retry loop as add, using Delegate.Remove; removing a handler that is not
                // subscribed leaves the list unchanged.
                do
                {
                    oldHandler = _propertyChanged;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(oldHandler, value);
                    assumedHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChanged, newHandler, oldHandler);

                }
                while (assumedHandler != oldHandler);
            }
        }

        /// <summary>
        /// The name passed must match the property's name exactly, or bindings listening for that
        /// property are not refreshed.
        /// </summary>
        private void onPropertyChanged(string propertyname)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        #endregion

        GamePlayer gplayer;

        public GamePlayer GamePlayer
        {
            get { return gplayer; }
            set
            {
                // Assigning the current value again raises no notice.
                if (value != gplayer)
                {
                    gplayer = value;
                    onPropertyChanged("GamePlayer");
                }
            }
        }

        CardInMap cardinmap;

        public CardInMap CardInMap
        {
            get { return cardinmap; }
            set { if (value != cardinmap) { cardinmap = value; onPropertyChanged("CardInMap"); } }
        }

        PlayerVMState playerstate;

        public PlayerVMState PlayerState
        {
            get { return playerstate; }
            set { if (value != playerstate) { playerstate = value; onPropertyChanged("PlayerState"); } }
        }

        Color playercolor;

        public Color PlayerColor
        {
            get { return playercolor; }
            // Color is a struct, so this compares its channel values; setting an equal color
            // raises nothing.
            set { if (value != playercolor) { playercolor = value; onPropertyChanged("PlayerColor"); } }
        }

        PuppetOperation puppetop;

        public PuppetOperation PuppetOperation
        {
            get { return puppetop; }
            set { if (value != puppetop) { puppetop = value; onPropertyChanged("PuppetOperation"); } }
        }
    }
}
