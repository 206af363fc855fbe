using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The result of one calculation (design result) of a location, scenario and soil profile:
    /// what was calculated, the safety factors and further results, and the redesigned surface
    /// line (local XZ coordinates). It is a row of the design results table and of its CSV export.
    /// </summary>
    public class CsvExportData
    {
        private string profileName;
        private string exceptionMessage;

        public CsvExportData()
        {
        }

        public CsvExportData(string locationName, string scenarioName)
        {
            LocationName = locationName;
            ScenarioName = scenarioName;
        }

        public CsvExportData(string message, Dike dike, DamFailureMechanismeCalculationSpecification damFailureMechanismeCalculation,
                             Scenario scenario, SoilProfile1D soilProfile, string soilGeometry2DName, AnalysisType analysisType,
                             int index, ProbabilisticType probabilisticType)
        {
            ResultMessage = message;
            DikeName = dike?.Name;
            DamProjectCalculationSpecification = damFailureMechanismeCalculation;
            Scenario = scenario;
            LocationName = scenario?.Location?.Name;
            ScenarioName = scenario?.LocationScenarioID;
            SoilProfile = soilProfile;
            SoilGeometry2DName = soilGeometry2DName;
            AnalysisType = analysisType;
            ScenarioIndex = index;
            ProbabilisticType = probabilisticType;
        }

        [CsvExportColumn("Location", 1)]
        public string LocationName { get; set; }

        [CsvExportColumn("Scenario", 2)]
        public string ScenarioName { get; set; }

        [Browsable(false)]
        public string LocationScenarioId => ScenarioName;

        [CsvExportColumn("Dike", 3)]
        public string DikeName { get; set; }

        [CsvExportColumn("Profile", 4)]
        public string ProfileName
        {
            get => profileName ?? SoilProfile?.Name ?? SoilGeometry2DName;
            set => profileName = value;
        }

        [CsvExportColumn("Mechanism", 5)]
        public string FailureMechanism => DamProjectCalculationSpecification?.FailureMechanismSystemType.ToString();

        [CsvExportColumn("Model", 6)]
        public string CalculationModel => DamProjectCalculationSpecification?.CalculationModel?.ToString();

        [CsvExportColumn("Result", 7)]
        public CalculationResult CalculationResult { get; set; } = CalculationResult.NoRun;

        [CsvExportColumn("SafetyFactor", 8)]
        public double? SafetyFactor
        {
            get
            {
                switch (DamProjectCalculationSpecification?.FailureMechanismSystemType)
                {
                    case FailureMechanismSystemType.Piping:
                    case FailureMechanismSystemType.PipingWti2017:
                        return PipingFactor;
                    case null:
                        return null;
                    default:
                        return StabilitySafetyFactor;
                }
            }
        }

        [CsvExportColumn("RequiredSafetyFactor", 9)]
        public double? RequiredSafetyFactor
        {
            get
            {
                var factors = Scenario?.ModelFactors;
                switch (DamProjectCalculationSpecification?.FailureMechanismSystemType)
                {
                    case null:
                        return null;
                    case FailureMechanismSystemType.Piping:
                    case FailureMechanismSystemType.PipingWti2017:
                        return factors?.RequiredSafetyFactorPiping;
                    case FailureMechanismSystemType.StabilityOutside:
                        return factors?.RequiredSafetyFactorStabilityOuterSlope;
                    default:
                        return factors?.RequiredSafetyFactorStabilityInnerSlope;
                }
            }
        }

        [CsvExportColumn("Message", 10)]
        public string ResultMessage { get; set; }

        [CsvExportColumn("UpliftFactor", 11)]
        public double? UpliftFactor { get; set; }

        [CsvExportColumn("HeaveFactor", 12)]
        public double? HeaveFactor { get; set; }

        [CsvExportColumn("IsUplift", 13)]
        public bool? IsUplift { get; set; }

        [CsvExportColumn("BaseFileName", 14)]
        public string BaseFileName { get; set; }

        /// <summary>
        /// An error met while working with this result; setting it is published, so the program
        /// can show it.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public string ExceptionMessage
        {
            get => exceptionMessage;
            set
            {
                exceptionMessage = value;
                DataEventPublisher.AfterChange(this, nameof(ExceptionMessage));
            }
        }

        [Browsable(false)] public string CalculationSubDir { get; set; }
        [Browsable(false)] [XmlIgnore] public Scenario Scenario { get; set; }
        [Browsable(false)] public SoilProfile1D SoilProfile { get; set; }
        [Browsable(false)] public string SoilGeometry2DName { get; set; }
        [Browsable(false)] public DamFailureMechanismeCalculationSpecification DamProjectCalculationSpecification { get; set; }
        [Browsable(false)] public AnalysisType AnalysisType { get; set; }
        [Browsable(false)] public ProbabilisticType ProbabilisticType { get; set; }
        [Browsable(false)] public int ScenarioIndex { get; set; }
        [Browsable(false)] public int LocationScenarioCount { get; set; }
        [Browsable(false)] public StabilityKernelType SelectedStabilityKernelType { get; set; }
        [Browsable(false)] public int? NumberOfIterations { get; set; }
        public double? StabilitySafetyFactor { get; set; }
        /// <summary>The width of the dike's base (toe to toe) of the calculated surface line.</summary>
        public double? DikeLength { get; set; }
        public string StabilityProfileName { get; set; }
        public double? BlighPipingFactor { get; set; }
        public double? BlighHCritical { get; set; }
        public double? SellmeijerPipingFactor { get; set; }
        public double? Sellmeijer4ForcesPipingFactor { get; set; }
        public double? Wti2017BackwardErosionSafetyFactor { get; set; }
        public double? Wti2017BackwardErosionHcritical { get; set; }
        public double? Wti2017BackwardErosionDeltaPhiC { get; set; }
        public double? Wti2017BackwardErosionDeltaPhiReduced { get; set; }
        public double? Wti2017UpliftSafetyFactor { get; set; }
        public double? Wti2017UpliftHcritical { get; set; }
        public double? Wti2017UpliftDeltaPhiC { get; set; }
        public double? Wti2017HeaveSafetyFactor { get; set; }
        public double? Wti2017HeaveHcritical { get; set; }
        public double? Wti2017Gradient { get; set; }
        public double? Wti2017SafetyFactorOverall { get; set; }
        public double? Wti2017HcriticalOverall { get; set; }
        public double? Wti2017EffectiveStress { get; set; }
        public double? Wti2017CCreep { get; set; }
        public double? LocalPipingExitPointX { get; set; }
        public double? Pl3MinUplift { get; set; }
        public double? Pl3HeadAdjusted { get; set; }
        public double? Pl3LocalLocationXMinUplift { get; set; }
        public double? Pl4MinUplift { get; set; }
        public double? Pl4HeadAdjusted { get; set; }
        public double? Pl4LocalLocationXMinUplift { get; set; }
        public double? ActiveCenterPointX { get; set; }
        public double? ActiveCenterPointZ { get; set; }
        public double? ActiveCenterPointRadius { get; set; }
        public double? PassiveCenterPointX { get; set; }
        public double? PassiveCenterPointZ { get; set; }
        public double? PassiveCenterPointRadius { get; set; }

        private MStabModelType? stabilityModel;

        /// <summary>
        /// The stability model of the result (as the engine reports it), else that of the
        /// calculation specification.
        /// </summary>
        [Browsable(false)]
        public MStabModelType? StabilityModel
        {
            get => stabilityModel ?? DamProjectCalculationSpecification?.StabilityModelType;
            set => stabilityModel = value;
        }

        /// <summary>
        /// The slices of the critical slip plane of a stability result.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public List<StabilityResultSlice> ResultSlices { get; set; }

        /// <summary>
        /// The file with the soil profile and surface line of a piping result.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public string PipingResultFile => GetDesignResultFile();

        /// <summary>
        /// The file of this result's soil profile and surface line: in the calculation folder of
        /// the project, the sub folder of the calculation and the base name,
        /// e.g. ...\DAM\Piping\Bligh\Loc(1)_Prof(P)_Scen(1).xml.
        /// </summary>
        public string GetDesignResultFile()
        {
            return Path.Combine(DamProject.ProjectWorkingPath, CalculationSubDir ?? "", BaseFileName + ".xml");
        }

        /// <summary>
        /// Writes the soil profile and the surface line of this result (the redesigned one when
        /// there is one, else the location's) to the file, creating its folder.
        /// </summary>
        public void CreateResultsFileForSurfaceLineAndProfile(string fileName)
        {
            var data = new CsvExportSoilProfileWithSurfaceLine
            {
                SoilProfile = SoilProfile,
                SurfaceLine = RedesignedSurfaceLine2 ?? Scenario?.Location?.LocalXZSurfaceLine2
            };
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            using (var serializer = new Quarovan.Standard.IO.Xml.XmlSerializer())
            {
                serializer.Serialize(data, fileName);
            }
        }

        [Browsable(false)]
        public PipingModelType? PipingModel => DamProjectCalculationSpecification?.PipingModelType;

        /// <summary>
        /// The redesigned surface line in local XZ coordinates; null when not redesigned.
        /// </summary>
        [Browsable(false)]
        public SurfaceLine2 RedesignedSurfaceLine2 { get; set; }

        /// <summary>
        /// The safety factor of the piping model of the calculation.
        /// </summary>
        private double? PipingFactor
        {
            get
            {
                switch (PipingModel)
                {
                    case PipingModelType.Bligh:
                        return BlighPipingFactor;
                    case PipingModelType.Sellmeijer4Forces:
                        return Sellmeijer4ForcesPipingFactor;
                    case PipingModelType.Wti2017:
                        return Wti2017SafetyFactorOverall ?? Wti2017BackwardErosionSafetyFactor;
                    default:
                        return SellmeijerPipingFactor;
                }
            }
        }

        /// <summary>
        /// Whether the safety factor is below the required one (both known).
        /// </summary>
        public bool IsBelowRequiredSafetyFactor()
        {
            return SafetyFactor.HasValue && RequiredSafetyFactor.HasValue && SafetyFactor.Value < RequiredSafetyFactor.Value;
        }

        /// <summary>
        /// The redesigned surface line in the global coordinates of the location's surface line: a
        /// new surface line (to be disposed by the caller) whose points lie at their local X
        /// distance along the global line (beyond its ends along the first or last part). Null
        /// without a redesigned line or a location surface line.
        /// </summary>
        public SurfaceLine2 CreateRedesignedSurfaceLineGlobal()
        {
            var globalLine = Scenario?.Location?.SurfaceLine2;
            if (RedesignedSurfaceLine2 == null || globalLine == null || globalLine.Geometry.Points.Count < 2)
            {
                return null;
            }
            var result = RedesignedSurfaceLine2.FullDeepClone();
            result.Name = globalLine.Name;
            var start = globalLine.Geometry.Points[0];
            var offset = Scenario.Location.LocalXZSurfaceLine2?.Geometry.Points.FirstOrDefault()?.X ?? 0;
            foreach (var point in result.Geometry.Points)
            {
                var xy = GetPointAtDistance(globalLine, point.X - offset);
                point.SetXYZ(xy.X, xy.Y, point.Z);
            }
            return result;
        }

        private static GeometryPoint GetPointAtDistance(SurfaceLine2 line, double distance)
        {
            var points = line.Geometry.Points;
            double travelled = 0;
            for (int i = 1; i < points.Count; i++)
            {
                var dx = points[i].X - points[i - 1].X;
                var dy = points[i].Y - points[i - 1].Y;
                var length = Math.Sqrt(dx * dx + dy * dy);
                if ((distance <= travelled + length || i == points.Count - 1) && length > 0)
                {
                    var fraction = (distance - travelled) / length;
                    return new GeometryPoint(points[i - 1].X + fraction * dx, points[i - 1].Y + fraction * dy, 0);
                }
                travelled += length;
            }
            return new GeometryPoint(points[0].X, points[0].Y, 0);
        }

        public CsvExportData Clone()
        {
            return (CsvExportData)MemberwiseClone();
        }

        public override string ToString()
        {
            return LocationName + " " + ScenarioName + " " + ProfileName;
        }
    }
}
