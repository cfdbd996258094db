/*
 * Shows each player's panel and drives its action countdown as the IPlayerActionUI. Panels from
 * the item templates register in two dictionaries keyed by player ID as they load: the body panel
 * with the token pins, and the header holding the actiontimer. SetCardCandidate puts the drawn
 * card into the body panel and starts the header timer with a callback that removes the card.
 * SetPuppetCandidate starts the timer with an empty callback. SetCard and PlayerActionTimeout stop
 * the timer and run the callback; SetOwner stops it without running it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Expression.Interactivity.Layout;
using System.Linq;

using KaKaSongGame.ViewModel;
using RalleRix.Logic;

namespace KaKaSongGame
{
    public partial class PlayerList : UserControl, IPlayerActionUI
    {
        /// <summary>
        /// Both maps are filled only by the Loaded handlers, so they cover just the panels that
        /// have loaded.
        /// </summary>
        private Dictionary<string, Panel> _playercontainerdict = new Dictionary<string, Panel>();
        private Dictionary<string, Panel> _playerheadercontainterdict = new Dictionary<string, Panel>();

        public PlayerList()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(PlayerList_Loaded);
        }

        void PlayerList_Loaded(object sender, RoutedEventArgs e)
        {
            MainPageVM = DataContext as MainPageViewModel;
        }

        MainPageViewModel _MainPageVM;
        public MainPageViewModel MainPageVM
        {
            get { return _MainPageVM; }
            set { _MainPageVM = value; }
        }

        public Panel GetPlayerContainer(string playerid)
        {
            // The indexer throws KeyNotFoundException if the player's panel has not loaded yet.
            return _playercontainerdict[playerid];
        }

        Panel GetPlayerHeaderContainer(string playerid)
        {
            return _playerheadercontainterdict[playerid];
        }

        /// <summary>
        /// Shows the player's tokens left, following the rules' count as tokens are placed and
        /// given back.
        /// </summary>
        void GPlayerContainer_Loaded(object sender, RoutedEventArgs e)
        {
            var me = sender as Panel;
            var playervm = (me.DataContext as PlayerViewModel);
            // A reloaded panel overwrites its earlier entry for the same ID.
            _playercontainerdict[playervm.GamePlayer.ID] = me;
            var pinsp = me.FindName("pinsp") as Panel;
            // The handler keeps this pinsp; every load of the panel adds one more subscription to
            // the player.
            playervm.GamePlayer.PropertyChanged += (s, arg) =>
            {
                if (arg.PropertyName == "PuppetRemain")
                    ShowPins(pinsp, playervm);
            };
            ShowPins(pinsp, playervm);
        }

        /// <summary>
        /// One piece icon per token left, each animated for one second when it moves between
        /// panels.
        /// </summary>
        void ShowPins(Panel pinsp, PlayerViewModel playervm)
        {
            // Trims from the end, then adds. With 5 pins and PuppetRemain 3, the last two are
            // removed; with PuppetRemain 7, two are added.
            while (pinsp.Children.Count > playervm.GamePlayer.PuppetRemain)
                pinsp.Children.RemoveAt(pinsp.Children.Count - 1);
            for (int i = pinsp.Children.Count; i < playervm.GamePlayer.PuppetRemain; i++)
            {
                var pin = new PlayerPin() { PuppetColor = playervm.PlayerColor, Width = 30, Height = 30 };
                FluidMoveBehavior fb = new FluidMoveBehavior() { Duration = TimeSpan.FromMilliseconds(1000) };
                fb.EaseX = new CircleEase() { EasingMode = EasingMode.EaseOut };
                fb.EaseY = new CircleEase() { EasingMode = EasingMode.EaseOut };
                // Attaching FluidMoveBehavior animates layout moves of the pin with ease-out over
                // one second.
                fb.Attach(pin);
                pinsp.Children.Add(pin);
            }
        }

        void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            var me = sender as Panel;
            var playervm = (me.DataContext as PlayerViewModel);
            _playerheadercontainterdict[playervm.GamePlayer.ID] = me;
        }

        PlayerViewModel getPlayerVM(string id)
        {
            // First throws if no player in the list has this ID.
            return MainPageVM.PlayerList.First(p => p.GamePlayer.ID == id);
        }

        /// <summary>
        /// Placing a piece ends the player's countdown without running its timeout callback.
        /// </summary>
        public void SetOwner(int row, int col, OpenDirection dir, GamePlayer player)
        {
            var container = GetPlayerHeaderContainer(player.ID);
            var timer = container.FindName("actiontimer") as ActionTimer;
            timer.DeactiveTimer(false);
        }

        /// <summary>
        /// Placing the card ends the countdown and runs its callback, which takes the drawn card out
        /// of the player's panel; the board shows the placed tile.
        /// </summary>
        public void SetCard(CardInMap cardim, GamePlayer player)
        {
            var container = GetPlayerHeaderContainer(player.ID);
            var timer = container.FindName("actiontimer") as ActionTimer;
            timer.DeactiveTimer(true);
        }

        public void SetCardCandidate(Card card, GamePlayer player)
        {
            var container = GetPlayerContainer(player.ID);
            var header = GetPlayerHeaderContainer(player.ID);
            var timer = header.FindName("actiontimer") as ActionTimer;
            var pvm = getPlayerVM(player.ID);
            var cardview = new GameCard() { Width = 60, Height = 60, 
                CardData = new CardInMap() { Card = card } };
            FluidMoveBehavior fb = new FluidMoveBehavior() { Duration = TimeSpan.FromMilliseconds(1000) };
            fb.EaseX = new CircleEase() { EasingMode = EasingMode.EaseOut };
            fb.EaseY = new CircleEase() { EasingMode = EasingMode.EaseOut };
            fb.Attach(cardview);
            container.Children.Add(cardview);
            // The callback can run from a timeout, from DeactiveTimer(true), or from the next
            // ActiveTimer call. The Contains check makes any later run harmless once the card is
            // gone.
            timer.ActiveTimer(MainPageVM.ActionTimeout, () =>
            {
                if (container.Children.Contains(cardview))
                {
                    // The behavior is detached before the card view leaves the panel.
                    fb.Detach();
                    container.Children.Remove(cardview);
                }
            });
            // Selecting the player's view model brings the acting player's entry forward in the
            // accordion.
            accordion1.SelectedItem = pvm;
        }

        public void SetPuppetCandidate(GamePlayer player)
        {
            var container = GetPlayerHeaderContainer(player.ID);
            var timer = container.FindName("actiontimer") as ActionTimer;
            var pvm = getPlayerVM(player.ID);
            // An empty callback still replaces any pending one, after ActiveTimer has run that
            // earlier callback.
            timer.ActiveTimer(MainPageVM.ActionTimeout, () => {}
            );
            accordion1.SelectedItem = pvm;
        }

        public void PlayerActionTimeout(GamePlayer player)
        {
            var container = GetPlayerHeaderContainer(player.ID);
            var timer = container.FindName("actiontimer") as ActionTimer;
            // Running the callback on timeout takes an unplayed drawn card out of the player's
            // panel.
            timer.DeactiveTimer(true);
        }
    }
}
