namespace Quarovan.Standard.Units
{
    /// <summary>
    /// AmountPerAreaUnit
    /// </summary>
    enum AmountPerAreaUnit
    {
        /// <summary>
        /// AmountPerAreaUnit Euro m2
        /// </summary>
        [Attributes.XmlOldName("EuroPerArea")]
        [Attributes.Label("€/m²")]
        Euro_per_m2,

        /// <summary>
        /// AmountPerAreaUnit Thousand Euro m2
        /// </summary>
        [Attributes.Label("k€/m²")]
        [Attributes.XmlOldName("kEuroPerArea")]
        kEuro_per_m2
    }
}
