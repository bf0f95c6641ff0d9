/*
 * Owner tag for edges and boxes; None is what a new one holds.
 */
namespace Dots_And_Boxes.Helpers
{
    enum PlayerType
    {
        None,
        User,
        Computer
    }
}
