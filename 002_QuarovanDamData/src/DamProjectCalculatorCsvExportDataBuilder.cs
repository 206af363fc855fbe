using System.Text;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Collects log text through Append and attaches it to the next CsvExportData it builds, then
    /// clears it so each record gets only its own messages.
    /// </summary>
    internal class DamProjectCalculatorCsvExportDataBuilder
    {
        /// <summary>
        /// Dike for the csv section
        /// </summary>
        private Dike Dike { get; set; }
        /// <summary>
        /// Scenario for the csv section
        /// </summary>
        private Scenario Scenario { get; set; }
        /// <summary>
        /// Failure system type for the csv section
        /// </summary>
        private DamFailureMechanismeCalculationSpecification FailureMechanismSystemType { get; set; }
        /// <summary>
        /// Analysis Type for the csv section
        /// </summary>
        private AnalysisType AnalysisType { get; set; }
        /// <summary>
        /// ProbabilisticType for the sensitivity data section
        /// </summary>
        private ProbabilisticType ProbabilisticType { get; set; }
        /// <summary>
        /// Log message for the csv section
        /// </summary>
        private StringBuilder Message { get; set; } 

        /// <summary>
        /// Creates the Csv export data builder
        /// </summary>
        /// <param name="dike">Dike for the csv section</param>
        /// <param name="scenario">Scenario for the csv section</param>
        /// <param name="damFailureMechanismCalculationSpecification">Failure system type for the csv section</param>
        /// <param name="analysisType">Analysis Type for the csv section</param>
        /// <param name="probabilisticType">ProbabilisticType for the sensitivity data section</param>
        public DamProjectCalculatorCsvExportDataBuilder(Dike dike, Scenario scenario, DamFailureMechanismeCalculationSpecification damFailureMechanismCalculationSpecification, AnalysisType analysisType, ProbabilisticType probabilisticType)
        {
            Dike = dike;
            Scenario = scenario;
            FailureMechanismSystemType = damFailureMechanismCalculationSpecification;
            AnalysisType = analysisType;
            ProbabilisticType = probabilisticType;
            Message = new StringBuilder();
        }

        /// <summary>
        /// Builds a CsvExportData
        /// </summary>
        /// <returns></returns>
        public CsvExportData Build(SoilGeometryProbability soilGeometryProbability, StabilityKernelType kernelType = StabilityKernelType.DamClassic)
        {
            // Index 0 is the default record index.
            return Build(soilGeometryProbability, kernelType, 0);
        }

        public CsvExportData Build(SoilGeometryProbability soilGeometryProbability, int index)
        {
            // This overload always uses the DamClassic kernel.
            return Build(soilGeometryProbability, StabilityKernelType.DamClassic, index);
        }

        private CsvExportData Build(SoilGeometryProbability soilGeometryProbability, StabilityKernelType kernelType, int index)
        {
            // The message snapshot is taken before Message.Clear runs, so the record keeps the
            // text even though the builder is reset afterwards.
            var csvExportData = new CsvExportData(Message.ToString(), Dike, FailureMechanismSystemType, Scenario, soilGeometryProbability.SoilProfile, soilGeometryProbability.SoilGeometry2DName, AnalysisType, index, ProbabilisticType);
            csvExportData.SelectedStabilityKernelType = kernelType;
            Message.Clear();
            return csvExportData;
        }

        /// <summary>
        /// Appends the message with the specified message parts.
        /// </summary>
        /// <param name="messageParts">The message parts to append.</param>
        /// <returns></returns>
        public DamProjectCalculatorCsvExportDataBuilder Append(params object[] messageParts)
        {
            // Parts are appended with no separator; for example, Append("a", 1) adds "a1", and a
            // null part adds nothing.
            foreach (var part in messageParts)
            {
                Message.Append(part);
            }
            return this;
        }
    }
}
