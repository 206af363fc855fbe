namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The kind of non water retaining object.
    /// </summary>
    public enum NonWaterRetainingObjectCategory
    {
        Main,
        Bench,
        Tree,
    }
}
