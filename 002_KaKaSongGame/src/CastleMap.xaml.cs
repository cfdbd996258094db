using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using KaKaSongGame.ViewModel;
using RalleRix.Logic;

namespace KaKaSongGame
{
    /// <summary>
    /// The board: every tile placed on the view model's CardMap as a GameCard at its row and column,
    /// every claim as a PlayerPin at the claimed side. The local player places the drawn tile and
    /// claims regions here.
    /// </summary>
    public partial class CastleMap : UserControl
    {
        const double CardSize = 100;

        /// <summary>
        /// One cell a placed tile, holding its GameCard and the pins on it.
        /// </summary>
        private Grid[,] _cells = new Grid[CardMap.SIZE, CardMap.SIZE];

        private GameCard _cardcandidate;
        private PlayerPin _pincandidate;
        private int _pinrow, _pincolumn;

        private MainPageViewModel _mainpagevm;

        public CastleMap()
        {
            InitializeComponent();
            board.Width = CardMap.SIZE * CardSize;
            board.Height = CardMap.SIZE * CardSize;
            Loaded += new RoutedEventHandler(CastleMap_Loaded);
            SizeChanged += new SizeChangedEventHandler(CastleMap_SizeChanged);
        }

        void CastleMap_Loaded(object sender, RoutedEventArgs e)
        {
            _mainpagevm = DataContext as MainPageViewModel;
            _mainpagevm.MapWindow.PropertyChanged += new PropertyChangedEventHandler(MapWindow_PropertyChanged);
            foreach (var player in _mainpagevm.PlayerList)
                player.PropertyChanged += new PropertyChangedEventHandler(Player_PropertyChanged);
            _mainpagevm.CardMap.RegionCompleted += (s, arg) => arg.Region.OwnerPuppets.ForEach(RemovePin);
            _mainpagevm.CardMap.RegionMerged += (s, arg) =>
            {
                if (arg.Result.RemovedPuppet != null)
                    RemovePin(arg.Result.RemovedPuppet);
            };
            ScrollToWindow();
        }

        /// <summary>
        /// The map window is as large as the map; at first it shows the middle of the board.
        /// </summary>
        void CastleMap_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var window = (DataContext as MainPageViewModel).MapWindow;
            if (e.PreviousSize.Width == 0)
            {
                window.X = (board.Width - e.NewSize.Width) / 2;
                window.Y = (board.Height - e.NewSize.Height) / 2;
            }
            window.Width = e.NewSize.Width;
            window.Height = e.NewSize.Height;
            LayoutRoot.Clip = new RectangleGeometry() { Rect = new Rect(0, 0, e.NewSize.Width, e.NewSize.Height) };
        }

