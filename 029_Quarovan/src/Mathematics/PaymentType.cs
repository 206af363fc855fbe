namespace Quarovan.Mathematics
{
    /// <summary>
    /// Moment of payment within a month.
    /// </summary>
    internal enum PaymentType
    {
        /// <summary>
        /// Tells whether a payment falls at the start or end of a month.
        /// </summary>
        AtEndOfMonth,

        AtBeginningOfMonth
    }
}
