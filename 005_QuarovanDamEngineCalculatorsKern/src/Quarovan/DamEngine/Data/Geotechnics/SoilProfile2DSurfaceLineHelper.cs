using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.DamEngine.Data.Geometry;

namespace Quarovan.DamEngine.Data.Geotechnics
{
    /// <summary>
    /// Cuts a 2D profile to a surface line: the X range becomes that of the surface line, soil
    /// above the surface line goes, and where the surface line lies above the top of the profile the
    /// dike embankment soil fills the space.
    /// The cross section is cut in vertical strips at every X of the profile's points, of the
    /// surface line's points and of the crossings of both, so within a strip no line crosses
    /// another; in each strip an area holds a trapezoid per stretch where the vertical runs through
    /// it. Trapezoids of one area that meet on the same two points join into one area, which so
    /// has a point at every strip X along its bottom and top, and neighbouring areas share whole
    /// edges (a point on a vertical side of an area is taken into that side).
    /// </summary>
    public static class SoilProfile2DSurfaceLineHelper
    {
        private const double Tolerance = 1e-9;

        public static bool IsSurfaceLineAboveBottomSoilProfile2D(SurfaceLine2 surfaceLine, SoilProfile2D soilProfile)
        {
            var bottom = soilProfile.Surfaces.SelectMany(s => s.OuterLoop).Min(p => p.Z);
            return surfaceLine.Geometry.Points.All(p => p.Z > bottom);
        }

        public static SoilProfile2D CombineSurfaceLineWithSoilProfile2D(GeometryPointString surfaceLine, SoilProfile2D soilProfile, Soil dikeEmbankmentSoil)
        {
            var combiner = new Combiner(surfaceLine, soilProfile);
            foreach (var surface in soilProfile.Surfaces)
            {
                combiner.AddAreas(surface.Soil, surface.IsAquifer, m => combiner.GetIntervalsBelowSurface(surface.OuterLoop, m));
            }
            combiner.AddAreas(dikeEmbankmentSoil, false, m =>
            {
                var intervals = combiner.GetIntervalAboveProfile(m);
                if (intervals.Count > 0 && dikeEmbankmentSoil == null)
                {
                    throw new InvalidOperationException($"The surface line lies above the top of soil profile '{soilProfile.Name}' and the location has no dike embankment material.");
                }
                return intervals;
            });
            return combiner.CreateProfile();
        }

        private static double ZAt(Point2D[] edge, double x)
        {
            return edge[0].Z + (x - edge[0].X) * (edge[1].Z - edge[0].Z) / (edge[1].X - edge[0].X);
        }

        private class Combiner
        {
            private readonly GeometryPointString surfaceLine;
            private readonly SoilProfile2D soilProfile;
            private readonly List<double> xs;
            private readonly Dictionary<Tuple<long, long>, Point2D> points = new Dictionary<Tuple<long, long>, Point2D>();
            private readonly List<SoilLayer2D> layers = new List<SoilLayer2D>();

            public Combiner(GeometryPointString surfaceLine, SoilProfile2D soilProfile)
            {
                this.surfaceLine = surfaceLine;
                this.soilProfile = soilProfile;
                var left = surfaceLine.Points.First().X;
                var right = surfaceLine.Points.Last().X;
                var edges = soilProfile.Surfaces.SelectMany(s => GetEdges(s.OuterLoop)).ToList();
                var candidates = surfaceLine.Points.Select(p => p.X).Concat(edges.Select(e => e[0].X)).ToList();
                for (var i = 1; i < surfaceLine.Points.Count; i++)
                {
                    var segment = new[] { surfaceLine.Points[i - 1], surfaceLine.Points[i] };
                    candidates.AddRange(edges.Select(e => GetCrossingX(segment, e)).Where(x => !double.IsNaN(x)));
                }
                xs = new List<double>();
                foreach (var x in candidates.Where(x => x >= left - Tolerance && x <= right + Tolerance).OrderBy(x => x))
                {
                    if (xs.Count == 0 || x - xs[xs.Count - 1] > 1e-6)
                    {
                        xs.Add(Math.Min(Math.Max(x, left), right));
                    }
                }
            }

