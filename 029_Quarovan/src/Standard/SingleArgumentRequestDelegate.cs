namespace Quarovan.Standard
{
    /// <summary>
    /// Request delegate with a single argument.
    /// </summary>
    internal delegate bool SingleArgumentRequestDelegate<T>(T argument) where T : class;
}
