/*
 * Rectangle data object: position and size stored as doubles, raising PropertyChanged so bindings
 * follow each change.
 */
using System.ComponentModel;
using System.Windows;

namespace KaKaSongGame
{
    public class MyRect : INotifyPropertyChanged
    {
        private double x;

        public double X
        {
            get { return x; }
            set
            {
                // Equal values raise no event. Because NaN != NaN is true, assigning NaN raises
                // the event every time, even if the value was already NaN.
                if (x != value)
                {
                    x = value;
                    onPropertyChanged("X");
                }
            }
        }

        private double y;

        public double Y
        {
            get { return y; }
            set
            {
                if (y != value)
                {
                    y = value;
                    onPropertyChanged("Y");
                }
            }
        }

        private double width;

        public double Width
        {
            get { return width; }
            set
            {
                // No range check is made, so zero or negative widths and heights are stored and
                // reported like any other value.
                if (width != value)
                {
                    width = value;
                    onPropertyChanged("Width");
                }
            }
        }

        private double height;

        public double Height
        {
            get { return height; }
            set
            {
                if (height != value)
                {
                    height = value;
                    onPropertyChanged("Height");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is read and called only if at least one subscriber is attached; without
        /// subscribers the setters just store the value.
        /// </summary>
        private void onPropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

    }
}
