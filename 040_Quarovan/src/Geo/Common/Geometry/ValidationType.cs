/*
 * Names what a check covers: the phreatic line, the head lines, or both.
 */
namespace Quarovan.Geo.Common.Geometry
{
    public enum ValidationType
    {
        PhreaticLine,
        HeadLine,
        Both
    }
}
