/*
 * A player subtype that adds nothing beyond the inherited score.
 */
using Dots_And_Boxes.Abstract;

namespace Dots_And_Boxes.Concrete
{
    class Computer : Player
    {
    }
}
