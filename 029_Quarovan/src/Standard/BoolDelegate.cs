namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate returning a boolean.
    /// </summary>
    internal delegate bool BoolDelegate();
}
