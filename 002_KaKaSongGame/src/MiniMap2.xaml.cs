/*
 * Draws a minimap at one tenth of the main map's scale, with a rectangle marking the visible
 * MapWindow. On load it requires a MainPageViewModel and listens to two sources. MapWindow changes
 * move and resize the rectangle. A new MiniMapImage swaps the images and can start a sparkle.
 * Dragging the rectangle scales its position back up and writes it to MapWindow, whose change
 * notice then moves the rectangle through InitWindowRect.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using KaKaSongGame.ViewModel;

namespace KaKaSongGame
{
    public partial class MiniMap2 : UserControl
    {
        /// <summary>
        /// Offset of the press point inside the rectangle. Subtracting it while dragging keeps the
        /// rectangle from jumping so its corner sits under the pointer.
        /// </summary>
        private Point relativepos;
        private bool isDrag;

        public MiniMap2()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(MiniMap_Loaded);
        }

        void MiniMap_Loaded(object sender, RoutedEventArgs e)
        {
            MainPageVM = DataContext as MainPageViewModel;
            if(MainPageVM == null) 
                throw new Exception("datacontext is not mainpageviewmodel type.");
            MainPageVM.MapWindow.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(MapWindow_PropertyChanged);
            MainPageVM.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(vm_PropertyChanged);
            InitWindowRect();
        }

        MainPageViewModel _MainPageVM;
        public MainPageViewModel MainPageVM
        {
            get { return _MainPageVM; }
            set { _MainPageVM = value; }
        }

        void vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MiniMapImage")
            {
                SetNewMap(MainPageVM.MiniMapImage);
            }
        }

        void MapWindow_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            InitWindowRect();
        }

        void InitWindowRect()
        {
            if (mapwindowrect != null)
            {
                var win = MainPageVM.MapWindow;
                // A window 800 by 600 at X 1000, Y 500 becomes a rectangle 80 by 60 at left 100,
                // top 50.
                mapwindowrect.Width = win.Width * 0.1;
                mapwindowrect.Height = win.Height * 0.1;
                Canvas.SetLeft(mapwindowrect, win.X * 0.1);
                Canvas.SetTop(mapwindowrect, win.Y * 0.1);
            }
        }

        void SetNewMap(ImageSource bitmap)
        {
            if (mapimg != null)
            {
                // The previous new image moves into mapimg and the incoming one goes to newmapimg.
                // The sparkle runs only when mapimg ends up with an image.
                mapimg.Source = newmapimg.Source;
                newmapimg.Source = bitmap;
                if (mapimg.Source != null)
                    Sparkle();
            }
        }

        public void Sparkle()
        {
            var sb = this.Resources["Storyboard1"] as Storyboard;
            // Setting RepeatBehavior before Begin plays the storyboard ten times per sparkle.
            sb.RepeatBehavior = new RepeatBehavior(10.0);
            sb.Begin();
        }

        private void mapwindowrect_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            relativepos = e.GetPosition(mapwindowrect);
            isDrag = true;
        }

        private void mapwindowrect_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDrag)
            {
                Point mapw = e.GetPosition(rectpanel);
                Rect rect = new Rect();
                rect.Width = mapwindowrect.Width;
                rect.Height = mapwindowrect.Height;
                // Subtracting the press offset gives where the rectangle's top-left corner would
                // be inside rectpanel.
                rect.X = mapw.X - relativepos.X;
                rect.Y = mapw.Y - relativepos.Y;
                Dispatcher.BeginInvoke(() =>
                {
                    // Each axis is checked on its own, so a drag pinned at one edge can still move
                    // along the other. For example, rect.X 15 becomes MapWindow.X 150.
                    if (rect.Left >= 0 && rect.Right <= mappanel.ActualWidth)
                        MainPageVM.MapWindow.X = rect.X / 0.1;
                    if (rect.Top >= 0 && rect.Bottom <= mappanel.ActualHeight)
                        MainPageVM.MapWindow.Y = rect.Y / 0.1;
                }
                );
            }
        }

        private void mapwindowrect_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends dragging; later mouse moves over the rectangle are ignored until the next
            // press.
            isDrag = false;
        }

        private void minmax_click(object sender, RoutedEventArgs e)
        {
            // Switches the map panel between shown and collapsed each time it is clicked.
            if (mappanel.Visibility == Visibility.Collapsed)
                mappanel.Visibility = Visibility.Visible;
            else
                mappanel.Visibility = Visibility.Collapsed;
        }
    }
}
