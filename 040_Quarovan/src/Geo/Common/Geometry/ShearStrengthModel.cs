namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Shear strength model of a soil.
    /// </summary>
    public enum ShearStrengthModel
    {
        MohrCoulomb,
        Shansep,
        SuTable,
        SigmaTauTable
    }
}
