/*
 * Makes the 10 by 10 black squares drawn as dots and keeps a canvas position that callers step
 * across the grid. The position starts at (10, 10). IncreaseX moves it 40 right, IncreaseY moves
 * it 40 down by default, and the Reset methods put either axis back, each refreshing Location.
 */
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows;

namespace Dots_And_Boxes.Helpers
{
    class Dot
    {
        private double _x;
        private double _y;
        private Point _location;
        public Point Location
        {
            get { return _location; }
            set { _location = value; }
        }
        private double _width = 10;
        private double _height = 10;

        public Dot()
        {
            _width = 10;
            _height = 10;
            _x = 10;
            _y = 10;
            _location = new Point(_x, _y);
        }

        /// <summary>
        /// Each call returns a new Rectangle, and the caller places it using Location.
        /// </summary>
        public Rectangle CreateDot()
        {
            Rectangle dot = new Rectangle();
            dot.Width = _width;
            dot.Height = _height;
            dot.Fill = Brushes.Black;

            return dot;
        }

        public void IncreaseX()
        {
            _x += 40;
            _location = new Point(_x, _y);
        }

        public void IncreaseY(double y = 40)
        {
            _y += y;
            _location = new Point(_x, _y);
        }

        public void ResetX(double x = 10)
        {
            _x = x;
            _location = new Point(_x, _y);
        }

        public void ResetY(double y = 10)
        {
            _y = y;
            _location = new Point(_x, _y);
        }
    }
}
