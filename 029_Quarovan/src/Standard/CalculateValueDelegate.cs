namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate which calculates a value for a given x.
    /// </summary>
    internal delegate double CalculateValueDelegate(double x);
}
