using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using KaKaSongGame.ViewModel;

namespace KaKaSongGame
{
    public partial class PlayerPinOperationView : UserControl
    {
        /// <summary>
        /// Code-behind for a user control that only loads its layout from XAML, with no logic.
        /// </summary>
        public PlayerPinOperationView()
        {
            InitializeComponent();
        }
    }
}
