using System;
using System.IO;
using System.Xml.Linq;

using Quarovan.Dam.Data.Assemblers;

namespace Quarovan.Dam.Data
{
    /// <summary>
    ///     Container for all calculation parameters.
    /// </summary>
    public class CalculationParameters
    {
        /// <summary>
        ///     The root working path for the calculations.
        /// </summary>
        public string WorkingPath { get; set; }

        /// <summary>
        ///     The working path for the MStab calculations.
        /// </summary>
        public string StabilityWorkingPath { get; set; }

        /// <summary>
        ///     The working path for the Piping calculations.
        /// </summary>
        public string PipingWorkingPath { get; set; }

        /// <summary>
        ///     The file path to the stability executable.
        /// </summary>
        public string StabilityExePath { get; set; }

        /// <summary>
        ///     Indicates the modules that are to be used for the current operation (Stability Calculation
        ///     or Piping Calculation).
        /// </summary>
        public CalculationModules CalculationModules { get; set; }

        /// <summary>
        ///     The MStab calculation parameters.
        /// </summary>
        public MStabParameters MStabParameters { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether all Stability projects are calculated at once or one by one.
        /// </summary>
        /// <value>
        ///   <c>true</c> if all projects are calculated at once; otherwise, <c>false</c> to calculate one by one.
        /// </value>
        public bool CalculateAllAtOnce
        {
            // With no MStabParameters the getter reports true, so the default is to calculate all
            // projects at once.
            get { return MStabParameters == null || MStabParameters.IsCalculateAllStabilityProjectsAtOnce; }
            // The setter dereferences MStabParameters, so it must be assigned before this value is
            // set.
            set { MStabParameters.IsCalculateAllStabilityProjectsAtOnce = value; }
        }

        /// <summary>
        /// Loads the file.
        /// </summary>
        /// <param name="xmlFile">The XML file.</param>
        /// <returns></returns>
        public static CalculationParameters LoadFromFile(FileInfo xmlFile)
        {
            // Delegates to the string overload so both entry points share the same validation and
            // assembler.
            return LoadFromFile(xmlFile.FullName);

            
        }
        /// <summary>
        /// Loads the file.
        /// </summary>
        /// <param name="xmlFileName">Name of the XML file.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException">xmlFileName</exception>
        public static CalculationParameters LoadFromFile(string xmlFileName)
        {
            // Null, empty and whitespace-only names are rejected before any file access is tried.
            if (string.IsNullOrWhiteSpace(xmlFileName))
            {
                throw new ArgumentException("xmlFileName");
            }
            
            // XDocument.Load throws on a missing file or malformed XML; nothing here catches it.
            var xmlDocument = XDocument.Load(xmlFileName);

            // Mapping the XML onto the domain object is left entirely to the assembler.
            return new CalculationParametersAssembler().CreateDomainObject(xmlDocument);
        }


    }
}
