/*
 * Builds a 2D soil profile from the lines of a geometry section. Points, layer soil names,
 * boundaries and curves are read in that order, because curves are kept only when a boundary lists
 * their number, and boundaries take their names from the layers. After loose points are dropped,
 * vertical curves are added at the smallest and largest X and the geometry is regenerated. Each
 * resulting surface is then matched to a soil by comparing its top edge with each boundary's
 * curves. The thread culture is switched to invariant for parsing and put back at the end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geotechnics.IO.Importers
{
    public class SoilProfile2DFromDSerieStringsConverter
    {
        public SoilProfile2D SoilProfile2D { get; } = new SoilProfile2D();

        public List<Soil> Soils { get; set; }

        /// <summary>
        /// When set before conversion, soil names from the file are mapped through this dictionary
        /// to soils. When null, it is created, and it receives renamed soils whose file names clash
        /// with an existing entry in Soils.
        /// </summary>
        public Dictionary<string,Soil> OriginalSoilNamesDictionary { get; set; }

        public SoilProfile2D ConvertToSoilProfile2D(List<string> stringContent)
        {
            CultureInfo oldcur = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(CultureInfo.InvariantCulture.LCID, false);

            // Bounds are opened to the full double range while reading. They are narrowed to the
            // real extent of the points further down.
            SoilProfile2D.Geometry.Left = Double.MinValue;
            SoilProfile2D.Geometry.Right = Double.MaxValue;
            SoilProfile2D.Geometry.Bottom = Double.MinValue;

            // The order matters. Curve lines address points by position, and curve filtering needs
            // the boundaries, which need the layer names.
            var pointsList = GetListFromFile("[POINTS]", stringContent);
            FillPointsFromList(pointsList);
            var layersList = GetListFromFile("[LAYERS]", stringContent);
            var soilNamesList = GetSoilNamesList(layersList);
            var boundaryList = GetBoundariesList(stringContent, soilNamesList);
            var curvesList = GetListFromFile("[CURVES]", stringContent);
            FillCurvesFromList(curvesList,boundaryList);

            // Runs before the extents are taken, so minX, maxX, minZ and maxZ come from the points
            // that remain.
            SoilProfile2D.Geometry.DeleteLoosePoints();

            if (SoilProfile2D.Geometry.Points.Count > 0)
            {
                var minX = SoilProfile2D.Geometry.MinGeometryPointsX;
                var maxX = SoilProfile2D.Geometry.MaxGeometryPointsX;
                var minZ = SoilProfile2D.Geometry.MinGeometryPointsZ;
                var maxZ = SoilProfile2D.Geometry.MaxGeometryPointsZ;

                // Bounds are set without publishing data change events.
                DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                {
                    SoilProfile2D.Geometry.Left = minX;
                    SoilProfile2D.Geometry.Right = maxX;
                    SoilProfile2D.Geometry.Bottom = minZ;
                });

                // The left side gets a vertical curve at minX from minZ to maxZ. The curve placed
                // in the geometry is the one made by CreateCurve.
                var left = new GeometryCurve();
                var leftTop = SoilProfile2D.Geometry.CreatePoint(new Point3D(minX, 0, minZ), true);
                left.HeadPoint = leftTop;

                var leftBtm = SoilProfile2D.Geometry.CreatePoint(new Point3D(minX, 0, maxZ), true);
                left.EndPoint = leftBtm;
                SoilProfile2D.Geometry.CreateCurve(null, leftTop, leftBtm);

                var right = new GeometryCurve();
                var rightTop = SoilProfile2D.Geometry.CreatePoint(new Point3D(maxX, 0, minZ), true);
                right.HeadPoint = rightTop;
                var rightBtm = SoilProfile2D.Geometry.CreatePoint(new Point3D(maxX, 0, maxZ), true);
                right.EndPoint = rightBtm;
                SoilProfile2D.Geometry.CreateCurve(null, rightTop, rightBtm);

                // Regeneration must come after all curves exist, because SetSoilsFromList walks
                // the regenerated Geometry.Surfaces.
                SoilProfile2D.Geometry.RegenerateGeometry();
                SetSoilsFromList(boundaryList);
            }
            else
            {
                // No points remained, so a default extent is set: X from 0 to 50, bottom at -10.
                // No soil layers are created.
                SoilProfile2D.Geometry.Left = 0.0;
                SoilProfile2D.Geometry.Right = 50;
                SoilProfile2D.Geometry.Bottom = -10;
            }

            Thread.CurrentThread.CurrentCulture = oldcur;

            return SoilProfile2D;
        }

        /// <summary>
        /// Finds the line exactly equal to the header and reads the count from the first token of
        /// the next line. It returns that many lines, starting two lines after the header. Curves
        /// take three lines each and layers six, so the count is scaled. Example: "[CURVES]"
        /// followed by a line starting with 4 returns 12 lines.
        /// </summary>
        private IList<string> GetListFromFile(string searchType, IList<string> fileContent)
        {
            int indexOfType = fileContent.IndexOf(searchType);
            int numberOfPoints = Convert.ToInt32(fileContent[indexOfType + 1].Split(new[]
                {
                    ' '
                },
                StringSplitOptions.RemoveEmptyEntries)[0]);

            if (searchType == "[CURVES]")
            {
                numberOfPoints = numberOfPoints*3;
            }

            if (searchType == "[LAYERS]")
            {
                numberOfPoints = numberOfPoints*6;
            }

            var pointsList = new List<string>();
            for (int i = indexOfType + 2; i < indexOfType + 2 + numberOfPoints; i++)
            {
                pointsList.Add(fileContent[i]);
            }
            return pointsList;
        }

        /// <summary>
        /// Tokens are index, X, Z, Y, in that order. Points are appended in file order, and curve
        /// lines refer to them by 1-based position in this list.
        /// </summary>
        private void FillPointsFromList(IEnumerable<string> pointsList)
        {
            foreach (var pointLine in pointsList)
            {
                var pointStrings = pointLine.Split(new[]
                    {
                        ' '
                    },
                    StringSplitOptions.RemoveEmptyEntries);
                var pointItem = new GeometryPoint
                {
                    X = Convert.ToDouble(pointStrings[1]),
                    Z = Convert.ToDouble(pointStrings[2]),
                    Y = Convert.ToDouble(pointStrings[3])
                };
                SoilProfile2D.Geometry.Points.Add(pointItem);
            }
        }

        /// <summary>
        /// Of the lines in each curve block, only lines with exactly two tokens are used: the head
        /// and end point numbers, both 1-based. index counts only those lines, so it is the 1-based
        /// curve number that boundaries list. A curve enters the geometry, and the first boundary
        /// listing its number, only when some boundary lists it.
        /// </summary>
        private void FillCurvesFromList(IEnumerable<string> curvesList, List<OldBoundary> oldBoundaries)
        {
            var index = 1;
            foreach (var curveLine in curvesList)
            {
                var curveStrings = curveLine.Split(new[]
                    {
                        ' '
                    },
                    StringSplitOptions.RemoveEmptyEntries);
                if (curveStrings.Count() == 2)
                {
                    var firstPoint = SoilProfile2D.Geometry.Points[Convert.ToInt32(curveStrings[0]) - 1];
                    var lastPoint = SoilProfile2D.Geometry.Points[Convert.ToInt32(curveStrings[1]) - 1];

                    var curve = new GeometryCurve
                    {
                        HeadPoint = firstPoint,
                        EndPoint = lastPoint
                    };

                    var curveUsed = UsedInBoundary(index, oldBoundaries);
                    if (curveUsed != null)
                    {
                        SoilProfile2D.Geometry.Curves.Add(curve);
                        curveUsed.Curves.Add(curve);
                    }
                    ++index;
                }
            }
            SoilProfile2D.Geometry.EnsureCorrectSplittedCurves();
        }

        /// <summary>
        /// Flattens the boundaries into pairs of boundary and curve index. It returns the first
        /// boundary, in list order, whose CurveIndices contains curveIndex, or null if none does.
        /// </summary>
        private OldBoundary UsedInBoundary(int curveIndex, IEnumerable<OldBoundary> oldBoundaries)
        {
            return oldBoundaries.SelectMany(oldBoundary => oldBoundary.CurveIndices, (oldBoundary, curve) => new
            {
                oldBoundary,
                curve
            }).Where(b => b.curve == curveIndex).Select(b => b.oldBoundary).FirstOrDefault();
        }

        /// <summary>
        /// Works in two phases. First it makes sure Soils holds a soil for each distinct name found
        /// on surface tops. Then it rebuilds SoilProfile2D.Surfaces with one layer per geometry
        /// surface, looking each name up first in OriginalSoilNamesDictionary and then in Soils,
        /// ignoring case.
        /// </summary>
        private void SetSoilsFromList(IList<OldBoundary> boundaryList)
        {
            if (Soils == null)
            {
                Soils = new List<Soil>();
            }

            var soilNames = GetUniqueSoils(boundaryList);
            // The mode is fixed by whether a dictionary existed before this call. The else branch
            // may create one, but that does not change the flag during the loop.
            bool isUsingDefinedSoils = OriginalSoilNamesDictionary != null;

            foreach (var soilName in soilNames)
            {
                // A mapped name resolves to the mapped soil's name. A soil already in Soils with
                // that name, ignoring case, is reused; otherwise a new one with a random color is
                // appended.
                if (isUsingDefinedSoils)
                {
                    string actualSoilName = soilName;
                    if (OriginalSoilNamesDictionary.ContainsKey(soilName))
                    {
                        actualSoilName = OriginalSoilNamesDictionary[soilName].Name;
                    }

                    var item = Soils.FirstOrDefault(s =>
                                                        s.Name.Equals(actualSoilName, StringComparison.InvariantCultureIgnoreCase));
                    if (item == null)
                    {
                        item = new Soil {Name = actualSoilName};
                        item.GenerateRandomColor();
                        Soils.Add(item);
                    }
                }
                else
                {
                    string actualSoilName = soilName;
                    // In this mode the name Undetermined adds no soil.
                    if (soilName != "Undetermined")
                    {
                        if (OriginalSoilNamesDictionary == null)
                        {
                            OriginalSoilNamesDictionary = new Dictionary<string, Soil>();
                        }

                        var item = Soils.FirstOrDefault(s =>
                                                            s.Name.Equals(actualSoilName, StringComparison.InvariantCultureIgnoreCase));
                        // If Soils already has a soil with this name, a new soil gets a unique
                        // name and is recorded under the file's name. The layer loop below then
                        // picks the new soil, not the existing one. Otherwise a soil with the
                        // file's name is created.
                        if (item != null && soilName != "Undetermined")
                        {
                            item = new Soil {Name = actualSoilName};
                            UniqueNameProvider.ProvideUniqueName(Soils, item, null);
                            OriginalSoilNamesDictionary.Add(soilName, item);
                        }
                        else
                        {
                            item = new Soil { Name = actualSoilName };
                        }
                        item.GenerateRandomColor();
                        Soils.Add(item);
                    }
                }
            }
            // Layers are rebuilt from scratch to match the regenerated surfaces.
            SoilProfile2D.Surfaces.Clear();

            foreach (var surface in SoilProfile2D.Geometry.Surfaces)
            {
                var topCurve = FindFirstTopCurveInSurface(surface);
                var soil = new SoilLayer2D();
                // A surface without a top curve, or whose name matches nothing, gets a layer with
                // a null Soil.
                if (topCurve != null)
                {
                    var name = GetSoilNameFromBoundaryWithTopCurve(topCurve, boundaryList);
                    if(OriginalSoilNamesDictionary != null && OriginalSoilNamesDictionary.ContainsKey(name))
                    {
                        soil.Soil = OriginalSoilNamesDictionary[name];
                    }
                    else
                    {
                        soil.Soil = Soils.FirstOrDefault(s =>
                                                        s.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase)
                                                      );  
                    }
                }

                soil.GeometrySurface = surface;
                SoilProfile2D.Surfaces.Add(soil);
            }
        }

        /// <summary>
        /// Collects the soil name of each surface top in surface order and drops exact,
        /// case-sensitive duplicates. Surfaces whose top cannot be found are skipped.
        /// </summary>
        private List<string> GetUniqueSoils(IList<OldBoundary> boundaryList)
        {
            var tempNamesList = new List<string>();

            foreach (var geometrySurface in SoilProfile2D.Geometry.Surfaces)
            {
                var topCurve = FindFirstTopCurveInSurface(geometrySurface);
                if (topCurve != null)
                {
                    var name = GetSoilNameFromBoundaryWithTopCurve(topCurve, boundaryList);
                    if (!tempNamesList.Exists(s => s == name))
                    {
                        tempNamesList.Add(name);
                    }
                }
            }

            return tempNamesList;
        }

        /// <summary>
        /// Each layer takes six lines, and its name is the trimmed second line of its block.
        /// Example: 12 lines give two names, from positions 1 and 7. A partial trailing block is
        /// dropped.
        /// </summary>
        private List<string> GetSoilNamesList(IList<string> layersList)
        {
            var soilNames = new List<string>();
            int numberOfLayers = layersList.Count/6;
            for (int i = 0; i < numberOfLayers; i++)
            {
                soilNames.Add(layersList[1 + i*6].Trim());
            }
            return soilNames;
        }

        /// <summary>
        /// Each boundary block is one skipped line, then a line whose first token is the curve
        /// count, then the index lines. The first boundary gets no soil name. Boundary n, for n of
        /// 1 or more, takes soilNames[n-1].
        /// </summary>
        private List<OldBoundary> GetBoundariesList(IList<string> fileContent, List<string> soilNames)
        {
            int indexOfTypePoints = fileContent.IndexOf("[BOUNDARIES]");
            int numberOfBounderies = Convert.ToInt32(fileContent[indexOfTypePoints + 1].Split(new[]
                {
                    ' '
                },
                StringSplitOptions.RemoveEmptyEntries)[0]);

            var boundaries = new List<OldBoundary>();

            var currentStringIndex = indexOfTypePoints + 2;
            var j = -1;

            for (int i = indexOfTypePoints + 2; i < indexOfTypePoints + 2 + numberOfBounderies; i++)
            {
                currentStringIndex++;
                var boundary = new OldBoundary();
                var boundaryLineStrings = fileContent[currentStringIndex].Split(new[]
                    {
                        ' '
                    },
                    StringSplitOptions.RemoveEmptyEntries);
                boundary.NCurves = Convert.ToInt32(boundaryLineStrings[0]);
                var rest = 0;
                // Ten indices per line, so the line count is NCurves/10 rounded up. Example: 23
                // gives 2 remainder 3, so 3 lines; 20 gives 2 remainder 0, so 2 lines.
                var numberOfTextLinesForBoundary = Math.DivRem(boundary.NCurves, 10, out rest) + 1;
                if (rest == 0)
                {
                    numberOfTextLinesForBoundary--;
                }

                boundary.Handled = false;
                if (j >= 0)
                {
                    boundary.SoilName = soilNames[j];
                }

                boundary.CurveIndices = new List<int>();
                for (int l = 0; l < numberOfTextLinesForBoundary; l++)
                {
                    currentStringIndex++;
                    var curveLineStrings = fileContent[currentStringIndex].Split(new[]
                        {
                            ' '
                        },
                        StringSplitOptions.RemoveEmptyEntries);
                    // Every token on an index line is added, whatever NCurves says.
                    for (int k = 0; k < curveLineStrings.Count(); k++)
                    {
                        boundary.CurveIndices.Add(Convert.ToInt32(curveLineStrings[k]));
                    }
                }
                boundaries.Add(boundary);

                // Steps past the last index line, so the next iteration's increment skips the
                // following block's leading line.
                currentStringIndex++;
                j++;
            }

            return boundaries;
        }

        /// <summary>
        /// Builds a temporary curve from the first two points of the surface's top. It serves only
        /// as a key for location comparison. Returns null if the top has fewer than two points or
        /// if finding it throws.
        /// </summary>
        private GeometryCurve FindFirstTopCurveInSurface(GeometrySurface geometrySurface)
        {
            try
            {
                var topSurface = geometrySurface.DetermineTopGeometrySurface();
                if (topSurface.Points.Count > 1)
                {
                    var curve = new GeometryCurve
                    {
                        HeadPoint = topSurface.Points[0],
                        EndPoint = topSurface.Points[1]
                    };
                    return curve;
                }
            }
            catch (System.Exception)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Returns the name of the first boundary holding a curve whose head and end locations both
        /// equal those of topCurve in the same direction, so a reversed curve does not match.
        /// Returns an empty name when nothing matches.
        /// </summary>
        private string GetSoilNameFromBoundaryWithTopCurve(GeometryCurve topCurve, IEnumerable<OldBoundary> boundaryList)
        {
            foreach (var oldBoundary in boundaryList)
            {
                if (oldBoundary.Curves.Any(curve => topCurve.HeadPoint.LocationEquals(curve.HeadPoint) && topCurve.EndPoint.LocationEquals(curve.EndPoint)))
                {
                    return oldBoundary.SoilName;
                }
            }

            return "";
        }
    }
}
