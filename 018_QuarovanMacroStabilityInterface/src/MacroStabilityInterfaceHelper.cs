using System.IO;
using Quarovan.MacroStability.Io;
using Quarovan.MacroStability.Io.XmlInput;
using Quarovan.MacroStability.Kernel;

namespace Quarovan.MacroStability.Interface
{
    public static class MacroStabilityInterfaceHelper
    {
        /// <summary>
        /// Saves the kernel model as an xml input file.
        /// </summary>
        /// <param name="kernelModel">The input model to save.</param>
        /// <param name="filename">Filename. The extension will be set to skx.</param>
        public static void SaveKernelModelAsXml(KernelModel kernelModel, string filename)
        {
            // Any existing extension is replaced, so "dike.xml" is written as "dike.skx".
            string filePath = Path.ChangeExtension(filename, ".skx");

            FullInputModelType inputModel = FillXmlInputFromDomain.CreateStabilityInput(kernelModel);
            MacroStabilityXmlSerialization.SaveInputAsXmlFile(filePath, inputModel);
        }
    }
}
