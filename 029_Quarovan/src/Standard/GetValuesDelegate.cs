namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate which retrieves the values for an identification.
    /// </summary>
    internal delegate object GetValuesDelegate(object identification);
}
