using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Gives the .NET format string a value is shown with, e.g. "F3". With applyToRelevantDecimals
    /// the decimals count as relevant (significant) decimals.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method, Inherited = true)]
    public class FormatAttribute : Attribute
    {
        public FormatAttribute(string format, bool applyToRelevantDecimals = false)
        {
            Format = format;
            ApplyToRelevantDecimals = applyToRelevantDecimals;
        }

        public string Format { get; }

        public bool ApplyToRelevantDecimals { get; }
    }
}
