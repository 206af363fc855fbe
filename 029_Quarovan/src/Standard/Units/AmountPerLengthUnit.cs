namespace Quarovan.Standard.Units
{
    /// <summary>
    /// AmountPerLengthUnit
    /// </summary>
    enum AmountPerLengthUnit
    {
        /// <summary>
        /// AmountPerLengthUnit Euro m
        /// </summary>
        [Attributes.XmlOldName("EuroPerMeter", "EuroPerLength")]
        [Attributes.Label("€/m")]
        Euro_per_m,

        /// <summary>
        /// AmountPerLengthUnit Thousand Euro meter
        /// </summary>
        [Attributes.Label("k€/m")]
        [Attributes.XmlOldName("kEuroPerLength")]
        kEuro_per_m,

        /// <summary>
        /// AmountPerLengthUnit Million Euro meter
        /// </summary>
        [Attributes.Label("M€/m")]
        [Attributes.XmlOldName("MEuroPerLength")]
        MEuro_per_m,

        /// <summary>
        /// AmountPerLengthUnit Million Euro km
        /// </summary>
        [Attributes.Label("M€/km")]
        [Attributes.XmlOldName("MEuroPerKilometer")]
        MEuro_per_km
    }
}
