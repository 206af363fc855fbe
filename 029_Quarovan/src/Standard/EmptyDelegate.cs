namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate without arguments.
    /// </summary>
    internal delegate void EmptyDelegate();
}
