namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate which sets the values for an identification.
    /// </summary>
    internal delegate void SetValuesDelegate(object identification, object values);
}
