/*
 * Orientation outcome, plus two cases for too few or collinear points.
 */
namespace Quarovan.Standard
{
    public enum Clockwise { IsClockwise, AntiClockwise, NotEnoughUniquePoints, PointsOnLine };
}
