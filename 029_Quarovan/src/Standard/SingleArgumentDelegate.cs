namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate with a single argument.
    /// </summary>
    internal delegate void SingleArgumentDelegate<T>(T argument) where T : class;
}
