namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Names of soil properties that other parts refer to by name.
    /// </summary>
    public static class SoilProperties
    {
        /// <summary>
        /// The over-consolidation ratio, the soil's property OCR.
        /// </summary>
        public const string OverConsolidationRatio = "OCR";
    }
}
