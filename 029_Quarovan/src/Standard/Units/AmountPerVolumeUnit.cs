namespace Quarovan.Standard.Units
{
    /// <summary>
    /// AmountPerVolumeUnit
    /// </summary>
    enum AmountPerVolumeUnit
    {
        /// <summary>
        /// AmountPerVolumeUnit Euro m3
        /// </summary>
        [Attributes.XmlOldName("EuroPerVolume")]
        [Attributes.Label("€/m³")]
        Euro_per_m3,

        /// <summary>
        /// AmountPerVolumeUnit Thousand Euro m3
        /// </summary>
        [Attributes.Label("k€/m³")]
        [Attributes.XmlOldName("kEuroPerVolume")]
        kEuro_per_m3
    }
}
