/*
 * Binds LayoutRoot to the players ordered by score, taken once when the control loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Linq;
using System.Collections.Generic;
using KaKaSongGame.ViewModel;

namespace KaKaSongGame
{
    public partial class GameDashboard : UserControl
    {
        public GameDashboard()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(GameDashboard_Loaded);
        }

        void GameDashboard_Loaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as MainPageViewModel;
            var players = vm.PlayerList;
            var arr = new PlayerViewModel[players.Count];
            players.CopyTo(arr,0);
            var l = arr.ToList();
            // Comparing b to a gives descending order; with scores 3 and 7, the player with 7
            // comes first. Later score changes do not re-sort this copy.
            l.Sort( (a,b)=>b.GamePlayer.Score.CompareTo(a.GamePlayer.Score));
            LayoutRoot.DataContext = l;
        }
    }
}
