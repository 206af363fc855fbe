namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The shear strength model a stability calculation uses for its soils.
    /// </summary>
    public enum MStabShearStrength
    {
        CPhi,
        StressTables,
        CuCalculated,
        CuMeasured,
        CuGradient,
        Greenfield,
    }
}
