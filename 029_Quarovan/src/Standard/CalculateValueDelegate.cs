namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate which calculates a value for a given x.
    /// </summary>
    public delegate double CalculateValueDelegate(double x);
}
