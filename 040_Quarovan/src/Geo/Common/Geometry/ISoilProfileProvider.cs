namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// An object that belongs to a 1D soil profile.
    /// </summary>
    public interface ISoilProfileProvider
    {
        SoilProfile1D SoilProfile { get; set; }
    }
}
