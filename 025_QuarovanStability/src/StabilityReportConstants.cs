/*
 * String keys for the sections of a stability report: headings, plus the table or data blocks that
 * go with them. Every constant's value is its own name without the leading C, so a key can be
 * found by either spelling. The constants are compile-time strings, so a changed value only
 * reaches other assemblies when those are rebuilt.
 */
namespace Quarovan.Stability
{
    public static class StabilityReportConstants
    {
        public const string CSoilSurfacesHeading = "SoilSurfacesHeading";
        public const string CSoilSurfacesTable = "SoilSurfacesTable";
        public const string CDegreeOfConsolidationHeading = "DegreeOfConsolidationHeading";
        public const string CDegreeOfConsolidationData = "DegreeOfConsolidationData";
        /// <summary>
        /// SoilHeading and MaterialsHeading have no table or data key of their own; the same holds
        /// for DefinitionsHeading, ReinforcementsHeading, LoadsHeading and CalculationHeading,
        /// which come before the paired keys that follow them.
        /// </summary>
        public const string CSoilHeading = "SoilHeading";
        public const string CMaterialsHeading = "MaterialsHeading";
        public const string CSigmaTauCurvesHeading = "SigmaTauCurvesHeading";
        public const string CSigmaTauCurvesData = "SigmaTauCurvesData";
        public const string CModelFactorHeading = "ModelFactorHeading";
        public const string CModelFactorTable = "ModelFactorTable";
        /// <summary>
        /// Definition keys; CalculationAreaDefinitionTable sits after the UpliftVan heading and
        /// data pair rather than beside its own heading.
        /// </summary>
        public const string CDefinitionsHeading = "DefinitionsHeading";
        public const string CSlipCircleDefinitionHeading = "SlipCircleDefinitionHeading";
        public const string CSlipCircleDefinitionTable = "SlipCircleDefinitionTable";
        public const string CSlipPlaneDefinitionHeading = "SlipPlaneDefinitionHeading";
        public const string CSlipPlaneDefinitionTable = "SlipPlaneDefinitionTable";
        public const string CCalculationAreaDefinitionHeading = "CalculationAreaDefinitionHeading";
        public const string CSlipPlaneUpliftVanDefinitionHeading = "SlipPlaneUpliftVanDefinitionHeading";
        public const string CSlipPlaneUpliftVanDefinitionData = "SlipPlaneUpliftVanDefinitionData";
        public const string CCalculationAreaDefinitionTable = "CalculationAreaDefinitionTable";
        public const string CForbiddenLinesHeading = "ForbiddenLinesHeading";
        public const string CForbiddenLinesTable = "ForbiddenLinesTable";
        public const string CReferenceLevelForRatioHeading = "ReferenceLevelForRatioHeading";
        public const string CReferenceLevelForRatioTable = "ReferenceLevelForRatioTable";
        public const string CReinforcementsHeading = "ReinforcementsHeading";
        public const string CGeotextilesHeading = "GeotextilesHeading";
        public const string CGeotextilesTable = "GeotextilesTable";
        /// <summary>
        /// Load keys: LoadsHeading comes first, then a heading and table pair for each load kind.
        /// </summary>
        public const string CLoadsHeading = "LoadsHeading";
        public const string CLineLoadsHeading = "LineLoadsHeading";
        public const string CLineLoadsTable = "LineLoadsTable";
        public const string CUniformLoadsHeading = "UniformLoadsHeading";
        public const string CUniformLoadsTable = "UniformLoadsTable";
        public const string CTreeOnSlopeHeading = "TreeOnSlopeHeading";
        public const string CTreeOnSlopeTable = "TreeOnSlopeTable";
        public const string CEarthquakeHeading = "EarthquakeHeading";
        public const string CEarthquakeTable = "EarthquakeTable";
        /// <summary>
        /// Options heading and table close the list, after CalculationHeading.
        /// </summary>
        public const string CCalculationHeading = "CalculationHeading";
        public const string COptionsHeading = "OptionsHeading";
        public const string COptionsTable = "OptionsTable";
    }
}
