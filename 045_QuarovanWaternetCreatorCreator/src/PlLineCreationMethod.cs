namespace Quarovan.WaternetCreator.Creator
{
    /// <summary>
    /// How to create the PhreaticLines.
    /// </summary>
    public enum PlLineCreationMethod
    {
        /// <summary>
        /// With the Ringtoets method, as created for the WTI2017.
        /// </summary>
        RingtoetsWti2017,

        /// <summary>
        /// No lines are created.
        /// </summary>
        None,
    }
}