            /// <summary>
            /// The stretches of an area on the vertical at m (bottom and top edge), its top lowered
            /// to the surface line; stretches above the surface line are left out.
            /// </summary>
            public List<Func<double, double>[]> GetIntervalsBelowSurface(List<Point2D> loop, double m)
            {
                var crossing = GetEdges(loop).Where(e => e[0].X <= m != e[1].X <= m).OrderBy(e => ZAt(e, m)).ToList();
                var intervals = new List<Func<double, double>[]>();
                for (var i = 0; i + 1 < crossing.Count; i += 2)
                {
                    var bottom = crossing[i];
                    var top = crossing[i + 1];
                    if (ZAt(bottom, m) < surfaceLine.GetZatX(m) - Tolerance)
                    {
                        Func<double, double> topLevel = ZAt(top, m) <= surfaceLine.GetZatX(m) ? x => ZAt(top, x) : (Func<double, double>) surfaceLine.GetZatX;
                        intervals.Add(new Func<double, double>[] { x => ZAt(bottom, x), topLevel });
                    }
                }
                return intervals;
            }

            /// <summary>
            /// The stretch between the top of the profile and the surface line at m, where the
            /// surface line lies above it.
            /// </summary>
            public List<Func<double, double>[]> GetIntervalAboveProfile(double m)
            {
                var top = soilProfile.Surfaces.SelectMany(s => GetEdges(s.OuterLoop)).Where(e => e[0].X <= m != e[1].X <= m)
                                     .OrderByDescending(e => ZAt(e, m)).FirstOrDefault();
                if (top == null || surfaceLine.GetZatX(m) <= ZAt(top, m) + Tolerance)
                {
                    return new List<Func<double, double>[]>();
                }
                return new List<Func<double, double>[]> { new Func<double, double>[] { x => ZAt(top, x), surfaceLine.GetZatX } };
            }

            public void AddAreas(Soil soil, bool isAquifer, Func<double, List<Func<double, double>[]>> getIntervals)
            {
                var open = new List<List<Point2D>[]>();
                for (var i = 0; i < xs.Count - 1; i++)
                {
                    var a = xs[i];
                    var b = xs[i + 1];
                    var next = new List<List<Point2D>[]>();
                    foreach (var interval in getIntervals(0.5 * (a + b)))
                    {
                        var bottomA = GetPoint(a, interval[0](a));
                        var topA = GetPoint(a, interval[1](a));
                        var run = open.FirstOrDefault(r => !next.Contains(r) && r[0].Last() == bottomA && r[1].Last() == topA);
                        run = run ?? new[] { new List<Point2D> { bottomA }, new List<Point2D> { topA } };
                        run[0].Add(GetPoint(b, interval[0](b)));
                        run[1].Add(GetPoint(b, interval[1](b)));
                        next.Add(run);
                    }
                    open.Where(r => !next.Contains(r)).ToList().ForEach(r => AddLayer(r, soil, isAquifer));
                    open = next;
                }
                open.ForEach(r => AddLayer(r, soil, isAquifer));
            }

            public SoilProfile2D CreateProfile()
            {
                var result = new SoilProfile2D { Name = soilProfile.Name };
                foreach (var layer in layers)
                {
                    // Points of other areas on a vertical side are taken into that side.
                    var loop = layer.OuterLoop;
                    for (var i = loop.Count - 1; i >= 0; i--)
                    {
                        var p1 = loop[i];
                        var p2 = loop[(i + 1) % loop.Count];
                        if (Math.Abs(p1.X - p2.X) < Tolerance)
                        {
                            var between = points.Values.Where(p => Math.Abs(p.X - p1.X) < Tolerance && (p.Z - p1.Z) * (p.Z - p2.Z) < 0)
                                                .OrderBy(p => Math.Abs(p.Z - p1.Z));
                            loop.InsertRange(i + 1, between);
                        }
                    }
                    result.Surfaces.Add(layer);
                }
                result.Geometry.Points.AddRange(result.Surfaces.SelectMany(s => s.OuterLoop).Distinct());
                result.Geometry.Rebox();
                return result;
            }

            private void AddLayer(List<Point2D>[] run, Soil soil, bool isAquifer)
            {
                var corners = run[0].Concat(Enumerable.Reverse(run[1])).ToList();
                var loop = new List<Point2D>();
                foreach (var corner in corners.Where(corner => loop.Count == 0 || loop[loop.Count - 1] != corner))
                {
                    loop.Add(corner);
                }
                if (loop.Count > 1 && loop[0] == loop[loop.Count - 1])
                {
                    loop.RemoveAt(loop.Count - 1);
                }
                var area = 0.0;
                for (var i = 0; i < loop.Count; i++)
                {
                    area += loop[i].X * loop[(i + 1) % loop.Count].Z - loop[(i + 1) % loop.Count].X * loop[i].Z;
                }
                if (loop.Count >= 3 && Math.Abs(area) > Tolerance)
                {
                    var layer = new SoilLayer2D { Soil = soil, IsAquifer = isAquifer };
                    layer.OuterLoop.AddRange(loop);
                    layers.Add(layer);
                }
            }

