// Stand-in for DGeoStability.exe, the external stability program, in its batch mode:
// DGeoStability.exe /b "<ini file>", the ini file naming the input by "InputFileName=". It reads the
// input file the DDAMStiWriter stand-in writes (the engine's stability input document) and
// calculates through the engine's own in-process macro stability wrapper (005, on the 040 kernel):
// Bishop for the default model, Uplift-Van for the model without interpretation (the one the
// wrapper runs where uplift occurs). The results go to "<input>.std" (a dump with the columns
// "Stability factor", "X-Centrepoint", "Y-Centrepoint", "Radius", "X coordinate left surface",
// "X coordinate right surface"), as the program writes them. When it cannot calculate (a 2D
// geometry, missing data, no slip plane found) it writes no results but "<input>.err", the messages
// between lines of asterisks, and exits with code 1, as the program reports a failed run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Quarovan.DamEngine.Calculators.KernelWrappers.Common;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityInwards;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.PlLines;
using Quarovan.DamEngine.Data.Geometry;
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.DamEngine.Data.Standard.Calculation;
using Quarovan.DamEngine.Data.Standard.Logging;

namespace DGeoStability
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var index = Array.IndexOf(args, "/b");
            if (index < 0 || index + 1 >= args.Length || !File.Exists(args[index + 1]))
            {
                Console.Error.WriteLine("Usage: DGeoStability /b <ini file>");
                return 1;
            }
            var inputFile = File.ReadAllLines(args[index + 1]).Where(l => l.StartsWith("InputFileName=")).Select(l => l.Substring("InputFileName=".Length).Trim()).FirstOrDefault();
            if (string.IsNullOrEmpty(inputFile))
            {
                Console.Error.WriteLine("The ini file names no input file.");
                return 1;
            }
            List<string> errors;
            try
            {
                errors = Calculate(inputFile);
            }
            catch (Exception e)
            {
                errors = new List<string> { e.Message };
            }
            if (errors.Count == 0)
            {
                return 0;
            }
            var lines = new List<string> { "**********" };
            lines.AddRange(errors);
            lines.Add("**********");
            File.WriteAllLines(Path.ChangeExtension(inputFile, ".err"), lines);
            return 1;
        }

        private static List<string> Calculate(string inputFile)
        {
            var root = XDocument.Load(inputFile).Root;
            if (root.Element("SoilProfile2D") != null)
            {
                return new List<string> { "This stand-in calculates 1D soil profiles only, not the 2D geometry " + (string) root.Element("SoilProfile2D").Attribute("FileName") + "." };
            }
            var input = root.Element("Input");
            var soils = root.Element("Soils").Elements("Soil").Select(e => new Soil
            {
                Name = (string) e.Attribute("Name"),
                AbovePhreaticLevel = (double) e.Attribute("AbovePhreaticLevel"),
                BelowPhreaticLevel = (double) e.Attribute("BelowPhreaticLevel"),
                Cohesion = (double) e.Attribute("Cohesion"),
                FrictionAngle = (double) e.Attribute("FrictionAngle")
            }).ToDictionary(s => s.Name);

            var surfaceLine = new SurfaceLine2();
            var points = new Dictionary<Tuple<double, double>, Point2D>();
            foreach (var e in root.Element("SurfaceLine").Elements("Point"))
            {
                var key = Tuple.Create((double) e.Attribute("X"), (double) e.Attribute("Z"));
                if (!points.TryGetValue(key, out var point))
                {
                    point = points[key] = new Point2D(key.Item1, key.Item2);
                }
                surfaceLine.CharacteristicPoints.Add(new CharacteristicPoint
                {
                    Point = point,
                    CharacteristicPointType = (CharacteristicPointType) Enum.Parse(typeof(CharacteristicPointType), (string) e.Attribute("Type"))
                });
            }

            var profileElement = root.Element("SoilProfile1D");
            var profile = new SoilProfile1D { Name = (string) profileElement.Attribute("Name"), BottomLevel = (double) profileElement.Attribute("BottomLevel") };
            profile.Layers.AddRange(profileElement.Elements("Layer").Select(e => new SoilLayer1D
            {
                Name = (string) e.Attribute("Name"),
                Soil = soils[(string) e.Attribute("Soil")],
                TopLevel = (double) e.Attribute("TopLevel"),
                IsAquifer = (bool) e.Attribute("IsAquifer")
            }));
            profile.SortLayers();

            if (root.Element("PlLines") == null)
            {
                return new List<string> { "The input has no PL lines." };
            }
            var plLines = new PlLines();
            foreach (var e in root.Element("PlLines").Elements("PlLine"))
            {
                var plLine = new PlLine();
                plLine.Points.AddRange(e.Elements("Point").Select(p => new Point2D((double) p.Attribute("X"), (double) p.Attribute("Z"))));
                plLines.Lines[(PlLineType) Enum.Parse(typeof(PlLineType), (string) e.Attribute("Type"))] = plLine;
            }

            var embankment = (string) input.Attribute("DikeEmbankmentMaterial");
            var model = ((string) input.Attribute("Model")).Contains("NoInterpretation") ? StabilityModelType.UpliftVan : StabilityModelType.Bishop;
            var damKernelInput = new DamKernelInput
            {
                Location = new Location
                {
                    SurfaceLine = surfaceLine,
                    PolderLevel = (double) input.Attribute("PolderLevel"),
                    DikeEmbankmentSoil = embankment != null && soils.ContainsKey(embankment) ? soils[embankment] : null
                },
                SubSoilScenario = new SoilGeometryProbability { SoilProfile1D = profile },
                PlLines = plLines,
                CalculationDir = Path.GetDirectoryName(Path.GetFullPath(inputFile)),
                FilenamePrefix = Path.GetFileNameWithoutExtension(inputFile),
                DamFailureMechanismeCalculationSpecification = new DamFailureMechanismeCalculationSpecification { StabilityModelType = model }
            };

            var wrapper = new MacroStabilityInwardsKernelWrapper();
            wrapper.Prepare(damKernelInput, 0, out var kernelDataInput, out var kernelDataOutput);
            List<LogMessage> messages;
            if (wrapper.Validate(kernelDataInput, kernelDataOutput, out messages) == 0)
            {
                wrapper.Execute(kernelDataInput, kernelDataOutput, out messages);
            }
            var output = (MacroStabilityOutput) kernelDataOutput;
            var item = output.GoverningItem;
            if (output.CalculationResult != CalculationResult.Succeeded || item == null)
            {
                var errors = messages.Where(m => m.MessageType == LogMessageType.ErrorMessage).Select(m => m.Message).ToList();
                return errors.Count > 0 ? errors : new List<string> { "No slip plane found." };
            }

            string Column(double value) => value.ToString("0.000", CultureInfo.InvariantCulture).PadLeft(10);
            File.WriteAllLines(Path.ChangeExtension(inputFile, ".std"), new[]
            {
                "[Dumps]",
                "  1 : number of dumps in file",
                "[Dump]",
                "[Dump Header]",
                "[Column Indication]",
                "Stability factor",
                "X-Centrepoint",
                "Y-Centrepoint",
                "Radius",
                "X coordinate left surface",
                "X coordinate right surface",
                "Dump name",
                "[End of Column Indication]",
                "[Data]",
                Column(item.SafetyFactor) + Column(item.ActiveCenterPoint.X) + Column(item.ActiveCenterPoint.Z) + Column(item.ActiveCenterPointRadius) +
                Column(item.ResultSlices.Min(s => s.TopLeftPoint.X)) + Column(item.ResultSlices.Max(s => s.TopRightPoint.X)) + " " + model,
                "[End of Data]",
                "[End Of Dump Header]",
                "[End of Dump]"
            });
            return new List<string>();
        }
    }
}
