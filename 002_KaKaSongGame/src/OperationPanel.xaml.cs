/*
 * User control whose code only loads its XAML-defined content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using KaKaSongGame.ViewModel;

namespace KaKaSongGame
{
    public partial class OperationPanel : UserControl
    {
        public OperationPanel()
        {
            InitializeComponent();
        }
    }
}
