namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate without arguments.
    /// </summary>
    public delegate void EmptyDelegate();
}
