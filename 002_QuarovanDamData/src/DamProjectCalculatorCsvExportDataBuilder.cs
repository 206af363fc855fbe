using System.Text;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;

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
            FillResults(csvExportData, soilGeometryProbability);
            Message.Clear();
            return csvExportData;
        }

        /// <summary>
        /// Copies the scenario's results for the profile (as the calculation left them) onto the
        /// record: the stability safety factor, the piping results, the uplift situation and the
        /// calculated surface line with its dike length.
        /// </summary>
        private void FillResults(CsvExportData csvExportData, SoilGeometryProbability soilGeometryProbability)
        {
            var soilProfile = soilGeometryProbability.SoilProfile;
            var soilGeometry2DName = soilGeometryProbability.SoilGeometry2DName;
            csvExportData.CalculationResult = Scenario.CalculationResult;
            csvExportData.StabilitySafetyFactor = Scenario.GetMStabResults(soilProfile, soilGeometry2DName)?.zone1.safetyFactor;
            csvExportData.StabilityProfileName = soilGeometryProbability.SoilGeometryName;
            var piping = Scenario.GetPipingResults(soilProfile, soilGeometry2DName);
            if (piping.HasValue)
            {
                csvExportData.BlighPipingFactor = piping.Value.BlighPipingFactor;
                csvExportData.BlighHCritical = piping.Value.BlighHCritical;
                csvExportData.SellmeijerPipingFactor = piping.Value.SellmeijerPipingFactor;
                csvExportData.Sellmeijer4ForcesPipingFactor = piping.Value.Sellmeijer4ForcesPipingFactor;
                csvExportData.Wti2017SafetyFactorOverall = piping.Value.Wti2017PipingFactor;
                csvExportData.Wti2017HcriticalOverall = piping.Value.Wti2017HCritical;
                csvExportData.UpliftFactor = piping.Value.UpliftFactor;
                csvExportData.HeaveFactor = piping.Value.HeaveFactor;
                csvExportData.LocalPipingExitPointX = piping.Value.PipingExitPointX;
            }
            var uplift = Scenario.GetStabilityUpliftSituation(soilProfile, soilGeometry2DName);
            if (uplift.HasValue)
            {
                csvExportData.IsUplift = uplift.Value.IsUplift;
                csvExportData.Pl3MinUplift = uplift.Value.Pl3MinUplift;
                csvExportData.Pl3HeadAdjusted = uplift.Value.Pl3HeadAdjusted;
                csvExportData.Pl3LocalLocationXMinUplift = uplift.Value.Pl3LocationXMinUplift;
                csvExportData.Pl4MinUplift = uplift.Value.Pl4MinUplift;
                csvExportData.Pl4HeadAdjusted = uplift.Value.Pl4HeadAdjusted;
                csvExportData.Pl4LocalLocationXMinUplift = uplift.Value.Pl4LocationXMinUplift;
            }
            var surfaceLine = Scenario.GetMostRecentSurfaceLine(soilProfile, soilGeometry2DName);
            csvExportData.RedesignedSurfaceLine2 = Scenario.GetRedesignedSurfaceLine(soilProfile, soilGeometry2DName);
            var toeAtRiver = surfaceLine?.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver);
            var toeAtPolder = surfaceLine?.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            if (toeAtRiver != null && toeAtPolder != null)
            {
                csvExportData.DikeLength = toeAtPolder.X - toeAtRiver.X;
            }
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
