/*
 * Base class for game participants; it holds only a score, with no range checks.
 */
namespace Dots_And_Boxes.Abstract
{
    abstract class Player
    {
        private int _score;

        public int Score
        {
            get { return _score; }
            set { _score = value; }
        }
    }
}
