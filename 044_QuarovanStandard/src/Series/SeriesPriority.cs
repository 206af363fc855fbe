/*
 * Three priorities, from Background at zero through Normal to Emphasized at two.
 */
namespace Quarovan.Standard.Series;

public enum SeriesPriority
{
    Background,
    Normal,
    Emphasized
}
