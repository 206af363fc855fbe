namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Kind of stress value of a yield stress point.
    /// </summary>
    public enum StressValue
    {
        Yield,
        Measured,
        POP,
        OCR,
        Qt
    }
}