            private Point2D GetPoint(double x, double z)
            {
                var key = Tuple.Create((long) Math.Round(x * 1e6), (long) Math.Round(z * 1e6));
                if (!points.TryGetValue(key, out var point))
                {
                    point = new Point2D(x, z);
                    points[key] = point;
                }
                return point;
            }

            /// <summary>
            /// The edges of a loop that are not vertical.
            /// </summary>
            private static IEnumerable<Point2D[]> GetEdges(List<Point2D> loop)
            {
                return loop.Select((p, i) => new[] { p, loop[(i + 1) % loop.Count] }).Where(e => Math.Abs(e[0].X - e[1].X) > Tolerance);
            }

            /// <summary>
            /// X where two segments cross (inside both), else NaN.
            /// </summary>
            private static double GetCrossingX(Point2D[] s1, Point2D[] s2)
            {
                double dx1 = s1[1].X - s1[0].X, dz1 = s1[1].Z - s1[0].Z, dx2 = s2[1].X - s2[0].X, dz2 = s2[1].Z - s2[0].Z;
                var denominator = dx1 * dz2 - dz1 * dx2;
                if (Math.Abs(denominator) < 1e-12)
                {
                    return double.NaN;
                }
                var t = ((s2[0].X - s1[0].X) * dz2 - (s2[0].Z - s1[0].Z) * dx2) / denominator;
                var u = ((s2[0].X - s1[0].X) * dz1 - (s2[0].Z - s1[0].Z) * dx1) / denominator;
                return t > -Tolerance && t < 1 + Tolerance && u > -Tolerance && u < 1 + Tolerance ? s1[0].X + t * dx1 : double.NaN;
            }
        }
    }

    /// <summary>
    /// A 1D profile under a surface line, to be made into a 2D profile.
    /// </summary>
    public class SoilSurfaceProfile
    {
        public SoilProfile1D SoilProfile { get; set; }

        public SurfaceLine2 SurfaceLine2 { get; set; }

        public string Name { get; set; }

        public Soil DikeEmbankmentMaterial { get; set; }

        /// <summary>
        /// Each layer becomes an area over the width of the surface line, cut to the surface line;
        /// above the top of the profile the dike embankment material fills up to the surface line.
        /// </summary>
        public SoilProfile2D ConvertToSoilProfile2D()
        {
            var surfacePoints = SurfaceLine2.Geometry.Points;
            var left = surfacePoints.First().X;
            var right = surfacePoints.Last().X;
            var soilProfile2D = new SoilProfile2D { Name = Name };
            foreach (var layer in SoilProfile.Layers)
            {
                if (layer.Soil == null)
                {
                    throw new InvalidOperationException($"Layer '{layer.Name}' of soil profile '{SoilProfile.Name}' has no soil.");
                }
                var area = new SoilLayer2D { Soil = layer.Soil, IsAquifer = layer.IsAquifer };
                area.OuterLoop.AddRange(new[]
                {
                    new Point2D(left, layer.BottomLevel), new Point2D(right, layer.BottomLevel), new Point2D(right, layer.TopLevel), new Point2D(left, layer.TopLevel)
                });
                soilProfile2D.Surfaces.Add(area);
            }
            return SoilProfile2DSurfaceLineHelper.CombineSurfaceLineWithSoilProfile2D(SurfaceLine2.Geometry, soilProfile2D, DikeEmbankmentMaterial);
        }
    }

    public static class SurfaceLine2Validator
    {
        public static bool AreAllPointsXCoordinatesAscending(SurfaceLine2 surfaceLine)
        {
            var points = surfaceLine.CharacteristicPoints.Select(p => p.Point).Distinct().ToList();
            // Two points at the same place count as one.
            return points.Zip(points.Skip(1), (p1, p2) => p2.X > p1.X || p2.X == p1.X && p2.Z == p1.Z).All(ascending => ascending);
        }
    }
}
