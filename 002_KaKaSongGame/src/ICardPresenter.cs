/*
 * Lets callers turn a placed card into a UI element.
 */
using System.Windows;
using RalleRix.Logic;

namespace KaKaSongGame
{
    public interface ICardPresenter
    {
        FrameworkElement CreateCardView(CardInMap cardim);
    }
}
