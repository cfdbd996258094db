/*
 * Code-behind for the board view; its creator sets DataContext to a MainPageViewModel, and the
 * button handler only reads that back.
 */
using System.Windows;
using System.Windows.Controls;
using KaKaSongGame.ViewModel;
using RalleRix.Logic;

namespace KaKaSongGame
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as MainPageViewModel;
        }
    }
}
