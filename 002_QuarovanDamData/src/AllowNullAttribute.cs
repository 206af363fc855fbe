namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// .NET Framework 4.8 lacks this nullable-analysis attribute that Scenario uses; the compiler
    /// accepts it from any assembly. It has no effect at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property, Inherited = false)]
    internal sealed class AllowNullAttribute : Attribute
    {
    }
}
