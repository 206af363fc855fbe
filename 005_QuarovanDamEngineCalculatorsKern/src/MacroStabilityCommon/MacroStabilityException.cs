namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon
{
    /// <summary>
    /// Exception for errors loading/saving or running the macro stability C# wrappers
    /// </summary>
    public class MacroStabilityException : System.Exception
    {
        /// <summary>
        /// Only a message constructor exists, so callers cannot attach an inner exception here.
        /// </summary>
        public MacroStabilityException(string message) : base(message)
        {
        }
    }
}
