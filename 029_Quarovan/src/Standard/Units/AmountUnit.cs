namespace Quarovan.Standard.Units
{
    /// <summary>
    /// AmountUnit
    /// </summary>
    enum AmountUnit
    {
        /// <summary>
        /// Amount Euro
        /// </summary>
        [Attributes.Label("€")]
        Euro,

        /// <summary>
        /// Amount Thousand Euro
        /// </summary>
        [Attributes.Label("k€")]
        kEuro,

        /// <summary>
        /// Amount Million Euro
        /// </summary>
        [Attributes.Label("M€")]
        MEuro
    }
}
