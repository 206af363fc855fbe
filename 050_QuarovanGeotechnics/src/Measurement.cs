namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Which measured shear strength a soil property manager gives: the soil's own (global) values
    /// or those of direct simple shear tests.
    /// </summary>
    public enum Measurement
    {
        Global,
        DirectSimpleShear
    }
}
