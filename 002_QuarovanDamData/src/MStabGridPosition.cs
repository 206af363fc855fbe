namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The side of the slip circle grid.
    /// </summary>
    public enum MStabGridPosition
    {
        Left,
        Right,
    }
}
