/*
 * Code-behind for the drawpad control; its constructor only loads the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using KaKaSongGame.CtrlEx;

namespace KaKaSongGame
{
    public partial class drawpad : UserControl
    {
        public drawpad()
        {
            InitializeComponent();
        }

        
    }
}
