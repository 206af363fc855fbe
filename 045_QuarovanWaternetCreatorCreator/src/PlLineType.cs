namespace Quarovan.WaternetCreator.Creator
{
    /// <summary>
    /// The type of PhreaticLine to be constructed.
    /// </summary>
    public enum PlLineType
    {
        /// <summary>
        /// Pl1: Parallel to bottom of the dike.
        /// </summary>
        Pl1,

        /// <summary>
        /// Pl2: Parallel to STABILITY Standard model.
        /// </summary>
        Pl2,

        /// <summary>
        /// Pl3: Parallel to STABILITY Standard model, but stops at middle height of the dike.
        /// </summary>
        Pl3,

        /// <summary>
        /// Pl4: Parallel to STABILITY Standard model, but stops at toe of the dike.
        /// </summary>
        Pl4,
    }
}
