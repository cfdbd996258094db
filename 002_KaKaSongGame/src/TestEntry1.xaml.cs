using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace KaKaSongGame
{
    public partial class TestEntry1 : UserControl
    {
        public TestEntry1()
        {
            InitializeComponent();
           
        }

        /// <summary>
        /// Shows a church card in gc1. Only CardType is set, and every other card field keeps
        /// its default.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var card = new RalleRix.Logic.CardInMap(){Card = new RalleRix.Logic.Card()
                                                           {
                                                               CardType = RalleRix.Logic.CardType.Church
                                                           }};

            this.gc1.CardData = card;
        }
    }
}
