namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate returning a boolean.
    /// </summary>
    public delegate bool BoolDelegate();
}
