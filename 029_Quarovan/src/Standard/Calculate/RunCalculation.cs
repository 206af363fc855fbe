namespace Quarovan.Standard.Calculate
{
    /// <summary>
    /// Delegate which runs a calculation.
    /// </summary>
    internal delegate void RunCalculation();
}
