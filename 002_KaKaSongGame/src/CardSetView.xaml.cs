using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using RalleRix.Logic;
using KaKaSongGame.ViewModel;

namespace KaKaSongGame
{
    /// <summary>
    /// CardSetView shows the current card of a card set, supports clockwise rotate, anticlockwise rotate
    /// and dragging the card
    /// </summary>
    public partial class CardSetView : UserControl
    {
        CardSet _cards;
        ICardPresenter _presenter;

        public CardSetView()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(CardSetView_Loaded);
        }

        void CardSetView_Loaded(object sender, RoutedEventArgs e)
        {
            InitView();
        }

        /// <summary>
        /// Current card shown in cardset
        /// </summary>
        public CardInMap CurrentCard {
            get;
            set;
        }

        /// <summary>
        /// View next card in card set
        /// </summary>
        public void Next()
        {
            // Both storyboards are stopped so a half-finished rotation from the previous card does
            // not carry over to the next one.
            clockwiseSB.Stop();
            anticlockwiseSB.Stop();

            ShowCard();
        }

        /// <summary>
        /// Show card
        /// </summary>
        private void ShowCard()
        {
            var cardview= _presenter.CreateCardView(CurrentCard);
            cardcontainer2.Children.Clear();
            cardcontainer2.Children.Add(cardview);
        }

        /// <summary>
        /// Init the view, create the card presenter and the card set
        /// </summary>
        public void InitView()
        {
            _presenter = new CardPresenter();
            _cards = new CardSet();

            // Next shows CurrentCard, so CurrentCard must be set before the view loads or the
            // presenter receives null.
            Next();
        }

        //clockwise rotate the card
        private void Clockwise_rotate(object sender, RoutedEventArgs e)
        {
            // Adding 1 modulo 4 steps clockwise through the four RotationDegree values, e.g. 3
            // wraps to 0.
            CurrentCard.Rotation = (RotationDegree)(((int)CurrentCard.Rotation + 1) % 4);
            clockwiseSB.Begin();
        }
                    //anticlockwise rotate the card
        private void AntiClockwise_rotate(object sender, RoutedEventArgs e)
        {
            // Adding 3 instead of subtracting 1 keeps the value non-negative: 0 becomes 3 rather
            // than -1.
            CurrentCard.Rotation = (RotationDegree)(((int)CurrentCard.Rotation+3)%4);
            anticlockwiseSB.Begin();

        }

        private void panelDragDropTarget1_GiveFeedback(object sender, Microsoft.Windows.GiveFeedbackEventArgs e)
        {
        }

        private void panelDragDropTarget1_Drop(object sender, Microsoft.Windows.DragEventArgs e)
        {

        }

        private void panelDragDropTarget1_ItemDragCompleted(object sender, ItemDragEventArgs e)
        {

        }

        private void panelDragDropTarget1_ItemDroppedOnSource(object sender, Microsoft.Windows.DragEventArgs e)
        {

        }

        /// <summary>
        /// Only copy is allowed, so the card stays in the set while a copy is dropped on the map.
        /// </summary>
        private void panelDragDropTarget1_ItemDroppedOnTarget(object sender, ItemDragEventArgs e)
        {
            e.Effects = Microsoft.Windows.DragDropEffects.Copy;
        }

        private void panelDragDropTarget1_ItemDragStarting(object sender, ItemDragEventArgs e)
        {
            e.AllowedEffects = Microsoft.Windows.DragDropEffects.Copy;
            // The dragged payload is the CurrentCard object itself, carrying its present rotation.
            e.Data = CurrentCard;
        }
    } 
}
