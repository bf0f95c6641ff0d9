/*
 * A board line drawn as a WPF button that also holds game state: its owner, a timestamp, its grid
 * point and a list of box points. Clone builds a fresh Edge from those values, and the copy refers
 * to the same Boxes list as the original.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Dots_And_Boxes.Helpers;

namespace Dots_And_Boxes.Concrete
{
    class Edge : Button, ICloneable
    {
        private PlayerType _player;
        private DateTime _date;
        private System.Drawing.Point _location;
        /// <summary>
        /// Starts as an empty list rather than null, so callers can add points straight away.
        /// </summary>
        private List<System.Drawing.Point> _boxes = new List<System.Drawing.Point>();

        public PlayerType Player
        {
            get { return _player; }
            set { _player = value; }
        }

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public System.Drawing.Point Location
        {
            get { return _location; }
            set { _location = value; }
        }

        public List<System.Drawing.Point> Boxes
        {
            get { return _boxes; }
            set { _boxes = value; }
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// A new button that carries only the game state, so search moves never reach the window.
        /// </summary>
        public Edge Clone()
        {
            // The Button constructor runs here, so the copy gets default button settings.
            Edge edge = new Edge();
            edge.Player = _player;
            edge.Date = _date;
            edge.Location = _location;
            edge.Boxes = _boxes;

            return edge;
        }
    }
}
