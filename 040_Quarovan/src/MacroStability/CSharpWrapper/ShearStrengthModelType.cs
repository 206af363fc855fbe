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
        SigmaTauTable,
        // The name the stix file writer (028) uses for the same model.
        SigmaTau = SigmaTauTable
    }
}
