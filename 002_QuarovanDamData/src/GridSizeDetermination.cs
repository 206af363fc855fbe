namespace Quarovan.Dam.Data
{
    /// <summary>
    /// How a grid of slip circle centres is placed: automatically from the geometry, or as specified.
    /// </summary>
    public enum GridSizeDetermination
    {
        Automatic,
        Specified
    }
}
