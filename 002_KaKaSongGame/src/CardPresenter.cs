/*
 * Implements ICardPresenter by wrapping each placed card in a new GameCard view.
 */
using System.Windows;
using KaKaSongGame;
using RalleRix.Logic;

namespace KaKaSongGame
{
    public class CardPresenter : ICardPresenter
    {
        public FrameworkElement CreateCardView(CardInMap cardim)
        {
            return new GameCard() { CardData = cardim };
        }
    }
}
