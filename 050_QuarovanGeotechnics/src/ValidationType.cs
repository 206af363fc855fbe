namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Which lines of a waternet a validation checks.
    /// </summary>
    public enum ValidationType
    {
        PhreaticLine,
        HeadLine
    }
}