        void MapWindow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ScrollToWindow();
        }

        void ScrollToWindow()
        {
            scroll.X = -_mainpagevm.MapWindow.X;
            scroll.Y = -_mainpagevm.MapWindow.Y;
        }

        /// <summary>
        /// KakaSongGame1 sets the drawn tile after the PutCard state, and the placed tile before
        /// the PutCardComplete state.
        /// </summary>
        void Player_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var player = sender as PlayerViewModel;
            bool isme = player.GamePlayer == _mainpagevm.PlayerMe;
            if (e.PropertyName == "PlayerState")
            {
                if (player.PlayerState == PlayerVMState.PutCardComplete)
                    ShowCard(player.CardInMap);
                if (isme)
                {
                    EndAction();
                    if (player.PlayerState == PlayerVMState.PutPuppet)
                        BeginPutPuppet(player);
                }
            }
            else if (e.PropertyName == "CardInMap" && isme && player.PlayerState == PlayerVMState.PutCard)
            {
                BeginPutCard(player.CardInMap);
            }
            else if (e.PropertyName == "PuppetOperation")
            {
                var operation = player.PuppetOperation;
                _cells[operation.Row, operation.Column].Children.Add(
                    new PlayerPin() { PuppetColor = player.PlayerColor, Position = operation.Direction, Width = 30, Height = 30 });
            }
        }

        /// <summary>
        /// Takes the pin of a token that the rules gave back off its tile.
        /// </summary>
        void RemovePin(PlayerPuppet puppet)
        {
            var cell = _cells[puppet.Position.Row, puppet.Position.Column];
            RemoveFromParent(cell.Children.OfType<PlayerPin>().FirstOrDefault(pin => pin.Position == puppet.Position.OpenDirection));
        }

        void ShowCard(CardInMap cardim)
        {
            var cell = new Grid() { Width = CardSize, Height = CardSize };
            cell.Children.Add(new GameCard() { CardData = cardim });
            Canvas.SetLeft(cell, cardim.Column * CardSize);
            Canvas.SetTop(cell, cardim.Row * CardSize);
            board.Children.Add(cell);
            _cells[cardim.Row, cardim.Column] = cell;

            // The mini map shows the board at a tenth of its size.
            var bitmap = new WriteableBitmap((int)(board.Width * 0.1), (int)(board.Height * 0.1));
            bitmap.Render(board, new ScaleTransform() { ScaleX = 0.1, ScaleY = 0.1 });
            bitmap.Invalidate();
            _mainpagevm.MiniMapImage = bitmap;
        }

        /// <summary>
        /// The drawn tile goes to the empty cell the player clicks, and turns when clicked.
        /// </summary>
        void BeginPutCard(CardInMap cardim)
        {
            _cardcandidate = new GameCard() { CardData = cardim, Width = CardSize, Height = CardSize };
            _cardcandidate.CanRotate = true;
            skipbutton.Visibility = Visibility.Collapsed;
            actionpanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The token goes to the side, or the centre, of the placed tile the player clicks.
        /// </summary>
        void BeginPutPuppet(PlayerViewModel me)
        {
            _pincandidate = new PlayerPin() { PuppetColor = me.PlayerColor, Width = 30, Height = 30 };
            skipbutton.Visibility = Visibility.Visible;
            actionpanel.Visibility = Visibility.Visible;
        }

        void EndAction()
        {
            RemoveFromParent(_cardcandidate);
            RemoveFromParent(_pincandidate);
            _cardcandidate = null;
            _pincandidate = null;
            actionpanel.Visibility = Visibility.Collapsed;
        }

        static void RemoveFromParent(FrameworkElement element)
        {
            var parent = element == null ? null : element.Parent as Panel;
            if (parent != null)
                parent.Children.Remove(element);
        }

        private void board_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var pos = e.GetPosition(board);
            int row = (int)(pos.Y / CardSize);
            int col = (int)(pos.X / CardSize);
            if (row < 0 || col < 0 || row >= CardMap.SIZE || col >= CardMap.SIZE)
                return;
            if (_cardcandidate != null && _cells[row, col] == null)
            {
                _cardcandidate.CardData.Row = row;
                _cardcandidate.CardData.Column = col;
                Canvas.SetLeft(_cardcandidate, col * CardSize);
                Canvas.SetTop(_cardcandidate, row * CardSize);
                if (_cardcandidate.Parent == null)
                    board.Children.Add(_cardcandidate);
            }
            else if (_pincandidate != null && _cells[row, col] != null)
            {
                _pinrow = row;
                _pincolumn = col;
                _pincandidate.Position = SideAt(pos.X / CardSize - col, pos.Y / CardSize - row);
                RemoveFromParent(_pincandidate);
                _cells[row, col].Children.Add(_pincandidate);
            }
        }

        /// <summary>
        /// The centre of the tile, else the side nearest to the point; x and y run from 0 to 1.
        /// </summary>
        static OpenDirection SideAt(double x, double y)
        {
            if (Math.Abs(x - 0.5) < 0.2 && Math.Abs(y - 0.5) < 0.2)
                return OpenDirection.Center;
            double nearest = Math.Min(Math.Min(x, 1 - x), Math.Min(y, 1 - y));
            if (nearest == x)
                return OpenDirection.Left;
            if (nearest == y)
                return OpenDirection.Top;
            if (nearest == 1 - x)
                return OpenDirection.Right;
            return OpenDirection.Bottom;
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            if (_cardcandidate != null && _cardcandidate.Parent != null
                && _mainpagevm.CardMap.TestSetCard(_cardcandidate.CardData))
            {
                _mainpagevm.SetCard(_cardcandidate.CardData);
            }
            else if (_pincandidate != null && _pincandidate.Parent != null
                && _mainpagevm.CardMap.TestSetOwner(_pinrow, _pincolumn, _pincandidate.Position, _mainpagevm.PlayerMe))
            {
                _mainpagevm.SetOwner(true, _pinrow, _pincolumn, _pincandidate.Position);
            }
            else
            {
                MessageBox.Show("cannot put here");
                return;
            }
            EndAction();
        }

        private void skip_Click(object sender, RoutedEventArgs e)
        {
            _mainpagevm.SetOwner(false, 0, 0, OpenDirection.Center);
            EndAction();
        }
    }
}
