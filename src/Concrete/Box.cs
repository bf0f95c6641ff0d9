using System;
using System.Windows.Controls;
using Dots_And_Boxes.Helpers;

namespace Dots_And_Boxes.Concrete
{
    class Box : Button, ICloneable
    {
        private PlayerType _player;
        private int _numberOfEdges;
        private System.Drawing.Point _location;

        public PlayerType Player
        {
            get { return _player; }
            set { _player = value; }
        }

        public int NumberOfEdges
        {
            get { return _numberOfEdges; }
            set { _numberOfEdges = value; }
        }

        public System.Drawing.Point Location
        {
            get { return _location; }
            set { _location = value; }
        }

        /// <summary>
        /// Fills the 30x30 gap between four dots; disabled until Board.UpdateBox gives it an owner.
        /// </summary>
        public Box()
        {
            Width = 30;
            Height = 30;
            IsEnabled = false;
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// A new button that carries only the game state, so search moves never reach the window.
        /// </summary>
        public Box Clone()
        {
            Box box = new Box();
            box.Player = _player;
            box.NumberOfEdges = _numberOfEdges;
            box.Location = _location;

            return box;
        }
    }
}
