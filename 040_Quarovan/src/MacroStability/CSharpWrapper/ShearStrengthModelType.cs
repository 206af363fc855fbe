namespace Quarovan.MacroStability.CSharpWrapper
{
    /// <summary>
    /// Shear strength model of a soil.
    /// </summary>
    public enum ShearStrengthModelType
    {
        MohrCoulomb,
        Shansep,
        SuTable,
        SigmaTauTable
    }
}
