using Quarovan.MacroStability.CSharpWrapper.Output;
using Quarovan.MacroStability.Io.XmlOutput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    /// <summary>
    /// Reads the preprocessing output of one stability model.
    /// </summary>
    internal interface IPreprocessingOutputParser
    {
        PreprocessingOutputBase Parse(PreprocessingOutputType output);
    }
}
