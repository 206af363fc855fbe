using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// The short symbol of an enum member, used where a value is written as text (e.g. "N" for normal).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SymbolAttribute : Attribute
    {
        public SymbolAttribute(string symbol)
        {
            Symbol = symbol;
        }

        public string Symbol { get; }
    }
}
