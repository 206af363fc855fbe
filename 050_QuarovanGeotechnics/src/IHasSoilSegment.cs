/*
 * Two interfaces, each exposing one read-only soil property: a soil segment or a 1D profile.
 */
using Quarovan.Geotechnics.Soils;
namespace Quarovan.Geotechnics
{
    public interface IHasSoilSegment
    {
        SoilSegment SoilSegment { get;}
    }

    public interface ISoilProfileProvider
    {
        SoilProfile1D SoilProfile { get; }
    }
}
