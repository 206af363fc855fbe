/*
 * Computes pore water pressure at any (x, z) from a waternet (a phreatic line plus waternet lines,
 * each with a head line) and a ground surface line. Exact values are computed only at grid
 * vertices and then interpolated. On the first GetPorePressure call, Initialize hands
 * InterpolationGrid three callbacks: GetHorizontalVertexes for the x breakpoints,
 * GetVerticalVertexes for the z vertices at an x, and GetDataValue for the exact value at a
 * vertex. The grid is built once and the per-x waterline cache is never cleared, so Waternet,
 * SurfaceLine and Bottom must be set before the first query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Calculation
{
    public class HydraulicPressureCalculation
    {
        /// <summary>
        /// Position of the pore pressure in each vertex's data array; GetDataValue returns a
        /// one-element array, so this is 0.
        /// </summary>
        private const int porePressureIndex = 0;
        /// <summary>
        /// Set on the first query only; nothing resets it, so later changes to Waternet,
        /// SurfaceLine or Bottom do not rebuild the grid.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Tolerance passed to GetAllZatXForLine and used to merge x coordinates closer than it.
        /// </summary>
        private const double verticalAccuracy = 0.000001;
        /// <summary>
        /// Tolerance used to merge z values found at the same x.
        /// </summary>
        private const double horizontalAccuracy = 0.000000001;
        /// <summary>
        /// Lowest z vertex; GetVerticalVertexes adds it to every vertical.
        /// </summary>
        private double bottom;
        private Waternet waternet = new Waternet();
        private GeometryPointString surfaceLine = new GeometryPointString();

        private readonly InterpolationGrid interpolationGrid = new InterpolationGrid();
        /// <summary>
        /// Sorted waterline crossings per x, keyed on the exact double x, so only an identical x
        /// reuses an entry; entries are never removed.
        /// </summary>
        private Dictionary<double, List<Waternet.IntersectWaterLine>> waternetLineDictionary = new Dictionary<double, List<Waternet.IntersectWaterLine>>();

        #region Constructor

        public HydraulicPressureCalculation()
        {
            
        }

        #endregion

        public Waternet Waternet { get { return waternet; } set { waternet = value; } }
        public GeometryPointString SurfaceLine { get { return surfaceLine; } set { surfaceLine = value;  } }
        public double Bottom { get { return bottom; } set { bottom = value; } }
        /// <summary>
        /// Builds the grid lazily, then interpolates from the vertex values; negative interpolated
        /// pressures are clamped to 0.
        /// </summary>
        public double GetPorePressure(double x, double z)
        {
            if(!initialized)
            {
                initialized = true;
                Initialize();
            }

            return Math.Max(0, interpolationGrid.GetInterpolatedValue(porePressureIndex, x, z, 0.0));
        }

        /// <summary>
        /// Vertex-data callback for the grid; the single element sits at porePressureIndex.
        /// </summary>
        private double[] GetDataValue(double x, double z)
        {
            return new[] {CalculatePorePressure(x, z)};
        }

        /// <summary>
        /// Exact pressure is (head - z) times the unit weight of water. The head is interpolated
        /// linearly in z between the nearest waterlines above and below. Example: top line Z=0 with
        /// head 3, lower line Z=-4 with head 1, z=-1 gives factor (0+1)/(0+4)=0.25, head
        /// 0.75*3+0.25*1=2.5, and pressure (2.5+1)*10=35 for a unit weight of 10.
        /// </summary>
        private double CalculatePorePressure(double x, double z)
        {
            if (waternet == null) return 0.0;

            double unitWeightWater = waternet.UnitWeightWater;

            if (waternet.PhreaticLine == null) return 0;
            double phreaticLevel = waternet.PhreaticLine.GetZatX(x);

            // At or above the phreatic level there is no pore pressure.
            if (z >= phreaticLevel) return 0.0;

            double surfaceLevel = surfaceLine.GetZatX(x);

            // Above the ground but below the phreatic level, the water is free and the pressure is
            // hydrostatic from the phreatic level. For example, phreatic 2, z 1 and unit weight 10
            // give 10.
            if (z > surfaceLevel) return Math.Max(0, (phreaticLevel - z)*unitWeightWater);

            // The list is ascending by Z, so the first match is the lowest line at or above z and
            // the last match is the highest line at or below z. Both searches allow a 0.001
            // tolerance.
            var waterlineList = GetWaterlineListAtX(x, waternet, surfaceLevel);
            var topWaterline = waterlineList.FirstOrDefault(p => p.Z >= z - 0.001);
            var lowerWaterline = waterlineList.LastOrDefault(p => p.Z <= z + 0.001);

            if (topWaterline == null && lowerWaterline == null)
                return 0.0;

            double waterhead = 0.0;
            // Both searches return the same entry when z lies within 0.001 of a single line, and
            // that line's head is used directly.
            if (topWaterline == lowerWaterline)
            {
                waterhead = topWaterline.HeadLine.GetZatX(x);
            }
            else if (topWaterline == null)
            {
                waterhead = lowerWaterline.HeadLine.GetZatX(x);
            }
            else if (lowerWaterline == null)
            {
                waterhead = topWaterline.HeadLine.GetZatX(x);
            }
            else
            {
                // The factor is 0 at the top line and 1 at the lower line; equal Z values give 0,
                // which avoids a division by zero.
                double factor = topWaterline.Z == lowerWaterline.Z ? 0.0 : (topWaterline.Z - z) / (topWaterline.Z - lowerWaterline.Z);
                double headBovenWater = topWaterline.HeadLine.GetZatX(x);
                double headBenedenWater = lowerWaterline.HeadLine.GetZatX(x);

                waterhead = (1 - factor) * headBovenWater + factor * headBenedenWater;
            }

            return (waterhead - z) * waternet.UnitWeightWater;
        }

        /// <summary>
        /// Collects the z values where each waternet line crosses x, pairs each with that line's
        /// head line, adds the phreatic and surface levels unless already present within 1e-3,
        /// sorts ascending and caches the result.
        /// </summary>
        private List<Waternet.IntersectWaterLine> GetWaterlineListAtX(double x, Waternet waternet, double surfaceLevel)
        {
            if (waternetLineDictionary.ContainsKey(x))
            {
                return waternetLineDictionary[x];
            }
            else
            {
                List<Waternet.IntersectWaterLine> waterlineList = new List<Waternet.IntersectWaterLine>();
                var wnLines = waternet.WaternetLineList;
                for (int index = 0; index < wnLines.Count; index++)
                {
                    // A line is used only if both it and its head line span x, because the head
                    // line's GetZatX(x) is read later.
                    if (wnLines[index].GetMinX() <= x && wnLines[index].GetMaxX() >= x)
                    {
                        if (wnLines[index].HeadLine != null && wnLines[index].HeadLine.GetMinX() <= x && wnLines[index].HeadLine.GetMaxX() >= x)
                        {
                            var zCoordinateList = wnLines[index].GetAllZatXForLine(x, verticalAccuracy);

                            for (int indexOfPoint = 0; indexOfPoint < zCoordinateList.Count; indexOfPoint++)
                            {
                                Waternet.IntersectWaterLine intersect = new Waternet.IntersectWaterLine()
                                                                            {
                                                                                Z = zCoordinateList[indexOfPoint],
                                                                                HeadLine = wnLines[index].HeadLine
                                                                            };
                                waterlineList.Add(intersect);
                            }
                        }
                    }
                }

                if(waternet.PhreaticLine != null)
                {
                    double phreaticLevel = waternet.PhreaticLine.GetZatX(x);
                    if(!waterlineList.Any(p => p.Z.AlmostEquals(phreaticLevel, 1.0E-3)))
                    {
                        Waternet.IntersectWaterLine waterline = new Waternet.IntersectWaterLine() { Z = phreaticLevel, HeadLine = waternet.PhreaticLine };
                        waterlineList.Add(waterline);
                    }
                }

                if(!waterlineList.Any(p => p.Z.AlmostEquals(surfaceLevel, 1.0E-3)))
                {
                    // The surface entry takes the phreatic line as its head, so the head between
                    // the surface and the next line down blends toward the phreatic level.
                    Waternet.IntersectWaterLine waterline = new Waternet.IntersectWaterLine() { Z = surfaceLevel, HeadLine = waternet.PhreaticLine };
                    waterlineList.Add(waterline);
                }
                waterlineList.Sort(delegate(Waternet.IntersectWaterLine waterline1, Waternet.IntersectWaterLine waterline2)
                                       {
                                            return waterline1.Z.CompareTo(waterline2.Z);
                                       });
                waternetLineDictionary[x] = waterlineList;
                return waterlineList;
            }
        }

        private void Initialize()
        {
            // The grid gets its columns from GetHorizontalVertexes, its verticals from
            // GetVerticalVertexes and its vertex values from GetDataValue.
            interpolationGrid.Initialize(GetHorizontalVertexes, GetVerticalVertexes, GetDataValue, null);
        }
        /// <summary>
        /// Linear scan; true if any value lies within accuracy of coordinate.
        /// </summary>
        private bool Contains(double coordinate, List<double> values, double accuracy)
        {
            foreach (double x in values)
            {
                if (Math.Abs(x - coordinate) <= accuracy)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the z values of all waternet lines at x, merged within horizontalAccuracy among
        /// themselves only.
        /// </summary>
        private double[] GetWaterLineIntersectionsWithX(double x)
        {
            List<double> coordinates = new List<double>();
            if(waternet != null)
            {
                for(int index = 0; index < waternet.WaternetLineList.Count; index++)
                {
                    var pointList = waternet.WaternetLineList[index].GetAllZatXForLine(x, verticalAccuracy);

                    for(int pointIndex = 0; pointIndex < pointList.Count; pointIndex++)
                    {
                        if(!Contains(pointList[pointIndex], coordinates, horizontalAccuracy))
                        {
                            coordinates.Add(pointList[pointIndex]);
                        }
                    }
                }
            }

            return coordinates.ToArray();
        }
        /// <summary>
        /// Returns the z vertices at x in descending order: surface, waterline crossings, phreatic
        /// level and bottom. Example: surface 1, waterline -2, phreatic 0 and bottom -10 give [1,
        /// 0, -2, -10].
        /// </summary>
        public double[] GetVerticalVertexes(double x)
        {
            List<double> zCoordinates = new List<double>();

            if (surfaceLine != null)
            {
                double surfacelevel = surfaceLine.GetZatX(x);
                if (!Contains(surfacelevel, zCoordinates, horizontalAccuracy))
                {
                    zCoordinates.Add(surfacelevel);
                }
            }
            if(waternet != null)
            {
                zCoordinates.AddRange(GetWaterLineIntersectionsWithX(x));

                if (waternet.PhreaticLine != null)
                {
                    double phreaticlevel = waternet.PhreaticLine.GetZatX(x);
                    if (!Contains(phreaticlevel, zCoordinates, horizontalAccuracy))
                    {
                        zCoordinates.Add(phreaticlevel);
                    }
                }
            }

            // Bottom is appended without a tolerance check.
            zCoordinates.Add(bottom);

            zCoordinates.Sort();
            zCoordinates.Reverse();

            return zCoordinates.ToArray();
        }
        /// <summary>
        /// Returns the ascending x breakpoints: surface points, waternet, phreatic and head line
        /// points, and line crossings. Waternet points and crossings are added only when a phreatic
        /// line exists.
        /// </summary>
        public double[] GetHorizontalVertexes()
        {
            List<double> xCoordinates = new List<double>();

            if(surfaceLine != null)
            {
                foreach (Point2D p in surfaceLine.CalcPoints)
                {
                    if(!Contains(p.X, xCoordinates, verticalAccuracy))
                    {
                        xCoordinates.Add(p.X);
                    }
                }
            }

            if (waternet != null && waternet.PhreaticLine != null)
            {
                AddWaternetPoints(waternet, xCoordinates);
            }

            if (Waternet != null && Waternet.PhreaticLine != null)
            {
                AddWaternetIntersections(waternet, xCoordinates);
            }

            xCoordinates.Sort();

            return xCoordinates.ToArray();
        }

        /// <summary>
        /// Adds the x of every point of the waternet lines and the phreatic line. It also adds
        /// points of the head lines that at least one waternet line references.
        /// </summary>
        private void AddWaternetPoints(Waternet waternetInput, List<double> xCoordinates)
        {
            foreach (WaternetLine wl in waternetInput.WaternetLineList)
            {
                foreach (Point2D p in wl.CalcPoints)
                {
                    if (!Contains(p.X, xCoordinates, verticalAccuracy))
                    {
                        xCoordinates.Add(p.X);
                    }
                }
            }

            foreach (WaternetLine wl in waternetInput.WaternetLineList)
            {
                foreach (Point2D p in wl.CalcPoints)
                {
                    if (!Contains(p.X, xCoordinates, verticalAccuracy))
                    {
                        xCoordinates.Add(p.X);
                    }
                }
            }
            
            if(waternetInput.PhreaticLine != null)
            {
                foreach (Point2D p in waternetInput.PhreaticLine.CalcPoints)
                {
                    if (!Contains(p.X, xCoordinates, verticalAccuracy))
                    {
                        xCoordinates.Add(p.X);
                    }
                }
            }

            foreach (HeadLine hl in waternetInput.HeadLineList.Where(p => waternetInput.WaternetLineList.Any(q => q.HeadLine == p)))
            {
                foreach (Point2D p in hl.CalcPoints)
                {
                    if (!Contains(p.X, xCoordinates, verticalAccuracy))
                    {
                        xCoordinates.Add(p.X);
                    }
                }
            }

        }

        /// <summary>
        /// Adds the x where the surface line crosses each waternet line and the phreatic line, and
        /// where any two waternet lines cross, so that columns break at those kinks.
        /// </summary>
        private void AddWaternetIntersections(Waternet waternetInput, List<double> xCoordinates)
        {
            if (surfaceLine != null)
            {
                for (int index = 0; index < waternetInput.WaternetLineList.Count; index++)
                {
                    WaternetLine line = waternetInput.WaternetLineList[index];
                    if (line != surfaceLine)
                    {
                        foreach (Point2D p in surfaceLine.ClosedGeometryIntersectionXzPointsWithGeometryPointList(line.CalcPoints))
                        {
                            if (!Contains(p.X, xCoordinates, verticalAccuracy))
                            {
                                xCoordinates.Add(p.X);
                            }
                        }
                    }
                }
            }

            if (surfaceLine != null && waternet.PhreaticLine != null)
            {
                foreach (Point2D p in surfaceLine.ClosedGeometryIntersectionXzPointsWithGeometryPointList(waternet.PhreaticLine.CalcPoints))
                {
                    if (!Contains(p.X, xCoordinates, verticalAccuracy))
                    {
                        xCoordinates.Add(p.X);
                    }
                }
            }

            // j starts at i + 1, so each pair of lines is intersected once.
            for (int i = 0; i < waternetInput.WaternetLineList.Count; i++)
            {
                WaternetLine wl1 = waternetInput.WaternetLineList[i];
                for (int j = i + 1; j < waternetInput.WaternetLineList.Count; j++)
                {
                    WaternetLine wl2 = waternetInput.WaternetLineList[j];
                    if (wl1 != wl2)
                    {
                        foreach (Point2D p in wl1.ClosedGeometryIntersectionXzPointsWithGeometryPointList(wl2.CalcPoints))
                        {
                            if (!Contains(p.X, xCoordinates, verticalAccuracy))
                            {
                                xCoordinates.Add(p.X);
                            }
                        }
                    }
                }
            }
        }

    }
}
