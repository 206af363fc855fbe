namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Enumerates the possible cardinal directions, i.e. North, East, South and West.
    /// </summary>
    public enum CardinalDirection
    {
        /// <summary>
        /// North.
        /// </summary>
        North,
        /// <summary>
        /// East.
        /// </summary>
        East,
        /// <summary>
        /// South.
        /// </summary>
        South,
        /// <summary>
        /// West.
        /// </summary>
        West,
        /// <summary>
        /// North-East.
        /// </summary>
        Northeast,
        /// <summary>
        /// South-East.
        /// </summary>
        Southeast,
        /// <summary>
        /// South-West.
        /// </summary>
        Southwest,
        /// <summary>
        /// North-West.
        /// </summary>
        Northwest,
        /// <summary>
        /// Not in a cardinal direction.
        /// </summary>
        None
    }
}
