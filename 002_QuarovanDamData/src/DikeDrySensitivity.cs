namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Whether the dike material loses strength when it dries out.
    /// </summary>
    public enum DikeDrySensitivity
    {
        None,
        DrySensitive,
    }
}
