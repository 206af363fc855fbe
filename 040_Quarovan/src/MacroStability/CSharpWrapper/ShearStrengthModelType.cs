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
        /// <summary>
        /// Same as <see cref="SigmaTauTable"/>, under the name the stix file writer uses.
        /// </summary>
        SigmaTau = SigmaTauTable
    }
}
