/*
 * Creates the clickable Edge controls and tracks the canvas point for the next one, starting at
 * (20, 10) and stepped 40 at a time. CreateEdge uses the current Width and Height, so callers
 * change these before drawing the other orientation. Edges are named from a counter that never
 * resets: edge1, edge2 and so on.
 */
using System.Windows;
using Dots_And_Boxes.Concrete;

namespace Dots_And_Boxes.Helpers
{
    class EdgeButton
    {
        private int _width;
        private int _height;
        private double _x;
        private double _y;
        private int _number;
        private Point _location;

        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public Point Location
        {
            get { return _location; }
            set { _location = value; }
        }

        public EdgeButton()
        {
            _width = 30;
            _height = 10;
            _x = 20;
            _y = 10;
            _number = 1;
            _location = new Point(_x, _y);
        }

        public Edge CreateEdge(int x, int y)
        {
            Edge component = new Edge();
            component.Name = "edge" + _number++;
            component.Content = string.Empty;
            component.Height = _height;
            component.Width = _width;
            // These are indices into Board's edge grid (row, column), not canvas pixels, and Board
            // uses them to find the live edge.
            component.Location = new System.Drawing.Point(x, y);

            return component;
        }

        public void IncreaseX()
        {
            _x += 40;
            _location = new Point(_x, _y);
        }

        public void IncreaseY()
        {
            _y += 40;
            _location = new Point(_x, _y);
        }

        public void ResetX(double x = 20)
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
