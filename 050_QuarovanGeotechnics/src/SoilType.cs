/*
 * Eight soil kinds; Sand is value 0, so an unset SoilType reads as Sand.
 */
namespace Quarovan.Geotechnics.Soils
{
    public enum SoilType
    {
        Sand,

        Peat,

        Loam,

        Clay,

        Gravel,

        BeachSand,

        Silt,

        Fill
    }
}
