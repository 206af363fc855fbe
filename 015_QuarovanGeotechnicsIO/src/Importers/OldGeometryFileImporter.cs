/*
 * Reads a text geometry file made of bracketed sections and builds a two-dimensional soil profile
 * from it. FillFromOldGeoFile reads the lines and passes them to FillFromOldGeoFileAsStrings. That
 * method parses points, then layer soil names, then boundaries, then curves, because curves are
 * kept only when a boundary lists them and boundaries take their soil names from the layers. After
 * two vertical side curves close the geometry and it is regenerated, SetSoilsFromList links each
 * generated surface to a soil by matching the first segment of its top edge against the boundary
 * curves. Soils and OriginalSoilNamesDictionary can be set beforehand and are extended during the
 * import.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Quarovan.Standard.EventPublisher;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Mathematics;
using Quarovan.Standard;

namespace Quarovan.Geotechnics.IO.Importers
{
    /// <summary>
    /// OldGeometryFileImporter class for importing text strings of a geometry
    /// </summary>
    public class OldGeometryFileImporter
    {
        // filling with the old structure
        private Dictionary<string, Soil> originalSoilNamesDictionary;
        /// <summary>
        /// Soils matched by name during import; created empty if unset, and new soils are appended
        /// to it.
        /// </summary>
        private List<Soil> soils;
        /// <summary>
        /// Filled in place by each import; the instance never changes, so a reference taken from
        /// SoilProfile2D sees the result.
        /// </summary>
        private readonly SoilProfile2D soilProfile2D = new SoilProfile2D();

        public SoilProfile2D SoilProfile2D
        {
            get
            {
                return this.soilProfile2D;
            }
        }

        public List<Soil> Soils
        {
            get
            {
                return this.soils;
            }
            set
            {
                this.soils = value;
            }
        }

        /// <summary>
        /// When set before import, SetSoilsFromList maps file names through it; when null, the
        /// import creates it and records each soil built for a name clash, keyed by the name read
        /// from the file.
        /// </summary>
        public Dictionary<string, Soil> OriginalSoilNamesDictionary
        {
            get
            {
                return this.originalSoilNamesDictionary;
            }
            set
            {
                this.originalSoilNamesDictionary = value;
            }
        }

        /// <summary>
        /// Fills the soil profile 2D structure with data from a old geometry file
        /// </summary>
        /// <param name="fileName">
        /// The file name of the file to be opened.
        /// </param>
        /// 
        public virtual void FillFromOldGeoFile(string fileName)
        {
            // A missing file is ignored: the profile is left unchanged and no exception is thrown.
            if (File.Exists(fileName))
            {
                // as strings
                string[] linesFromFile = File.ReadAllLines(fileName);
                var fileContent = linesFromFile.ToList();

                FillFromOldGeoFileAsStrings(fileContent);
            }
        }

        /// <summary>
        /// Fills the soil profile 2D structure with data from a old geometry file given by it's string representation
        /// </summary>
        /// <param name="fileContent">
        /// String representation of the file
        /// </param>
        /// 
        public virtual void FillFromOldGeoFileAsStrings(List<string> fileContent)
        {
            var currentCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(CultureInfo.InvariantCulture.LCID, false);

            // Opens the extents to the widest range while points and curves are added; they are
            // narrowed to the real extents or set to defaults below.
            this.soilProfile2D.Geometry.Left = double.MinValue;
            this.soilProfile2D.Geometry.Right = double.MaxValue;
            this.soilProfile2D.Geometry.Bottom = double.MinValue;

            // POINTS
            IList<string> pointsList = this.GetListFromFile("[POINTS]", fileContent);
            this.FillPointsFromList(pointsList);

            // LAYERS
            IList<string> layersList = this.GetListFromFile("[LAYERS]", fileContent);
            // Soil names must be read before the boundaries, which take their names from this list
            // by position.
            List<string> soilNames = this.GetSoilNamesList(layersList);

            // BOUNDARIES
            List<OldBoundary> boundaryList = this.GetBoundariesList(fileContent, soilNames);

            // CURVES
            IList<string> curvesList = this.GetListFromFile("[CURVES]", fileContent);
            // Curves come last because a curve is kept only when some boundary lists its number.
            this.FillCurvesFromList(curvesList, boundaryList);

            this.soilProfile2D.Geometry.DeleteLoosePoints();
            
            if (this.soilProfile2D.Geometry.Points.Count > 0)
            {
                double minX = this.soilProfile2D.Geometry.MinGeometryPointsX;
                double maxX = this.soilProfile2D.Geometry.MaxGeometryPointsX;
                double minZ = this.soilProfile2D.Geometry.MinGeometryPointsZ;
                double maxZ = this.soilProfile2D.Geometry.MaxGeometryPointsZ;

                DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                {
                    this.soilProfile2D.Geometry.Left = minX;
                    this.soilProfile2D.Geometry.Right = maxX;
                    this.soilProfile2D.Geometry.Bottom = minZ;
                });

                // create dummy boundaries
                var leftCurve = new GeometryCurve();
                // Builds a vertical left side from the lowest to the highest Z, and the right side
                // is built the same way. For example, points spanning X 0 to 40 and Z -12 to 2
                // give side curves at X 0 and X 40, each running from Z -12 to 2.
                var leftHeadPoint = this.soilProfile2D.Geometry.CreatePoint(new Point3D(minX, 0.0, minZ), true, false);
                leftCurve.HeadPoint = leftHeadPoint;
                var leftEndPoint = this.soilProfile2D.Geometry.CreatePoint(new Point3D(minX, 0.0, maxZ), true, false);
                leftCurve.EndPoint = leftEndPoint;
                this.soilProfile2D.Geometry.CreateCurve(null, leftHeadPoint, leftEndPoint);

                var rightCurve = new GeometryCurve();
                var rightHeadPoint = this.soilProfile2D.Geometry.CreatePoint(new Point3D(maxX, 0.0, minZ), true, false);
                rightCurve.HeadPoint = rightHeadPoint;
                var rightEndPoint = this.soilProfile2D.Geometry.CreatePoint(new Point3D(maxX, 0.0, maxZ), true, false);
                rightCurve.EndPoint = rightEndPoint;
                this.soilProfile2D.Geometry.CreateCurve(null, rightHeadPoint, rightEndPoint);

                // Surfaces must be generated before SetSoilsFromList, which walks them to assign
                // soils.
                this.soilProfile2D.Geometry.RegenerateGeometry();

                this.SetSoilsFromList(boundaryList);
            }
            else
            {
                // With no points the profile gets default extents, 0 to 50 wide with the bottom at
                // -10, and no soils or surfaces are set.
                this.soilProfile2D.Geometry.Left = 0.0;
                this.soilProfile2D.Geometry.Right = 50.0;
                this.soilProfile2D.Geometry.Bottom = -10.0;
            }

            Thread.CurrentThread.CurrentCulture = currentCulture;
        }

        /// <summary>
        /// Finds the exact header line, reads the entry count from the first token of the next
        /// line, and returns the lines after that. A curve entry spans three lines and a layer
        /// entry six, so the count is scaled. For example, a [CURVES] header at index 10 with a
        /// count of 4 returns the 12 lines at indices 12 to 23. Other sections take one line per
        /// entry.
        /// </summary>
        private IList<string> GetListFromFile(string searchType, IList<string> fileContent)
        {
            int listIndex = fileContent.IndexOf(searchType);
            string[] valuesLine = fileContent[listIndex + 1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int listCount = Convert.ToInt32(valuesLine[0]);
            if (searchType == "[CURVES]")
            {
                listCount = listCount * 3;
            }

            if (searchType == "[LAYERS]")
            {
                listCount = listCount * 6;
            }

            var list = new List<string>();
            for (int l = listIndex + 2; l < listIndex + 2 + listCount; l++)
            {
                list.Add(fileContent[l]);
            }

            return list;
        }

        private void FillPointsFromList(IEnumerable<string> pointsList)
        {
            foreach (var line in pointsList)
            {
                var values = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // The first token is skipped; the second is X, the third goes to Z and the fourth
                // to Y. Points keep file order, so the 1-based numbers used by curves map to index
                // minus one.
                var p = new GeometryPoint { X = Convert.ToDouble(values[1]), Z = Convert.ToDouble(values[2]), Y = Convert.ToDouble(values[3]) };
                this.soilProfile2D.Geometry.Points.Add(p);
            }
        }

        private void FillCurvesFromList(IEnumerable<string> curvesList, List<OldBoundary> oldBoundaries)
        {
            // c is the 1-based curve number. It counts only lines with exactly two tokens, taken
            // as head and end point numbers; the other lines of each three-line entry are passed
            // over.
            int c = 1;
            foreach (var line in curvesList)
            {
                var values = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (values.Count() == 2)
                {
                    // Point numbers are 1-based: a line "5 7" joins Points[4] to Points[6].
                    var curve = new GeometryCurve
                    {
                        HeadPoint = this.soilProfile2D.Geometry.Points[Convert.ToInt32(values[0]) - 1],
                        EndPoint = this.soilProfile2D.Geometry.Points[Convert.ToInt32(values[1]) - 1]
                    };

                    // A curve is added to the geometry and to a boundary only when a boundary
                    // lists its number. c still advances for unlisted curves, so the numbering
                    // stays aligned with the file.
                    var oldBoundary = this.UsedInBoundary(c, oldBoundaries);
                    if (oldBoundary != null)
                    {
                        this.soilProfile2D.Geometry.Curves.Add(curve);
                        oldBoundary.Curves.Add(curve);
                    }

                    c++;
                }
            }
        }

        /// <summary>
        /// Returns the first boundary, in list order, whose CurveIndices contains the number, or
        /// null; a curve listed by several boundaries is attached only to the first of them.
        /// </summary>
        private OldBoundary UsedInBoundary(int curveIndex, IEnumerable<OldBoundary> oldBoundaries)
        {
            return oldBoundaries.SelectMany(oldBoundary => oldBoundary.CurveIndices, (oldBoundary, curve) => new { oldBoundary, curve }).Where(e => e.curve == curveIndex).Select(e => e.oldBoundary).FirstOrDefault();
        }

        /// <summary>
        /// Makes sure a soil exists for each name found on surface tops, then rebuilds the
        /// profile's surfaces with one SoilLayer2D per geometry surface.
        /// </summary>
        private void SetSoilsFromList(IList<OldBoundary> boundaryList)
        {
            if (this.soils == null)
            {
                this.soils = new List<Soil>();
            }

            // make unique list of soilnames found in boundaries
            List<string> soilNamesFound = this.GetUniqueSoils(boundaryList);

            // Decided once before the loop, so a dictionary created inside the loop does not
            // switch later names to this path.
            bool doClusterOperation = this.originalSoilNamesDictionary != null;

            // match boundaries to soils
            foreach (string soilname in soilNamesFound)
            {
                if (doClusterOperation)
                {
                    string soilName = soilname;
                    // With a supplied dictionary the file name is replaced by the name of the soil
                    // it maps to. A soil is created only if no soil of that name exists, ignoring
                    // case.
                    if (this.originalSoilNamesDictionary.ContainsKey(soilName))
                    {
                        soilName = this.originalSoilNamesDictionary[soilName].Name;
                    }

                    // match by name
                    var soilMatch = this.soils.FirstOrDefault(s => s.Name.Equals(soilName, StringComparison.InvariantCultureIgnoreCase));
                    if (soilMatch == null)
                    {
                        soilMatch = new Soil { Name = soilName };
                        soilMatch.GenerateRandomColor();
                        this.soils.Add(soilMatch);
                    }
                }
                else
                {
                    var soilName = soilname;

                    // Maybe the "undetermined" is used as the name of the Soil: handle this as being no Soil
                    if (soilName == "Undetermined")
                    {
                        continue;
                    }

                    if (this.originalSoilNamesDictionary == null)
                    {
                        this.originalSoilNamesDictionary = new Dictionary<string, Soil>();
                    }

                    Soil soilMatch = this.soils.FirstOrDefault(s => s.Name.Equals(soilName, StringComparison.InvariantCultureIgnoreCase));
                    // On a case-insensitive clash with an existing soil, a new soil is passed to
                    // UniqueNameProvider.ProvideUniqueName with the current list. The dictionary
                    // then keeps the name read from the file pointing to it, so surfaces with that
                    // name get this soil.
                    if (soilMatch != null && soilName != "Undetermined")
                    {
                        soilMatch = new Soil { Name = soilName };

                        // create unique soil name and add it to the dictionary
                        UniqueNameProvider.ProvideUniqueName(this.soils, soilMatch);
                        this.originalSoilNamesDictionary.Add(soilname, soilMatch);
                    }
                    else
                    {
                        // A name with no clash gets a plain new soil that is not entered in the
                        // dictionary; surfaces find it later by name.
                        soilMatch = new Soil { Name = soilName };
                    }

                    soilMatch.GenerateRandomColor();
                    this.soils.Add(soilMatch);
                }
            }

            // now do the soilsurfaces
            this.soilProfile2D.Surfaces.Clear();
            // Each geometry surface gets a layer. Its Soil stays null when the surface has no
            // usable top segment or its name matches no soil.
            foreach (var geometrySurface in this.soilProfile2D.Geometry.Surfaces)
            {
                // find top curve in the surface (assumption the top curve is the FIRST one)
                GeometryCurve topCurve = this.FindFirstTopCurveInSurface(geometrySurface);
                var layer = new SoilLayer2D();

                if (topCurve != null)
                {
                    // find soil name in the boundary that contains the top curve
                    string soilName = this.GetSoilNameFromBoundaryWithTopCurve(topCurve, boundaryList);
                    // A dictionary entry takes precedence over a name match in the soils list.
                    if (this.originalSoilNamesDictionary != null && this.originalSoilNamesDictionary.ContainsKey(soilName))
                    {
                        layer.Soil = this.originalSoilNamesDictionary[soilName]; 
                    }
                    else
                    {
                        layer.Soil = this.soils.FirstOrDefault(s => s.Name.Equals(soilName, StringComparison.InvariantCultureIgnoreCase));
                    }
                }

                layer.GeometrySurface = geometrySurface;
                this.soilProfile2D.Surfaces.Add(layer);
            }
        }

        /// <summary>
        /// Collects soil names from the top segments of all surfaces, in surface order. Duplicates
        /// are dropped by exact comparison, so names differing only in case are both kept, and the
        /// second is treated as a clash in SetSoilsFromList.
        /// </summary>
        private List<string> GetUniqueSoils(IList<OldBoundary> boundaryList)
        {
            var uniqueSoilList = new List<string>();
            foreach (var geometrySurface in this.soilProfile2D.Geometry.Surfaces)
            {
                // find top curve in the surface (assumption the top curve is the FIRST one
                var topCurve = this.FindFirstTopCurveInSurface(geometrySurface);
                if (topCurve != null)
                {
                    // find soil name in the boundary that contains the top curve
                    string soilName = this.GetSoilNameFromBoundaryWithTopCurve(topCurve, boundaryList);
                    if (!uniqueSoilList.Exists(s => s == soilName))
                    {
                        uniqueSoilList.Add(soilName);
                    }
                }
            }

            return uniqueSoilList;
        }

        private List<string> GetSoilNamesList(IList<string> layersList)
        {
            var soils = new List<string>();
            int nLayers = layersList.Count / 6;

            for (int l = 0; l < nLayers; l++)
            {
                soils.Add(layersList[1 + l * 6].Trim());
            }

            return soils;
        }

        private List<OldBoundary> GetBoundariesList(IList<string> fileContent, List<string> soilNames)
        {
            int boundaryListIndex = fileContent.IndexOf("[BOUNDARIES]");
            string[] valuesLine = fileContent[boundaryListIndex + 1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int nBoundaries = Convert.ToInt32(valuesLine[0]);

            var boundaryList = new List<OldBoundary>();

            // lineIndex is advanced before each read, so the first line of every boundary block is
            // passed over and the next line gives the curve count.
            int lineIndex = boundaryListIndex + 2;
            // c starts at -1, so the first boundary gets no soil name and boundary k gets
            // soilNames[k - 1].
            int c = -1;
            // b only counts boundaries; file lines are tracked by lineIndex.
            for (int b = boundaryListIndex + 2; b < boundaryListIndex + 2 + nBoundaries; b++)
            {
                lineIndex++;
                var boundary = new OldBoundary();

                string[] valuesLineDummy = fileContent[lineIndex].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                boundary.NCurves = Convert.ToInt32(valuesLineDummy[0]);
                int r;
                // Curve numbers are read ten to a line, so the line count is rounded up: 23 curves
                // give 2 remainder 3, hence 3 lines.
                int nCurveLines = Math.DivRem(boundary.NCurves, 10, out r);
                if (r != 0)
                {
                    nCurveLines++;
                }

                boundary.Handled = false;
                if (c >= 0)
                {
                    boundary.SoilName = soilNames[c];
                }

                boundary.CurveIndices = new List<int>();

                for (int l = 0; l < nCurveLines; l++)
                {
                    lineIndex++;
                    valuesLineDummy = fileContent[lineIndex].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    // Every token on a curve line is taken as a curve number, without checking the
                    // total against NCurves.
                    for (int cur = 0; cur < valuesLineDummy.Count(); cur++)
                    {
                        boundary.CurveIndices.Add(Convert.ToInt32(valuesLineDummy[cur]));
                    }
                }

                boundaryList.Add(boundary);

                // Moves past the last curve line. Together with the increment at the top of the
                // loop, this skips the first line of the next block.
                lineIndex++;
                c++;
            }

            return boundaryList;
        }

        /// <summary>
        /// Builds a new curve from the first two points of the surface's top point string. It is
        /// used only for location comparison and is not added to the geometry. Returns null when
        /// the top has fewer than two points or finding it throws.
        /// </summary>
        private GeometryCurve FindFirstTopCurveInSurface(GeometrySurface geometrySurface)
        {
            try
            {
                GeometryPointString topString = geometrySurface.DetermineTopGeometrySurface();

                if (topString.Points.Count > 1)
                {
                    var topGeometryCurve = new GeometryCurve
                    {
                        HeadPoint = topString.Points[0],
                        EndPoint = topString.Points[1]
                    };

                    return topGeometryCurve;
                }
            }
            catch (System.Exception)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Returns the soil name of the first boundary holding a curve whose head and end lie at
        /// the same locations as the top segment, in the same direction, so a reversed curve does
        /// not match. Returns an empty string when no boundary matches.
        /// </summary>
        private string GetSoilNameFromBoundaryWithTopCurve(GeometryCurve topCurve, IEnumerable<OldBoundary> boundaryList)
        {
            foreach (OldBoundary oldBoundary in boundaryList)
            {
                List<GeometryCurve> boundaryCurves = oldBoundary.Curves;
                if (boundaryCurves.Any(curve => topCurve.HeadPoint.LocationEquals(curve.HeadPoint) && topCurve.EndPoint.LocationEquals(curve.EndPoint)))
                {
                    return oldBoundary.SoilName;
                }
            }

            return "";
        }
    }
}
