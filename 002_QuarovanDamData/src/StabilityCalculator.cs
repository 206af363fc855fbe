using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Quarovan.Dam.Data.Assemblers;
using Quarovan.Dam.Data.Properties;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.MStab;
using Quarovan.Soilbase;
using Quarovan.Standard.IO.Xml;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The stability calculation of DAM's older calculation path: for a scenario and a 1D soil profile
    /// (or a 2D geometry file) it makes the PL-lines, writes the input document of the stability
    /// library (DamMStabAssembler), has the library create the project file (.sti), runs the stability
    /// program on it (StabilityServiceAgent) and stores the results (.std) in the scenario. Files go to
    /// the "Stability" folder of the project's working path, in the subfolder of the model.
    /// </summary>
    public class StabilityCalculator : IDisposable
    {
        private readonly FailureMechanismeParamatersMStab failureMechanismeParamatersMStab;
        private readonly ProgramType programType;
        private readonly ModelParametersForPLLines modelParametersForPLLines;
        private readonly double trafficLoad;
        private readonly double minimalCircleDepth;
        private readonly double requiredSafetyFactor;
        private readonly string mstabProgramPath;
        private readonly string slopeWProgramPath;
        private readonly IList<GaugePLLine> gaugePLLines;
        private readonly IList<Gauge> gauges;
        private readonly SoilbaseDB soilbaseDB;
        private readonly SoilList soilList;
        private readonly ProbabilisticType probabilisticType;
        private MStabProject dotNetStabilityKernelResults;

        /// <param name="trafficLoad">The traffic load on the crest (kN/m2).</param>
        /// <param name="minimalCircleDepth">The least depth of a slip circle below the surface (m).</param>
        /// <param name="requiredSafetyFactor">The safety factor the slope must have.</param>
        /// <param name="soilbaseDB">The soil database of 2D geometries (null for 1D profiles).</param>
        /// <param name="soilList">The soils of the database, for the PL-lines of 2D geometries.</param>
        public StabilityCalculator(FailureMechanismeParamatersMStab failureMechanismeParamatersMStab, ProgramType programType,
                                   ModelParametersForPLLines modelParametersForPLLines, double trafficLoad, double minimalCircleDepth,
                                   double requiredSafetyFactor, string mstabProgramPath, string slopeWProgramPath,
                                   IList<GaugePLLine> gaugePLLines, IList<Gauge> gauges, SoilbaseDB soilbaseDB, SoilList soilList,
                                   ProbabilisticType probabilisticType = ProbabilisticType.Deterministic)
        {
            this.failureMechanismeParamatersMStab = failureMechanismeParamatersMStab;
            this.programType = programType;
            this.modelParametersForPLLines = modelParametersForPLLines;
            this.trafficLoad = trafficLoad;
            this.minimalCircleDepth = minimalCircleDepth;
            this.requiredSafetyFactor = requiredSafetyFactor;
            this.mstabProgramPath = mstabProgramPath;
            this.slopeWProgramPath = slopeWProgramPath;
            this.gaugePLLines = gaugePLLines;
            this.gauges = gauges;
            this.soilbaseDB = soilbaseDB;
            this.soilList = soilList;
            this.probabilisticType = probabilisticType;
        }

        /// <summary>The stability program the calculations run by default.</summary>
        public static string MStabExePath { get; set; } = Settings.Default.MStabExePath;

        /// <summary>
        /// The subfolder (the model's name) of the stability files; per thread, so scenarios
        /// calculated in parallel each keep their own model's (null on a thread that set none).
        /// </summary>
        [field: ThreadStatic]
        public static string ModelSubDirectory { get; set; }

        public StabilityKernelType SelectedStabilityKernelType { get; set; } = StabilityKernelType.DamClassic;

        /// <summary>
        /// The file name (without extension) of a calculation: "Loc(location)_Sce(scenario)_Pro(geometry)",
        /// followed by "_Ite(iteration)" for an iteration of 0 or more; path characters, quotes and dots
        /// become "_".
        /// </summary>
        public static string DetermineCalculationFilename(string locationName, string scenarioName, string soilGeometryName, int iterationIndex)
        {
            var calculationFilename = string.Format("Loc({0})_Sce({1})_Pro({2})", locationName, scenarioName, soilGeometryName);
            if (iterationIndex >= 0)
            {
                calculationFilename += string.Format("_Ite({0})", iterationIndex);
            }
            return Regex.Replace(calculationFilename, @"[\\\/:\*\?""'<>|.]", "_");
        }

        /// <summary>The results with the lower safety factor of zone 1 (a when equal).</summary>
        public static MStabResults MinMStabResults(MStabResults a, MStabResults b)
        {
            return b.zone1.safetyFactor < a.zone1.safetyFactor ? b : a;
        }

        /// <summary>The folder of the stability files: the working path's "Stability" folder, in ModelSubDirectory.</summary>
        public static string GetStabilityCalculationDirectory()
        {
            return Path.Combine(Path.Combine(DamProject.ProjectWorkingPath, "Stability"), ModelSubDirectory ?? "");
        }

        public void Calculate(Scenario scenario, SoilProfile1D soilProfile)
        {
            Calculate(scenario, soilProfile, null);
        }

        /// <summary>
        /// Calculates the scenario at its river level for the 1D profile, or (profile null) for the 2D
        /// geometry file, and stores the results (the probability of failure for a probabilistic
        /// calculation) in the scenario under the profile or the file's name. A calculation that fails
        /// gives no results but its message in the scenario's errors and result message, and the log.
        /// </summary>
        public void Calculate(Scenario scenario, SoilProfile1D soilProfile, string soilGeometry2DName)
        {
            var geometryName = soilProfile != null ? soilProfile.Name : Path.GetFileName(soilGeometry2DName);
            try
            {
                var directory = GetStabilityCalculationDirectory();
                Directory.CreateDirectory(directory);
                var projectFilename = Path.Combine(directory,
                    DetermineCalculationFilename(scenario.Location.Name, scenario.LocationScenarioID, geometryName, -1) + ".sti");
                var surfaceLine = scenario.GetMostRecentSurfaceLine(soilProfile, geometryName);
                // No results or errors of an earlier run are to be taken for this one's.
                File.Delete(Path.ChangeExtension(projectFilename, ".std"));
                File.Delete(Path.ChangeExtension(projectFilename, ".err"));

                if (SelectedStabilityKernelType == StabilityKernelType.DotNetStabilityKernel && soilProfile != null)
                {
                    dotNetStabilityKernelResults?.Dispose();
                    dotNetStabilityKernelResults = new StabilityProjectObjectCreator().CreateMacroStabilityProject(scenario, soilProfile,
                        failureMechanismeParamatersMStab, scenario.RiverLevel, new StabilityProjectParameterValues { TrafficLoad = trafficLoad });
                }
                var xDoc = CreateMStabXmlDoc(projectFilename, scenario, soilProfile, soilGeometry2DName, scenario.RiverLevel, null, surfaceLine);
                xDoc.Save(projectFilename + ".xml");
                using (var agent = new StabilityServiceAgent())
                {
                    agent.ProgramType = programType == ProgramType.SlopeW || programType == ProgramType.ProgAdsW ? ProgramType.SlopeW : ProgramType.MStab;
                    agent.MStabExePath = mstabProgramPath;
                    agent.SlopeWExePath = slopeWProgramPath;
                    agent.CreateProjectFile(xDoc.ToString());
                    if (agent.ProgramType == ProgramType.SlopeW)
                    {
                        agent.CalculateSlopeWProject(projectFilename);
                    }
                    else
                    {
                        agent.CalculateMStabProject(projectFilename);
                    }
                    scenario.SetMStabResults(soilProfile, geometryName, agent.ExtractStabilityResults(projectFilename));
                    if (IsProbabilistic)
                    {
                        var beta = agent.ExtractBeta(projectFilename);
                        scenario.SetFailureProbabilityStability(soilProfile, geometryName, Probabilistic.Probabilistic.NormalDistribution(-beta));
                    }
                }
            }
            catch (Exception e)
            {
                var message = string.Format("{0} ({1}): {2}", scenario.Location.Name, geometryName, e.Message);
                scenario.Errors.Add(message);
                scenario.SetResultMessage(soilProfile, geometryName, e.Message);
                LogManager.Add(new LogMessage(LogMessageType.Error, scenario, message));
            }
        }

        /// <summary>
        /// The input document of the stability library for a project file: the calculator's MStab
        /// parameters with the scenario's location, the surface line, the 1D profile or the 2D geometry
        /// file (with the soil database), the dike and shoulder material of the location and the PL-lines
        /// (given, or made for the river level); and the traffic load, minimal circle depth, required
        /// safety factor and water levels on the input element.
        /// </summary>
        public XDocument CreateMStabXmlDoc(string mstabProjectFilename, Scenario scenario, SoilProfile soilProfile, string soilGeometry2DName,
                                           double? riverLevel, PLLines plLines, SurfaceLine2 surfaceLine)
        {
            var location = scenario.Location;
            var profile1D = soilProfile as SoilProfile1D;
            var level = riverLevel ?? scenario.RiverLevel ?? location.RiverLevel;
            var parameters = failureMechanismeParamatersMStab.Clone();
            var mStabParameters = parameters.MStabParameters;
            mStabParameters.ProjectFileName = mstabProjectFilename;
            var options = mStabParameters.GeometryCreationOptions;
            options.SoilGeometryType = profile1D != null ? SoilGeometryType.SoilGeometry1D : SoilGeometryType.SoilGeometry2D;
            options.SoilGeometry2DFilename = profile1D != null ? null : soilGeometry2DName;
            options.XOffsetSoilGeometry2DOrigin = -location.XSoilGeometry2DOrigin;
            options.MaterialForDike = location.DikeEmbankmentMaterial ?? options.MaterialForDike;
            options.MaterialForShoulder = location.ShoulderEmbankmentMaterial ?? options.MaterialForShoulder;
            mStabParameters.SoilDatabaseName = mStabParameters.SoilDatabaseName ?? location.SoildatabaseName;
            parameters.Location = location;
            parameters.SurfaceLine = surfaceLine;
            parameters.SoilProfile = profile1D;
            parameters.PLLines = plLines ?? CreatePLLines(scenario, profile1D, soilGeometry2DName, level, surfaceLine);
            var xDoc = new DamMStabAssembler().CreateDataTransferObject(parameters);
            var input = xDoc.Root.Element(xDoc.Root.Name.Namespace + DamMStabAssembler.XmlElementDamMStabInput);
            input.Add(new XAttribute("TrafficLoad", trafficLoad),
                      new XAttribute("MinimalCircleDepth", minimalCircleDepth),
                      new XAttribute("RequiredSafetyFactor", requiredSafetyFactor),
                      new XAttribute("RiverLevel", level),
                      new XAttribute("PolderLevel", location.PolderLevel),
                      new XAttribute("ProbabilisticType", probabilisticType));

            // The types of the surface line's points and the soils (of the profile and the dike), for
            // a library that is given no soil database.
            XNamespace ns = xDoc.Root.Name.Namespace;
            if (surfaceLine != null)
            {
                xDoc.Root.Add(new XElement(ns + "CharacteristicPoints", surfaceLine.CharacteristicPoints
                    .Where(p => p.CharacteristicPointType != CharacteristicPointType.None)
                    .Select(p => new XElement(ns + "CharacteristicPoint", new XAttribute("XCoord", p.X), new XAttribute("YCoord", p.Z),
                                              new XAttribute("Type", p.CharacteristicPointType)))));
            }
            var soils = (profile1D?.Layers.Select(l => l.Soil) ?? Enumerable.Empty<Soil>()).Concat(new[] { location.GetDikeEmbankmentSoil() });
            xDoc.Root.Add(new XElement(ns + "Soils", soils.Where(soil => soil != null).Distinct().Select(soil => new XElement(ns + "Soil",
                new XAttribute("Name", soil.Name), new XAttribute("AbovePhreaticLevel", soil.AbovePhreaticLevel),
                new XAttribute("BelowPhreaticLevel", soil.BelowPhreaticLevel), new XAttribute("Cohesion", soil.Cohesion),
                new XAttribute("FrictionAngle", soil.FrictionAngle)))));
            return xDoc;
        }

        /// <summary>Writes the stability project as XML (.dsx).</summary>
        public void SaveStabilityProjectToDsxFile(string fileName, MStabProject project)
        {
            using (var serializer = new XmlSerializer())
            {
                serializer.Serialize(project, fileName);
            }
        }

        /// <summary>
        /// The stability project made in .NET (StabilityProjectObjectCreator) by the last calculation of
        /// a 1D profile with the .NET kernel selected; null when there was none. The results come from
        /// the stability program: this path has no .NET kernel that calculates the project.
        /// </summary>
        public MStabProject GetDotNetStabilityKernelResults()
        {
            return dotNetStabilityKernelResults;
        }

        public void Dispose()
        {
            dotNetStabilityKernelResults?.Dispose();
            dotNetStabilityKernelResults = null;
        }

        private bool IsProbabilistic => probabilisticType != ProbabilisticType.None && probabilisticType != ProbabilisticType.Deterministic &&
                                        probabilisticType != ProbabilisticType.Simple;

        /// <summary>The PL-lines of the scenario (its offsets and heads over the location's) for the river level.</summary>
        private PLLines CreatePLLines(Scenario scenario, SoilProfile1D soilProfile, string soilGeometry2DName, double riverLevel, SurfaceLine2 surfaceLine)
        {
            var location = scenario.Location;
            var creator = new PLLinesCreator
            {
                SurfaceLine = surfaceLine,
                SoilProfile = soilProfile,
                SoilGeometry2DName = soilGeometry2DName,
                SoilGeometryType = soilProfile != null ? SoilGeometryType.SoilGeometry1D : SoilGeometryType.SoilGeometry2D,
                WaterLevelRiverHigh = riverLevel,
                WaterLevelRiverLow = scenario.RiverLevelLow,
                WaterLevelPolder = location.PolderLevel,
                HeadInPLLine2 = scenario.HeadPl2 ?? location.HeadPL2,
                HeadInPLLine3 = scenario.HeadPl3 ?? location.HeadPl3,
                HeadInPLLine4 = scenario.HeadPl4 ?? location.HeadPl4,
                ModelParametersForPLLines = modelParametersForPLLines ?? location.CreateModelParametersForPLLines(),
                PlLineOffsetBelowDikeTopAtRiver = scenario.PlLineOffsetBelowDikeTopAtRiver,
                PlLineOffsetBelowDikeTopAtPolder = scenario.PlLineOffsetBelowDikeTopAtPolder,
                PlLineOffsetBelowShoulderBaseInside = scenario.PlLineOffsetBelowShoulderBaseInside,
                PlLineOffsetBelowDikeToeAtPolder = scenario.PlLineOffsetBelowDikeToeAtPolder,
                PlLineOffsetBelowDikeCrestMiddle = scenario.PlLineOffsetBelowDikeCrestMiddle,
                PlLineOffsetFactorBelowShoulderCrest = scenario.PlLineOffsetFactorBelowShoulderCrest,
                UsePlLineOffsetBelowDikeCrestMiddle = scenario.UsePlLineOffsetBelowDikeCrestMiddle,
                UsePlLineOffsetFactorBelowShoulderCrest = scenario.UsePlLineOffsetFactorBelowShoulderCrest,
                XSoilGeometry2DOrigin = location.XSoilGeometry2DOrigin,
                SoilList = soilList ?? soilbaseDB?.CreateSoilList() ?? location.SoilList,
                DikeEmbankmentMaterial = location.GetDikeEmbankmentSoil(),
                GaugePLLines = gaugePLLines,
                Gauges = gauges
            };
            return creator.CreateAllPLLines(location);
        }
    }
}
