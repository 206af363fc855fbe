/*
 * Translates the wrapper's StressValue enum into the StressValueType member of the same name for
 * the XML input types, covering Yield, Measured, POP, OCR and Qt.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    using System.ComponentModel;
    using Quarovan.MacroStability.CSharpWrapper.Input;
    using Quarovan.MacroStability.Io.XmlInput;

    internal static class StressValueTypeCreator
    {
        public static StressValueType Create(StressValue stressValue)
        {
            switch (stressValue)
            {
                case StressValue.Yield:
                    return StressValueType.Yield;
                case StressValue.Measured:
                    return StressValueType.Measured;
                case StressValue.POP:
                    return StressValueType.POP;
                case StressValue.OCR:
                    return StressValueType.OCR;
                case StressValue.Qt:
                    return StressValueType.Qt;
            }

            // A value with no case, for example (StressValue)99, falls through the switch and
            // throws InvalidEnumArgumentException with 99 as the reported value.
            throw new InvalidEnumArgumentException(nameof(stressValue), (int)stressValue, typeof(StressValue));
        }
    }
}
