namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Defines the new file loader delegate.
    /// </summary>
    public delegate object NewFile();
}
