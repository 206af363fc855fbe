/*
 * Writes a dike cross-section (layer boundaries, soils, water level series, characteristic x
 * positions and calculation options) as a set of fixed-format text files that share one base path
 * and differ only by extension, and reads computed piezometric lines and safety factors back from
 * files of the same form. Callers set the properties and then call WriteInputFiles, which builds
 * the adapted geometry that the geometry and material writers both read; WriteOutputFiles and
 * ReadOutputFiles handle the result files. IsReverseLayerOrder flips layer order on writing and PL
 * line order on both writing and reading, so data in memory keeps the caller's order. Every file
 * starts with an identifier line, which the readers check before parsing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Mathematics;

namespace Quarovan.Dam.Data
{
    public class DupuitCalculatorFileIO
    {
        /// <summary>
        /// Absolute tolerance used by WriteWaterLevels to decide that an entry equals the series'
        /// missing value and is skipped.
        /// </summary>
        public const double tolerance = 1e-5;
        /// <summary>
        /// Seconds per day (86400); multiplying a permeability in m/s by it gives m/day, e.g. 1e-5
        /// m/s becomes 0.864 m/d in the material file.
        /// </summary>
        public const double cFactor_mPerSec_2_mPerDay = 1 * 60 * 60 * 24;
        /// <summary>
        /// Inverse factor, turning m/day back into m/s.
        /// </summary>
        public const double cFactor_mPerDay_2_mPerSec = 1/cFactor_mPerSec_2_mPerDay;

        /// <summary>
        /// Extensions appended to the shared base path, one per file kind; PL line files append a
        /// three-digit index after the .C extension, giving .C000, .C001 and so on.
        /// </summary>
        public const string soilLayersFilenameExt = ".A";
        public const string waterLevelFilenameExt = ".B";
        public const string precipitationFilenameExt = ".E";
        public const string materialFilenameExt = ".G";
        public const string monitorFilenameExt = ".H";
        public const string safetyFactorFilenameExt = ".J";
        public const string sectionsFilenameExt = ".K";
        public const string calculateFilenameExt = ".P";
        public const string piezoLinesFilesnameExt = ".C";
        public const string polderLevelFilenameExt = ".U";

        /// <summary>
        /// Names written at the end of each material row; LayerType2String maps LayerType values
        /// onto them.
        /// </summary>
        public const string layerTypeTop = "top";
        public const string layerTypeDike = "dike";
        public const string layerTypeCover = "cover";
        public const string layerTypeAquifer1 = "aquifer1";
        public const string layerTypeAquifer2 = "aquifer2";
        public const string layerTypeAquitard = "aquitard";

        /// <summary>
        /// First line of each file kind; ReadSafetyFactors and ReadPlLines compare the trimmed
        /// first line against these and throw when it differs.
        /// </summary>
        public const string soillayersId = "soillayers";
        public const string waterlevelId = "waterlevel";
        public const string precipitationId = "precipitation";
        public const string materialId = "material";
        public const string safetyFactorId = "safety";
        public const string monitorId = "monitor";
        public const string sectionsId = "sections";
        public const string calculateId = "calculate";
        public const string piezolinesId = "piezolines";
        public const string polderlevelId = "polderwaterlevel";

        private Geometry2DData geometry2DData;
        /// <summary>
        /// Geometry as actually written, set only by WriteInputFiles: possibly reversed and with
        /// layer types assigned. WriteGeometry2DData and WriteMaterials read only this field, so
        /// they write nothing unless WriteInputFiles set it first.
        /// </summary>
        private Geometry2DData adaptedGeometry2DData;
        private TimeSerie waterLevelTimeserie;
        private TimeSerie safetyFactorTimeserie;
        private TimeSerie polderLevelTimeserie;
        private SoilList soilList;
        private SurfaceLine2 surfaceLine;
        private DupuitCalculationOptions dupuitCalculationOptions;
        private DupuitPLLinesTimeSerie dupuitPLLinesTimeSerie;
        /// <summary>
        /// When true, geometry layers are written bottom-first and PL line lists are reversed both
        /// on writing and on reading.
        /// </summary>
        bool isReverseLayerOrder;

        public DupuitCalculatorFileIO()
        {
        }

        /// <summary>
        /// Turns a failed format check into a DupuitCalculatorFileIOException carrying the given
        /// message.
        /// </summary>
        private void ThrowIfFalse(bool condition, string message)
        {
            if (!condition)
            {
                throw new DupuitCalculatorFileIOException(message);
            }
        }

        public Geometry2DData Geometry2DData { get { return geometry2DData; } set { geometry2DData = value; } }
        public TimeSerie WaterLevelTimeserie { get { return waterLevelTimeserie; } set { waterLevelTimeserie = value; } }
        public TimeSerie PolderLevelTimeserie { get { return polderLevelTimeserie; } set { polderLevelTimeserie = value; } }
        public SoilList SoilList { get { return soilList; } set { soilList = value; } }
        public SurfaceLine2 SurfaceLine { get { return surfaceLine; } set { surfaceLine = value; } }
        public DupuitCalculationOptions DupuitCalculationOptions { get { return dupuitCalculationOptions; } set { dupuitCalculationOptions = value; } }
        /// <summary>
        /// Holds PL lines in the caller's order; WriteOutputFiles reverses only a temporary copy
        /// and ReadOutputFiles stores the read lines after reversing them back.
        /// </summary>
        public DupuitPLLinesTimeSerie DupuitPlLinesTimeSerie { get { return dupuitPLLinesTimeSerie; } set { dupuitPLLinesTimeSerie = value; } }
        public bool IsReverseLayerOrder { get { return isReverseLayerOrder; } set { isReverseLayerOrder = value; } }
        public TimeSerie SafetyFactorTimeserie { get { return safetyFactorTimeserie; } set { safetyFactorTimeserie = value; } }

        /// <summary>
        /// A boundary counts as part of the dike when it lies at or above the surface line at both
        /// the river-side and polder-side dike toe; equality counts as inside. Needs a surface line
        /// whose characteristic points include both toes.
        /// </summary>
        private bool IsBoundaryPartOfDike(Geometry2DBoundaryLine boundaryLine)
        {
            GeometryPoint outerToePoint = this.surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver);
            double outerToeX = outerToePoint.X;
            double outerToeZ = outerToePoint.Z;

            GeometryPoint innerToePoint = this.surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            double innerToeX = innerToePoint.X;
            double innerToeZ = innerToePoint.Z;

            // Boundary heights are sampled at the toe x positions so they can be compared with the
            // toe heights.
            double zBoundaryAtOuterToe = boundaryLine.ZFromX(outerToeX);
            double zBoundaryAtInnerToe = boundaryLine.ZFromX(innerToeX);

            return zBoundaryAtOuterToe >= outerToeZ && zBoundaryAtInnerToe >= innerToeZ;
        }

        /// <summary>
        /// Assigns a layer type to every layer of the geometry in place. Layer 0 is Top, the last
        /// is Aquifer1, layer 1 is always Dike, and each other layer gets Dike or Cover depending
        /// on whether the boundary of the layer above it lies within the dike. Trace with 4 layers:
        /// layer 0 Top; i=0 types layer 1 from boundary 0; i=1 types layer 2 from boundary 1; i=2
        /// types layer 3 from boundary 2; i=3 overwrites layer 3 with Aquifer1; finally layer 1 is
        /// overwritten with Dike.
        /// </summary>
        private void AssignLayerTypes(ref Geometry2DData geometry2DData)
        {
            geometry2DData.SetLayertype(0, LayerType.Top);
            for (int i = 0; i < geometry2DData.LayerCount; i++)
            {
                Geometry2DLayer layer = geometry2DData.GetLayer(i);
                if (i == geometry2DData.LayerCount - 1)
                {
                    // Runs after the previous iteration already typed this last layer through i +
                    // 1, so Aquifer1 replaces that Dike or Cover value.
                    geometry2DData.SetLayertype(i, LayerType.Aquifer1);
                }
                else if (IsBoundaryPartOfDike(layer.boundaryLine))
                {
                    // The boundary of layer i decides the type of the layer below it, i + 1, since
                    // that boundary is the top of that layer.
                    geometry2DData.SetLayertype(i + 1, LayerType.Dike);
                }
                else
                {
                    geometry2DData.SetLayertype(i + 1, LayerType.Cover);
                }
            }

            // Set after the loop so it overrides whatever the boundary test gave layer 1.
            geometry2DData.SetLayertype(1, LayerType.Dike);
        }

        /// <summary>
        /// Writes every input file for one calculation under the same base path; files whose source
        /// data is null are not written, while precipitation and monitor files are always written
        /// with fixed content.
        /// </summary>
        public void WriteInputFiles(string filenameBase)
        {
            // Exponent formatting below depends on the current culture; switching the thread to
            // the invariant culture gives a point as decimal separator. The thread keeps this
            // culture after the call returns.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // Without reversal ReverseGeometry2DData returns the same instance, so
            // AssignLayerTypes then sets types on the caller's Geometry2DData itself.
            adaptedGeometry2DData = geometry2DData != null ? ReverseGeometry2DData(geometry2DData) : null;
            if (adaptedGeometry2DData != null)
            {
                AssignLayerTypes(ref adaptedGeometry2DData);
            }
            // Geometry and materials must follow the adapted geometry setup above; the other
            // writers depend only on their own properties.
            WriteGeometry2DData(filenameBase);
            WriteWaterLevels(filenameBase);
            WritePolderLevels(filenameBase);
            WritePrecipitation(filenameBase);
            WriteMonitor(filenameBase);
            WriteMaterials(filenameBase);
            WriteCalculationOptions(filenameBase);
            WriteSections(filenameBase);
        }

        /// <summary>
        /// Writes PL line files and the safety factor file from the current properties.
        /// </summary>
        public void WriteOutputFiles(string filenameBase)
        {
            // The field is swapped to a reversed copy only while WritePlLines runs and then
            // restored, so after the call the property still holds the caller's order.
            var originalDupuitPLLinesTimeSerie = dupuitPLLinesTimeSerie;
            dupuitPLLinesTimeSerie = originalDupuitPLLinesTimeSerie != null ? ReverseDupuitPLLinesTimeSerie(originalDupuitPLLinesTimeSerie) : null;
            WritePlLines(filenameBase);
            dupuitPLLinesTimeSerie = originalDupuitPLLinesTimeSerie;
            WriteSafetyFactors(filenameBase);
        }

        /// <summary>
        /// Reads PL lines and safety factors back into the properties, replacing what they held;
        /// the safety factor series is replaced only when its file exists.
        /// </summary>
        public void ReadOutputFiles(string filenameBase)
        {
            ReadPlLines(filenameBase);
            // ReadPlLines always leaves a non-null series, so the reversal can run directly;
            // reversing the file order restores the order the caller wrote, since reversing twice
            // gives the original order.
            dupuitPLLinesTimeSerie = ReverseDupuitPLLinesTimeSerie(dupuitPLLinesTimeSerie);
            ReadSafetyFactors(filenameBase);
        }

        private void WriteGeometry2DData(string filenameBase)
        {
            if (adaptedGeometry2DData != null)
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(soillayersId);
                // Header line holding the number of layers that follow.
                stringBuilder.AppendLine(string.Format("nline   {0}", adaptedGeometry2DData.LayerCount));

                for (int i = 0; i < adaptedGeometry2DData.LayerCount; i++)
                {
                    // Each layer block starts with its point count, a fixed 2 and the layer number
                    // counted from 1, followed by one X Z line per point.
                    stringBuilder.AppendLine(string.Format("{0}  {1}  {2}",
                        adaptedGeometry2DData.GetLayer(i).boundaryLine.Points.Count, 2, i + 1));
                    for (int j = 0; j < adaptedGeometry2DData.GetLayer(i).boundaryLine.Points.Count; j++)
                    {
                        // With the invariant culture the "e" format gives six decimals and a
                        // three-digit exponent, e.g. 1.5 is written as 1.500000e+000.
                        stringBuilder.AppendLine(string.Format("{0:e}  {1:e}",
                            adaptedGeometry2DData.GetLayer(i).boundaryLine.Points[j].X,
                            adaptedGeometry2DData.GetLayer(i).boundaryLine.Points[j].Z));
                    }
                }

                var content = stringBuilder.ToString();
                File.WriteAllText(filenameBase + soilLayersFilenameExt, content);
            }
        }

        /// <summary>
        /// Writes the outside water level as pairs of elapsed days and level.
        /// </summary>
        public void WriteWaterLevels(string filenameBase)
        {
            if (WaterLevelTimeserie != null)
            {
                StringBuilder stringBuilderContent = new StringBuilder();
                // Points go into a separate builder because the header count is known only after
                // missing values have been skipped.
                StringBuilder stringBuilderPoints = new StringBuilder();
                int pointCount = 0;

                for (int i = 0; i < WaterLevelTimeserie.Entries.Count(); i++)
                {
                    // Entries within tolerance of MissVal are left out, so pointCount can be
                    // smaller than the number of entries.
                    if (!ComputeDoubles.IsNearEqual(WaterLevelTimeserie.Entries[i].Value, WaterLevelTimeserie.MissVal, tolerance))
                    {
                        pointCount++;
                        // Time is written as days since the series start, e.g. an entry 36 hours
                        // after StartDateTime gives 1.5 days.
                        stringBuilderPoints.AppendLine(string.Format("{0:e}  {1:e}",
                            (WaterLevelTimeserie.Entries[i].DateTime - WaterLevelTimeserie.StartDateTime).TotalDays,
                            WaterLevelTimeserie.Entries[i].Value));
                    }
                }

                stringBuilderContent.AppendLine(waterlevelId);
                // Header: point count, a fixed 2 and the line number 1, the same header shape used
                // for the polder level and safety factor series.
                stringBuilderContent.AppendLine(string.Format("{0}  {1}  {2}", pointCount, 2, 1));
                stringBuilderContent.Append(stringBuilderPoints);
                var content = stringBuilderContent.ToString();
                File.WriteAllText(filenameBase + waterLevelFilenameExt, content);
            }
        }

        /// <summary>
        /// Writes the polder level series like the water levels but without skipping missing
        /// values, so the header count is always the full entry count.
        /// </summary>
        private void WritePolderLevels(string filenameBase)
        {
            if (PolderLevelTimeserie != null)
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(polderlevelId);
                stringBuilder.AppendLine(string.Format("{0}  {1}  {2}",
                    PolderLevelTimeserie.Entries.Count(), 2, 1));

                for (int i = 0; i < PolderLevelTimeserie.Entries.Count(); i++)
                {
                    stringBuilder.AppendLine(string.Format("{0:e}  {1:e}",
                            (PolderLevelTimeserie.Entries[i].DateTime - PolderLevelTimeserie.StartDateTime).TotalDays,
                            polderLevelTimeserie.Entries[i].Value));
                }
                var content = stringBuilder.ToString();
                File.WriteAllText(filenameBase + polderLevelFilenameExt, content);

            }
        }

        /// <summary>
        /// Writes the safety factor series with the same layout as the polder levels: count header,
        /// then elapsed days and value per entry.
        /// </summary>
        private void WriteSafetyFactors(string filenameBase)
        {
            if (SafetyFactorTimeserie != null)
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(safetyFactorId);
                stringBuilder.AppendLine(string.Format("{0}  {1}  {2}",
                    SafetyFactorTimeserie.Entries.Count() , 2, 1));

                for (int i = 0; i < SafetyFactorTimeserie.Entries.Count(); i++)
                {
                    stringBuilder.AppendLine(string.Format("{0:e}  {1:e}",
                            (SafetyFactorTimeserie.Entries[i].DateTime - SafetyFactorTimeserie.StartDateTime).TotalDays,
                            SafetyFactorTimeserie.Entries[i].Value));
                }
                var content = stringBuilder.ToString();
                File.WriteAllText(filenameBase + safetyFactorFilenameExt, content);

            }
        }
        
        /// <summary>
        /// Always writes a fixed precipitation series of two points with zero value, independent of
        /// any property.
        /// </summary>
        private void WritePrecipitation(string filenameBase)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(precipitationId);
            stringBuilder.AppendLine(" 2    2    1");
            stringBuilder.AppendLine("+0.0000e+00 +0.0000e-02");
            stringBuilder.AppendLine("+1.0000e-01 +0.0000e-02");
            var content = stringBuilder.ToString();
            File.WriteAllText(filenameBase + precipitationFilenameExt, content);
        }

        /// <summary>
        /// Always writes a monitor file declaring zero monitor lines.
        /// </summary>
        private void WriteMonitor(string filenameBase)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(monitorId);
            stringBuilder.AppendLine("nline    0");
            var content = stringBuilder.ToString();
            File.WriteAllText(filenameBase + monitorFilenameExt, content);
        }

        /// <summary>
        /// Returns a new Geometry2DData holding the same layer objects in reverse order when
        /// reversal is on; otherwise returns the argument itself.
        /// </summary>
        private Geometry2DData ReverseGeometry2DData(Geometry2DData geometry2DData)
        {
            if (isReverseLayerOrder)
            {
                Geometry2DData reversedData = new Geometry2DData();
                for (int i = geometry2DData.LayerCount - 1; i >= 0; i--)
                {
                    reversedData.AddLayer(geometry2DData.GetLayer(i));
                }
                return reversedData;
            }
            else
            {
                return geometry2DData;
            }
        }

        /// <summary>
        /// When reversal is on, builds a new series whose entries keep each time but list the PL
        /// lines in reverse order; the PLLine objects themselves are shared with the input.
        /// Otherwise the argument is returned unchanged.
        /// </summary>
        private DupuitPLLinesTimeSerie ReverseDupuitPLLinesTimeSerie(DupuitPLLinesTimeSerie dupuitPLLinesTimeSerie)
        {
            if (isReverseLayerOrder)
            {
                DupuitPLLinesTimeSerie reversedTimeSerie = new DupuitPLLinesTimeSerie();

                foreach (DupuitTimeSerieEntry entry in dupuitPLLinesTimeSerie.Entries)
                {
                    DupuitTimeSerieEntry reversedEntry = new DupuitTimeSerieEntry();
                    reversedEntry.DupuitPlLines = new DupuitPLLines();
                    reversedEntry.TimeInSeconds = entry.TimeInSeconds;
                    reversedEntry.DupuitPlLines.PLLines = new List<PLLine>();

                    for (int i = entry.DupuitPlLines.PLLines.Count - 1; i >= 0; i--)
                    {
                        reversedEntry.DupuitPlLines.PLLines.Add(entry.DupuitPlLines.PLLines[i]);
                    }

                    reversedTimeSerie.Entries.Add(reversedEntry);
                }
                return reversedTimeSerie;
            }
            else
            {
                return dupuitPLLinesTimeSerie;
            }
        }

        /// <summary>
        /// Soil with all properties zero, used for the top material row and for layers whose soil
        /// name is not found in the soil list.
        /// </summary>
        private Soil GetDefaultSoil()
        {
            Soil soil = new Soil
            {
                BelowPhreaticLevel = 0.0,
                AbovePhreaticLevel = 0.0,
                FrictionAngle = 0.0,
                Cohesion = 0.0,
                PermeabKx = 0.0
            };
            return soil;
        }

        /// <summary>
        /// Writes one material row per layer; needs both the adapted geometry and the soil list,
        /// otherwise no file is written.
        /// </summary>
        private void WriteMaterials(string filenameBase)
        {
            if ((adaptedGeometry2DData != null) && (soilList != null))
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(materialId);
                stringBuilder.AppendLine(string.Format("nLayer   {0}", adaptedGeometry2DData.LayerCount));
                // Column header row; the widths match the data rows below, 8 for the layer index
                // and 14 for each value.
                stringBuilder.AppendLine(string.Format("{0,8}  {1,14}  {2,14}  {3,14}  {4,14}  {5,14}  {6,14}  {7,14}  {8,14}  {9,14}",
                    "layer", "bottom(m)", "gW(kN/m3)", "gD(kN/m3)", "alpha(m2/kN)", "phi(o)", "c(kN/m2)", "n(-)", "Kx(m/d)", "Ky(m/d)"));

                for (int i = 0; i < adaptedGeometry2DData.LayerCount; i++)
                {
                    Soil soil;
                    // Row 0 describes the region above the top boundary, so it gets the all-zero
                    // default soil.
                    if (i == 0)
                    {
                        soil = GetDefaultSoil();
                    }
                    else
                    {
                        // Row i takes its soil from layer i - 1 because the soil named on a layer
                        // lies below that layer's boundary and above the next one, whose lowest
                        // point is written as this row's bottom.
                        Geometry2DLayer abovePreviousLayer = adaptedGeometry2DData.GetLayer(i - 1);
                        int soilIndex = soilList.GetSoilIndexByName(abovePreviousLayer.soilName);
                        // An unknown soil name gives index below zero and falls back to the
                        // default soil instead of failing.
                        soil = (soilIndex >= 0) ? soilList.Soils[soilIndex] : GetDefaultSoil();
                    }

                    Geometry2DLayer layer = adaptedGeometry2DData.GetLayer(i);
                    {
                        // Alpha is always 0 and n always 0.30; Kx is converted from m/s to m/day
                        // and written for both Kx and Ky, e.g. 1e-5 m/s gives 0.864 m/d in both
                        // columns. A layer type without a name maps to null, which string.Format
                        // writes as an empty string.
                        stringBuilder.AppendLine(string.Format("{0,8}  {1,14:e}  {2,14:e}  {3,14:e}  {4,14:e}  {5,14:e}  {6,14:e}  {7,14:e}  {8,14:e}  {9,14:e}  {10}",
                            i,
                            layer.boundaryLine.MinZ(),
                            soil.BelowPhreaticLevel,
                            soil.AbovePhreaticLevel,
                            0.0,
                            soil.FrictionAngle,
                            soil.Cohesion,
                            0.30,
                            soil.PermeabKx * cFactor_mPerSec_2_mPerDay,
                            soil.PermeabKx * cFactor_mPerSec_2_mPerDay,
                            LayerType2String(layer.layerType)));
                    }
                }

                // Trailing fixed parameters: all four resistances are 0 and beta is 100.
                stringBuilder.AppendLine(string.Format("cDitch(d)      {0:e}", 0.0));
                stringBuilder.AppendLine(string.Format("cRiverBed(d)   {0:e}", 0.0));
                stringBuilder.AppendLine(string.Format("cPolder(d)     {0:e}", 0.0));
                stringBuilder.AppendLine(string.Format("cDike(d)       {0:e}", 0.0));
                stringBuilder.AppendLine(string.Format("beta(m2/kN)    {0:e}", 100.0));

                var content = stringBuilder.ToString();
                File.WriteAllText(filenameBase + materialFilenameExt, content);
            }
        }

        /// <summary>
        /// Writes the calculation options as one keyword and value per line; counts are written as
        /// plain numbers and coordinates and times in exponent format.
        /// </summary>
        private void WriteCalculationOptions(string filenameBase)
        {
            if (dupuitCalculationOptions != null)
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(calculateId);
                stringBuilder.AppendLine(string.Format("version     {0}", dupuitCalculationOptions.Version));
                stringBuilder.AppendLine(string.Format("nx          {0}", dupuitCalculationOptions.GridCountX));
                stringBuilder.AppendLine(string.Format("ny          {0}", dupuitCalculationOptions.GridCountY));
                stringBuilder.AppendLine(string.Format("nr          {0}", dupuitCalculationOptions.GridCircleCount));
                stringBuilder.AppendLine(string.Format("cutting     {0}", dupuitCalculationOptions.Cutting));
                stringBuilder.AppendLine(string.Format("deformation {0}", dupuitCalculationOptions.Deformation));
                stringBuilder.AppendLine(string.Format("generation  {0}", dupuitCalculationOptions.Generation));
                stringBuilder.AppendLine(string.Format("x0          {0:e}", dupuitCalculationOptions.GridX0));
                stringBuilder.AppendLine(string.Format("x1          {0:e}", dupuitCalculationOptions.GridX1));
                stringBuilder.AppendLine(string.Format("y0          {0:e}", dupuitCalculationOptions.GridY0));
                stringBuilder.AppendLine(string.Format("y1          {0:e}", dupuitCalculationOptions.GridY1));
                stringBuilder.AppendLine(string.Format("r0          {0:e}", dupuitCalculationOptions.GridTangentLineLevel0));
                stringBuilder.AppendLine(string.Format("r1          {0:e}", dupuitCalculationOptions.GridTangentLineLevel1));
                stringBuilder.AppendLine(string.Format("nxdupuit    {0}", dupuitCalculationOptions.DupuitCountX));
                stringBuilder.AppendLine(string.Format("ntdupuit    {0}", dupuitCalculationOptions.DupuitCountT));
                // The method enum is written as its integer value.
                stringBuilder.AppendLine(string.Format("stabmethod  {0}", (int)dupuitCalculationOptions.StabMethod));
                stringBuilder.AppendLine(string.Format("ntstab      {0}", dupuitCalculationOptions.StabilityCountT));
                stringBuilder.AppendLine(string.Format("nxstab      {0}", dupuitCalculationOptions.StabilityCountX));
                stringBuilder.AppendLine(string.Format("sTime       {0:e}", dupuitCalculationOptions.TimeStart));
                stringBuilder.AppendLine(string.Format("eTime       {0:e}", dupuitCalculationOptions.TimeEnd));
                stringBuilder.AppendLine(string.Format("sPolder     {0:e}", dupuitCalculationOptions.PolderS));
                var content = stringBuilder.ToString();
                File.WriteAllText(filenameBase + calculateFilenameExt, content);
            }
        }

        /// <summary>
        /// Writes one section line with the x of the given characteristic point; when that point
        /// does not exist, the x of the last point found earlier in the sequence is reused, and
        /// lastExistingPoint carries that point forward between calls.
        /// </summary>
        private void AddSectionStringToContent(StringBuilder contentStringBuilder, CharacteristicPointType characteristicPointType, string idString, ref GeometryPoint lastExistingPoint)
        {
            if (surfaceLine.CharacteristicPoints.GetGeometryPoint(characteristicPointType) != null)
            {
                lastExistingPoint = surfaceLine.CharacteristicPoints.GetGeometryPoint(characteristicPointType);
            }
            var lineContent = string.Format("{0, 14}  {1:e}", idString, lastExistingPoint.X);
            contentStringBuilder.AppendLine(lineContent);
        }
        /// <summary>
        /// Writes the characteristic x positions from left to right, each line labelled with its
        /// keyword.
        /// </summary>
        private void WriteSections(string filenameBase)
        {
            if (surfaceLine != null)
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(sectionsId);
                // The left-bound point seeds the fallback chain and must exist, since no earlier
                // point precedes it; e.g. when neither berm point exists, xStartBerm and xEndBerm
                // both get the x of the inner crest.
                GeometryPoint lastExistingPoint = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelOutside);
                AddSectionStringToContent(stringBuilder, CharacteristicPointType.SurfaceLevelOutside, "xLeftBound", ref lastExistingPoint);
                AddSectionStringToContent(stringBuilder, CharacteristicPointType.DikeToeAtRiver, "xOuterToe", ref lastExistingPoint);
                AddSectionStringToContent(stringBuilder, CharacteristicPointType.DikeTopAtRiver, "xOuterCrest", ref lastExistingPoint);
                AddSectionStringToContent(stringBuilder, CharacteristicPointType.DikeTopAtPolder, "xInnerCrest", ref lastExistingPoint);
                AddSectionStringToContent(stringBuilder, CharacteristicPointType.ShoulderBaseInside, "xStartBerm", ref lastExistingPoint);
                AddSectionStringToContent(stringBuilder, CharacteristicPointType.ShoulderTopInside, "xEndBerm", ref lastExistingPoint);
                AddSectionStringToContent(stringBuilder, CharacteristicPointType.DikeToeAtPolder, "xInnerToe", ref lastExistingPoint);
                AddSectionStringToContent(stringBuilder, CharacteristicPointType.DitchDikeSide, "xStartDitch", ref lastExistingPoint);
                AddSectionStringToContent(stringBuilder, CharacteristicPointType.DitchPolderSide, "xEndDitch", ref lastExistingPoint);
                AddSectionStringToContent(stringBuilder, CharacteristicPointType.SurfaceLevelInside, "xRightBound", ref lastExistingPoint);

                stringBuilder.AppendLine(string.Format("nMonitor        {0}", 0));
                var content = stringBuilder.ToString();
                File.WriteAllText(filenameBase + sectionsFilenameExt, content);
            }
        }

        /// <summary>
        /// Writes one file per time entry, the index becoming the extension suffix: entry 0 goes to
        /// .C000, entry 12 to .C012.
        /// </summary>
        private void WritePlLines(string filenameBase)
        {
            if (DupuitPlLinesTimeSerie != null)
            {
                for (int i = 0; i < DupuitPlLinesTimeSerie.Entries.Count; i++)
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    stringBuilder.AppendLine(piezolinesId);
                    string extension = string.Format("{0}{1}", piezoLinesFilesnameExt, i.ToString("D3"));

                    DupuitPLLines dupuitPlLines = DupuitPlLinesTimeSerie.Entries[i].DupuitPlLines;
                    // Time in seconds and line count share one line; ReadPlLines splits it on
                    // spaces and takes the second token as time and the fourth as count.
                    stringBuilder.AppendLine(string.Format(" time  {0:e}  nline   {1}",
                        DupuitPlLinesTimeSerie.Entries[i].TimeInSeconds, dupuitPlLines.PLLines.Count));

                    for (int j = 0; j < dupuitPlLines.PLLines.Count; j++)
                    {
                        // Each line block starts with its point count, a fixed 2 and the line
                        // number counted from 1, then X Z pairs.
                        stringBuilder.AppendLine(string.Format(" {0}  {1}   {2}",
                            dupuitPlLines.PLLines[j].Points.Count, 2, j + 1));
                        for (int k = 0; k < dupuitPlLines.PLLines[j].Points.Count; k++)
                        {
                            stringBuilder.AppendLine(string.Format("{0:e}   {1:e}",
                                dupuitPlLines.PLLines[j].Points[k].X,
                                dupuitPlLines.PLLines[j].Points[k].Z));
                        }
                    }
                    var content = stringBuilder.ToString();
                    File.WriteAllText(filenameBase + extension, content);
                }
            }
        }

        /// <summary>
        /// Maps a layer type to its file name; any value not listed gives null.
        /// </summary>
        private string LayerType2String(LayerType layerType)
        {
            switch (layerType)
            {
                case LayerType.Top:
                    return layerTypeTop;
                case LayerType.Dike:
                    return layerTypeDike;
                case LayerType.Cover:
                    return layerTypeCover;
                case LayerType.Aquifer1:
                    return layerTypeAquifer1;
                case LayerType.Aquifer2:
                    return layerTypeAquifer2;
                case LayerType.Aquitard:
                    return layerTypeAquitard;
            }
            return null;
        }

        /// <summary>
        /// Reads the safety factor file when it exists and replaces SafetyFactorTimeserie with its
        /// entries; a missing file leaves the property unchanged.
        /// </summary>
        private void ReadSafetyFactors(string filenameBase)
        {
            string filename = filenameBase + safetyFactorFilenameExt;
            bool fileExists = File.Exists(filename);
            if (fileExists)
            {
                SafetyFactorTimeserie = new TimeSerie();

                int idLineIndex = 0;
                var content = File.ReadAllText(filename);
                // Lines are split on the platform newline, the same separator AppendLine uses when
                // the files are written.
                var contentLines = Regex.Split(content, Environment.NewLine);
                ThrowIfFalse(contentLines[idLineIndex].Trim().Equals(safetyFactorId), string.Format("Expected file id '{0}', read file id '{1}'", safetyFactorId, contentLines[idLineIndex]));
                idLineIndex++;

                var itemValues = Regex.Split(contentLines[idLineIndex].Trim(), "[ ]+");
                // The first token of the header line is the entry count; the remaining tokens are
                // not read.
                int nrOfPlLines = int.Parse(itemValues[0], CultureInfo.InvariantCulture);

                for (int i = 0; i < nrOfPlLines; i++)
                {
                    idLineIndex++;
                    itemValues = Regex.Split(contentLines[idLineIndex].Trim(), "[ ]+");
                    TimeSerieEntry entry = new TimeSerieEntry();
                    // The file holds only day offsets, so each offset is added to the DateTime a
                    // new entry starts with; the series start date is not set here.
                    entry.DateTime = entry.DateTime.AddDays(double.Parse(itemValues[0], CultureInfo.InvariantCulture));
                    entry.Value = double.Parse(itemValues[1], CultureInfo.InvariantCulture);
                    SafetyFactorTimeserie.Entries.Add(entry);
                }
            }
        }

        /// <summary>
        /// Reads PL line files .C000, .C001 and onward until the first missing index, so a gap ends
        /// the read; with no .C000 the result is an empty series, never null.
        /// </summary>
        private void ReadPlLines(string filenameBase)
        {
            DupuitPlLinesTimeSerie = new DupuitPLLinesTimeSerie();
            bool fileExists;
            int piezoLinesCount = 0;

            do
            {
                string extension = string.Format("{0}{1}", piezoLinesFilesnameExt, piezoLinesCount.ToString("D3"));
                string filename = filenameBase + extension;

                fileExists = File.Exists(filename);
                if (fileExists)
                {
                    DupuitTimeSerieEntry dupuitTimeSerieEntry = new DupuitTimeSerieEntry();

                    int idLineIndex = 0;
                    var content = File.ReadAllText(filename);
                    var contentLines = Regex.Split(content, Environment.NewLine);
                    ThrowIfFalse(contentLines[idLineIndex].Trim().Equals(piezolinesId), string.Format("Expected file id '{0}', read file id '{1}'", piezolinesId, contentLines[idLineIndex]));
                    idLineIndex++;

                    var itemValues = Regex.Split(contentLines[idLineIndex].Trim(), "[ ]+");
                    // Header tokens after splitting on spaces: "time", the time value, "nline",
                    // the line count.
                    int nrOfPlLines = int.Parse(itemValues[3], CultureInfo.InvariantCulture);
                    dupuitTimeSerieEntry.TimeInSeconds = double.Parse(itemValues[1], CultureInfo.InvariantCulture);

                    DupuitPLLines dupuitPlLines = new DupuitPLLines();
                    for (int i = 0; i < nrOfPlLines; i++)
                    {
                        PLLine plLine = new PLLine();

                        idLineIndex++;
                        itemValues = Regex.Split(contentLines[idLineIndex].Trim(), "[ ]+");
                        int nrOfPoints = int.Parse(itemValues[0], CultureInfo.InvariantCulture);
                        // The result is discarded; the parse only makes a non-integer line number
                        // throw.
                        int.Parse(itemValues[2], CultureInfo.InvariantCulture);

                        for (int j = 0; j < nrOfPoints; j++)
                        {
                            idLineIndex++;
                            PLLinePoint plLinePoint = new PLLinePoint();
                            itemValues = Regex.Split(contentLines[idLineIndex].Trim(), "[ ]+");
                            plLinePoint.X = double.Parse(itemValues[0], CultureInfo.InvariantCulture);
                            plLinePoint.Z = double.Parse(itemValues[1], CultureInfo.InvariantCulture);
                            plLine.Points.Add(plLinePoint);
                        }
                        dupuitPlLines.PLLines.Add(plLine);
                    }
                    dupuitTimeSerieEntry.DupuitPlLines = dupuitPlLines;
                    // The index advances only after a file was read, so the next pass tries the
                    // next suffix and the loop stops at the first missing one.
                    piezoLinesCount++;
                    DupuitPlLinesTimeSerie.Entries.Add(dupuitTimeSerieEntry);
                }
            }
            while (fileExists);
        }
    }
}
