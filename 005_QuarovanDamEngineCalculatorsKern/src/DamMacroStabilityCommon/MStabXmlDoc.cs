/*
 * Builds the input document for the external stability program in one pass: an Input element of
 * scalar settings under a DamMStabDoc root, then the surface line's characteristic points, the PL
 * lines made for the high river level, the soil profile and the soils. A failure to create PL
 * lines, or a missing profile, does not stop the build. The problem is added to the messages list
 * and the related element is left out, so a caller should check the messages before using the
 * document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Quarovan.DamEngine.Calculators.PlLinesCreator;
using Quarovan.DamEngine.Data.Design;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.PlLines;
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.DamEngine.Data.Standard.Logging;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.DamMacroStabilityCommon
{
    /// <summary>
    /// The input document of the external stability program, which its converter (DDAMStiWriter)
    /// turns into the program's input file: the model and grid side, required safety factor, river
    /// levels, the surface line with its point types, the PL lines for the high river level, the
    /// 1D soil profile (or the 2D geometry file) with its soils, and the dike embankment material
    /// (that of the design's embankment from the second iteration on).
    /// </summary>
    public static class MStabXmlDoc
    {
        public static XDocument CreateMStabXmlDoc(string stabilityProjectFilename, Location location, double riverLevelHigh, double? riverLevelLow,
                                                  SoilGeometryProbability soilGeometryProbability, EmbankmentDesignParameters embankmentDesignParameters,
                                                  double requiredSafetyFactor, FailureMechanismParametersMStab failureMechanismParametersMStab,
                                                  DateTime? timeStepDateTime, out List<LogMessage> messages)
        {
            // Always returned to the caller, and empty when every part could be written.
            messages = new List<LogMessage>();
            var input = new XElement("Input",
                new XAttribute("StabilityProjectFilename", stabilityProjectFilename),
                new XAttribute("Model", failureMechanismParametersMStab.MStabParameters.Model),
                new XAttribute("GridPosition", failureMechanismParametersMStab.MStabParameters.GridPosition),
                new XAttribute("RequiredSafetyFactor", requiredSafetyFactor),
                new XAttribute("RiverLevelHigh", riverLevelHigh),
                new XAttribute("PolderLevel", location.PolderLevel));
            // Optional values become attributes only when present, so a null low river level or
            // time step leaves the attribute out rather than writing an empty one.
            if (riverLevelLow.HasValue)
            {
                input.Add(new XAttribute("RiverLevelLow", riverLevelLow.Value));
            }
            if (timeStepDateTime.HasValue)
            {
                input.Add(new XAttribute("TimeStep", timeStepDateTime.Value));
            }
            // The first non-null value wins: the design's embankment material name, then the
            // location's material name, then the name of the location's embankment soil. For
            // example, with no design parameters and no location material name, the embankment
            // soil's name is used. When all three are null the attribute is omitted.
            var embankmentMaterial = embankmentDesignParameters?.EmbankmentMaterialname ?? location.DikeEmbankmentMaterial ?? location.DikeEmbankmentSoil?.Name;
            if (embankmentMaterial != null)
            {
                input.Add(new XAttribute("DikeEmbankmentMaterial", embankmentMaterial));
            }
            if (embankmentDesignParameters?.PreviousGeometry2DFilename != null)
            {
                input.Add(new XAttribute("PreviousGeometry2DFilename", embankmentDesignParameters.PreviousGeometry2DFilename));
            }

            var root = new XElement("DamMStabDoc", input);
            // Only characteristic points are written, each with its type, in the order the surface
            // line holds them.
            root.Add(new XElement("SurfaceLine", location.SurfaceLine.CharacteristicPoints.Select(p =>
                new XElement("Point", new XAttribute("X", p.Point.X), new XAttribute("Z", p.Point.Z), new XAttribute("Type", p.CharacteristicPointType)))));

            try
            {
                // Only a PLLinesCreatorException is caught. The PlLines element is then missing
                // and an error message for the location is logged; any other exception leaves this
                // method.
                var plLines = PlLinesCreator.PlLinesCreator.CreatePlLines(location, riverLevelHigh);
                root.Add(new XElement("PlLines", plLines.Lines.Select(line => new XElement("PlLine", new XAttribute("Type", line.Key),
                    line.Value.Points.Select(p => new XElement("Point", new XAttribute("X", p.X), new XAttribute("Z", p.Z)))))));
            }
            catch (PLLinesCreatorException e)
            {
                messages.Add(new LogMessage(LogMessageType.ErrorMessage, location, e.Message));
            }

            // The location's embankment soil goes in first, so it is written even when the profile
            // is 2D or absent.
            var soils = new List<Soil>();
            if (location.DikeEmbankmentSoil != null)
            {
                soils.Add(location.DikeEmbankmentSoil);
            }
            var profile = soilGeometryProbability.SoilProfile1D;
            if (soilGeometryProbability.SoilProfileType == SoilProfileType.SoilProfile2D)
            {
                // For a 2D profile only the file name is written, the full name preferred over the
                // plain one and an empty string when both are null. The 2D geometry's soils are
                // not collected, so Soils then holds at most the embankment soil.
                root.Add(new XElement("SoilProfile2D", new XAttribute("FileName", soilGeometryProbability.FullStiFileName ?? soilGeometryProbability.StiFileName ?? "")));
            }
            else if (profile != null)
            {
                // Layers are written in the profile's order, with missing layer or soil names
                // written as empty strings. Only layers that have a soil add it to the soil list.
                root.Add(new XElement("SoilProfile1D", new XAttribute("Name", profile.Name ?? ""), new XAttribute("BottomLevel", profile.BottomLevel),
                    profile.Layers.Select(l => new XElement("Layer", new XAttribute("Name", l.Name ?? ""), new XAttribute("Soil", l.Soil?.Name ?? ""),
                        new XAttribute("TopLevel", l.TopLevel), new XAttribute("IsAquifer", l.IsAquifer)))));
                soils.AddRange(profile.Layers.Where(l => l.Soil != null).Select(l => l.Soil));
            }
            else
            {
                messages.Add(new LogMessage(LogMessageType.ErrorMessage, location, "The soil scenario has no soil profile."));
            }
            // Distinct drops repeated soils, so a soil object used by three layers is written
            // once. The Soils element is added even when the list is empty.
            root.Add(new XElement("Soils", soils.Distinct().Select(s => new XElement("Soil", new XAttribute("Name", s.Name),
                new XAttribute("AbovePhreaticLevel", s.AbovePhreaticLevel), new XAttribute("BelowPhreaticLevel", s.BelowPhreaticLevel),
                new XAttribute("Cohesion", s.Cohesion), new XAttribute("FrictionAngle", s.FrictionAngle)))));
            return new XDocument(root);
        }
    }
}
