using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Mathematics;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;

namespace Quarovan.Geometry
{
    /// <summary>
    /// The 2D geometry model of a cross section: points, curves between them, and the loops and
    /// surfaces the <see cref="GeometryRegenerator"/> detects from the curves. X runs along the
    /// section, Z is height.
    /// </summary>
    [Serializable]
    [XmlObjectType("GeometryData")]
    public partial class GeometryData : GeometryObject, IHasGeometryPointString, IDisposable
    {
        private readonly GeometryRegenerator regenerator;
        private readonly GeometryPointString surfaceLine = new GeometryPointString();

        public GeometryData()
        {
            regenerator = new GeometryRegenerator(this);
        }

        public List<GeometryPoint> Points { get; } = new List<GeometryPoint>();

        public List<GeometryCurve> Curves { get; } = new List<GeometryCurve>();

        public List<GeometryLoop> Loops { get; } = new List<GeometryLoop>();

        public List<GeometrySurface> Surfaces { get; } = new List<GeometrySurface>();

        /// <summary>
        /// Points added since the last regeneration; the regenerator merges these with coinciding points.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public List<GeometryPoint> NewlyEffectedPoints { get; } = new List<GeometryPoint>();

        /// <summary>
        /// Curves added since the last regeneration; the regenerator splits these where they cross others.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public List<GeometryCurve> NewlyEffectedCurves { get; } = new List<GeometryCurve>();

        [XmlIgnore]
        [Browsable(false)]
        public Dictionary<GeometryType, IGeometryBuilderListeners> GeometryBuilderListenersList { get; } =
            new Dictionary<GeometryType, IGeometryBuilderListeners>();

        /// <summary>
        /// When false, <see cref="RegenerateGeometry"/> does nothing (batch edits).
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool IsAutomaticRegeneration { get; set; } = true;

        public double Left { get; set; } = GeometryConstants.DefaultLeftLimitGeometry;

        public double Right { get; set; } = GeometryConstants.DefaultRightLimitGeometry;

        public double Bottom { get; set; } = GeometryConstants.DefaultBottomLimitGeometry;

        /// <summary>
        /// The highest Z of the points; Bottom when there are none.
        /// </summary>
        public double Top => Points.Count > 0 ? Points.Max(p => p.Z) : Bottom;

        public double MinGeometryPointsX => Points.Select(p => p.X).Concat(new[] { double.MaxValue }).Min();

        public double MinGeometryPointsZ => Points.Select(p => p.Z).Concat(new[] { double.MaxValue }).Min();

        public double MaxGeometryPointsX => Points.Select(p => p.X).Concat(new[] { double.MinValue }).Max();

        public double MaxGeometryPointsZ => Points.Select(p => p.Z).Concat(new[] { double.MinValue }).Max();

        /// <summary>
        /// Extent of the surfaces' outer loops, as last determined by TopPoint.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public double MinGeometryX { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public double MinGeometryZ { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public double MaxGeometryX { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public double MaxGeometryZ { get; set; }

        /// <summary>
        /// The top of the geometry, left to right: the chain of outline curves from the highest
        /// curve at the left edge to the right edge. Rebuilt on each read.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public virtual GeometryPointString SurfaceLine
        {
            get
            {
                UpdateSurfaceLine();
                return surfaceLine;
            }
        }

        /// <summary>
        /// Sets Left, Right and Bottom to the extremes of the points.
        /// </summary>
        public void Rebox()
        {
            if (Points.Count == 0)
            {
                return;
            }
            Left = MinGeometryPointsX;
            Right = MaxGeometryPointsX;
            Bottom = MinGeometryPointsZ;
        }

        public override GeometryBounds GetGeometryBounds()
        {
            return new GeometryBounds(Left, Right, Bottom, Top);
        }

        public void Clear()
        {
            Points.Clear();
            Curves.Clear();
            Loops.Clear();
            Surfaces.Clear();
            NewlyEffectedPoints.Clear();
            NewlyEffectedCurves.Clear();
        }

        /// <summary>
        /// Lets go of the listeners.
        /// </summary>
        public void Dispose()
        {
            GeometryBuilderListenersList.Clear();
        }

        public void DeleteAllLoops()
        {
            Loops.Clear();
        }

        /// <summary>
        /// Rebuilds Loops from the outer and inner loops of the surfaces.
        /// </summary>
        public void SynchronizeLoops()
        {
            DeleteAllLoops();
            foreach (var surface in Surfaces)
            {
                foreach (var loop in new[] { surface.OuterLoop }.Concat(surface.InnerLoops))
                {
                    if (loop != null && !Loops.Contains(loop))
                    {
                        Loops.Add(loop);
                    }
                }
            }
        }

        /// <summary>
        /// Splits crossing curves, merges coinciding points and detects the surfaces again.
        /// </summary>
        public void RegenerateGeometry()
        {
            if (!IsAutomaticRegeneration)
            {
                return;
            }
            regenerator.RegenerateGeometry();
            SynchronizeLoops();
        }

        /// <summary>
        /// Adds a point at the given location, or, when aReuseExisting is set, returns the point
        /// already there (within <see cref="GeometryPoint.Precision"/>).
        /// </summary>
        public GeometryPoint CreatePoint(Point3D aPoint, bool aReuseExisting, bool aNotify = true)
        {
            var newPoint = new GeometryPoint(aPoint.X, aPoint.Y, aPoint.Z);
            if (aReuseExisting)
            {
                var existing = Points.FirstOrDefault(p => p.LocationEquals(newPoint));
                if (existing != null)
                {
                    return existing;
                }
            }
            Points.Add(newPoint);
            NewlyEffectedPoints.Add(newPoint);
            if (aNotify)
            {
                DataEventPublisher.Create(newPoint);
            }
            return newPoint;
        }

        /// <summary>
        /// Adds a curve from aHeadPoint to aEndPoint, using aCurve when given, and registers its points.
        /// </summary>
        public GeometryCurve CreateCurve(GeometryCurve aCurve, GeometryPoint aHeadPoint, GeometryPoint aEndPoint)
        {
            var curve = aCurve ?? new GeometryCurve();
            curve.HeadPoint = aHeadPoint;
            curve.EndPoint = aEndPoint;
            foreach (var point in new[] { aHeadPoint, aEndPoint })
            {
                if (!Points.Contains(point))
                {
                    Points.Add(point);
                    NewlyEffectedPoints.Add(point);
                }
            }
            if (!Curves.Contains(curve))
            {
                Curves.Add(curve);
            }
            if (!NewlyEffectedCurves.Contains(curve))
            {
                NewlyEffectedCurves.Add(curve);
            }
            return curve;
        }

        /// <summary>
        /// Adds a point, curve, loop or surface to its list (a surface with its outer loop).
        /// </summary>
        public void Create(object aObject)
        {
            switch (aObject)
            {
                case GeometryPoint point when !Points.Contains(point):
                    Points.Add(point);
                    NewlyEffectedPoints.Add(point);
                    break;
                case GeometryCurve curve when !Curves.Contains(curve):
                    Curves.Add(curve);
                    NewlyEffectedCurves.Add(curve);
                    break;
                case GeometryLoop loop when !Loops.Contains(loop):
                    Loops.Add(loop);
                    break;
                case GeometrySurface surface when !Surfaces.Contains(surface):
                    Surfaces.Add(surface);
                    if (surface.OuterLoop != null && !Loops.Contains(surface.OuterLoop))
                    {
                        Loops.Add(surface.OuterLoop);
                    }
                    break;
                default:
                    return;
            }
            DataEventPublisher.Create(aObject);
        }

        /// <summary>
        /// Removes the object from whichever list holds it. With aValidate, removing a point also
        /// removes the curves that use it.
        /// </summary>
        public void Remove(object aObject, bool aValidate)
        {
            switch (aObject)
            {
                case GeometryPoint point:
                    if (aValidate)
                    {
                        foreach (var curve in Curves.Where(c => c.HeadPoint == point || c.EndPoint == point).ToArray())
                        {
                            DeleteCurve(curve, false);
                        }
                    }
                    DeletePoint(point);
                    break;
                case GeometryCurve curve:
                    DeleteCurve(curve, aValidate);
                    break;
                case GeometrySurface surface:
                    DeleteSurface(surface, aValidate);
                    break;
                case GeometryLoop loop:
                    Loops.Remove(loop);
                    break;
            }
        }

        public void DeletePoint(GeometryPoint aPoint)
        {
            NewlyEffectedPoints.Remove(aPoint);
            if (Points.Remove(aPoint))
            {
                DataEventPublisher.Delete(aPoint);
            }
        }

        /// <summary>
        /// Removes the curve; with aDeletePoints, also its end points when no other curve uses them.
        /// </summary>
        public void DeleteCurve(GeometryCurve aCurve, bool aDeletePoints = false)
        {
            NewlyEffectedCurves.Remove(aCurve);
            if (!Curves.Remove(aCurve))
            {
                return;
            }
            if (aDeletePoints)
            {
                foreach (var point in new[] { aCurve.HeadPoint, aCurve.EndPoint })
                {
                    if (point != null && !Curves.Any(c => c.HeadPoint == point || c.EndPoint == point))
                    {
                        DeletePoint(point);
                    }
                }
            }
            DataEventPublisher.Delete(aCurve);
        }

        /// <summary>
        /// Removes the surface and its loops; with aDeleteCurves, also the curves no other surface uses.
        /// </summary>
        public void DeleteSurface(GeometrySurface aSurface, bool aDeleteCurves)
        {
            if (!Surfaces.Remove(aSurface))
            {
                return;
            }
            Loops.Remove(aSurface.OuterLoop);
            foreach (var loop in aSurface.InnerLoops)
            {
                Loops.Remove(loop);
            }
            if (aDeleteCurves && aSurface.OuterLoop != null)
            {
                foreach (var curve in aSurface.OuterLoop.CurveList.ToArray())
                {
                    if (!Surfaces.Any(s => s.OuterLoop.CurveList.Contains(curve) || s.InnerLoops.Any(l => l.CurveList.Contains(curve))))
                    {
                        DeleteCurve(curve, true);
                    }
                }
            }
            DataEventPublisher.Delete(aSurface);
        }

        /// <summary>
        /// Removes points that no curve uses.
        /// </summary>
        public void DeleteLoosePoints()
        {
            foreach (var point in Points.Where(p => !Curves.Any(c => c.HeadPoint == p || c.EndPoint == p)).ToArray())
            {
                DeletePoint(point);
            }
        }

        /// <summary>
        /// Removes curves that bound no surface (by their sides, or, as after reading from XML where
        /// the sides are not stored, by the loops of the surfaces).
        /// </summary>
        public void DeleteLooseCurves()
        {
            foreach (var curve in GetLooseCurves())
            {
                DeleteCurve(curve, false);
            }
        }

        /// <summary>
        /// The curves that bound no surface: no surface on either side and in no loop of a surface.
        /// </summary>
        public List<GeometryCurve> GetLooseCurves()
        {
            var loopCurves = new HashSet<GeometryCurve>(Surfaces.SelectMany(s => s.InnerLoops.Concat(new[] { s.OuterLoop }))
                                                                .Where(l => l != null).SelectMany(l => l.CurveList));
            return Curves.Where(c => c.SurfaceAtLeft == null && c.SurfaceAtRight == null && !loopCurves.Contains(c)).ToList();
        }

        /// <summary>
        /// Removes the given objects, then regenerates.
        /// </summary>
        public void DeleteGeometryObjects(List<object> aGeometryObjects)
        {
            foreach (var geometryObject in aGeometryObjects)
            {
                Remove(geometryObject, true);
            }
            RegenerateGeometry();
        }

        /// <summary>
        /// Splits every curve at the points of the model that lie on it (within 0.001) so that
        /// curves meet at shared points only.
        /// </summary>
        public void EnsureCorrectSplittedCurves()
        {
            var split = true;
            while (split)
            {
                split = false;
                foreach (var curve in Curves.ToArray())
                {
                    var point = Points.FirstOrDefault(p => p != curve.HeadPoint && p != curve.EndPoint &&
                                                           !p.LocationEquals(curve.HeadPoint) && !p.LocationEquals(curve.EndPoint) &&
                                                           curve.ContainsPoint(p.GetPoint3D(), GeometryConstants.Accuracy));
                    if (point != null)
                    {
                        regenerator.SplitCurve(curve, point);
                        split = true;
                    }
                }
            }
        }

        /// <summary>
        /// Adds to aCurves every curve passing through the point (within 0.001, in X/Z).
        /// </summary>
        public void GetCurvesCoincidingInputPoint(Point3D aPoint, ref List<GeometryCurve> aCurves)
        {
            foreach (var curve in Curves)
            {
                if (curve.ContainsPoint(aPoint, GeometryConstants.Accuracy) && !aCurves.Contains(curve))
                {
                    aCurves.Add(curve);
                }
            }
        }

        public void GetCurvesCoincidingInputPoint(GeometryPoint aPoint, ref List<GeometryCurve> aCurves)
        {
            GetCurvesCoincidingInputPoint(aPoint.GetPoint3D(), ref aCurves);
        }

        /// <summary>
        /// Points on the left boundary (X = Left, within 0.001).
        /// </summary>
        public List<GeometryPoint> GetLeftPoints()
        {
            return Points.Where(p => Math.Abs(p.X - Left) < GeometryConstants.Accuracy).ToList();
        }

        public List<GeometryPoint> GetRightPoints()
        {
            return Points.Where(p => Math.Abs(p.X - Right) < GeometryConstants.Accuracy).ToList();
        }

        /// <summary>
        /// Curves lying on the left boundary (both ends at X = Left).
        /// </summary>
        public List<GeometryCurve> GetLeftCurves()
        {
            return Curves.Where(c => Math.Abs(c.HeadPoint.X - Left) < GeometryConstants.Accuracy &&
                                     Math.Abs(c.EndPoint.X - Left) < GeometryConstants.Accuracy).ToList();
        }

        public List<GeometryCurve> GetRightCurves()
        {
            return Curves.Where(c => Math.Abs(c.HeadPoint.X - Right) < GeometryConstants.Accuracy &&
                                     Math.Abs(c.EndPoint.X - Right) < GeometryConstants.Accuracy).ToList();
        }

        /// <summary>
        /// The section is the X/Z plane: the local coordinate of (x, y, z) is (x, z).
        /// </summary>
        public Point2D GetLocalCoordinate(Point3D aPoint)
        {
            return new Point2D(aPoint.X, aPoint.Z);
        }

        public Point3D GetGlobalCoordinate(Point2D aPoint)
        {
            return new Point3D(aPoint.X, 0, aPoint.Y);
        }

        /// <summary>
        /// The highest crossing of the vertical at x with the outer loops of the surfaces;
        /// double.MinValue when it meets none.
        /// </summary>
        public double GetSurfaceHeight(double x)
        {
            var height = double.MinValue;
            foreach (var curve in Surfaces.SelectMany(s => s.OuterLoop.CurveList))
            {
                var z = curve.GetZ(x);
                if (!double.IsNaN(z))
                {
                    height = Math.Max(height, z);
                }
            }
            return height;
        }

        /// <summary>
        /// Whether the segments (aL1P1, aL1P2) and (aL2P1, aL2P2), each point {x, z}, cross; the
        /// crossing is written to aIntersect only then.
        /// </summary>
        public static bool CheckIfIntersect(double[] aL1P1, double[] aL1P2, double[] aL2P1, double[] aL2P2, ref double[] aIntersect)
        {
            double rx = aL1P2[0] - aL1P1[0], rz = aL1P2[1] - aL1P1[1];
            double sx = aL2P2[0] - aL2P1[0], sz = aL2P2[1] - aL2P1[1];
            var denominator = rx * sz - rz * sx;
            if (Math.Abs(denominator) < 1e-12)
            {
                return false;
            }
            var t = ((aL2P1[0] - aL1P1[0]) * sz - (aL2P1[1] - aL1P1[1]) * sx) / denominator;
            var u = ((aL2P1[0] - aL1P1[0]) * rz - (aL2P1[1] - aL1P1[1]) * rx) / denominator;
            if (t < 0 || t > 1 || u < 0 || u > 1)
            {
                return false;
            }
            aIntersect[0] = aL1P1[0] + t * rx;
            aIntersect[1] = aL1P1[1] + t * rz;
            return true;
        }

        /// <summary>
        /// Names the items "aPrefix 1", "aPrefix 2", ... from aCounter on; with aOnlyUnnamed, items
        /// that have a name keep it.
        /// </summary>
        public void RenumberGeometryItems(List<IGeometryObject> aItems, string aPrefix, ref long aCounter, bool aOnlyUnnamed)
        {
            foreach (var item in aItems)
            {
                if (aOnlyUnnamed && !string.IsNullOrWhiteSpace(item.Name))
                {
                    continue;
                }
                item.Name = aPrefix + " " + aCounter++;
            }
        }

        public IGeometryObject GeometryToObject(IGeometryObject aObject)
        {
            return aObject;
        }

        /// <summary>
        /// Errors for coinciding points and for a geometry without surfaces.
        /// </summary>
        public ValidationResult[] ValidateGeometry()
        {
            var results = new List<ValidationResult>();
            for (var i = 0; i < Points.Count; i++)
            {
                for (var j = i + 1; j < Points.Count; j++)
                {
                    if (Math.Abs(Points[i].X - Points[j].X) < GeometryConstants.Accuracy &&
                        Math.Abs(Points[i].Z - Points[j].Z) < GeometryConstants.Accuracy)
                    {
                        results.Add(new ValidationResult(ValidationResultType.Error,
                            Points[i] + " and " + Points[j] + " values are same.", Points[j]));
                    }
                }
            }
            if (Surfaces.Count < 1)
            {
                results.Add(new ValidationResult(ValidationResultType.Error, "No soil surface available.", this));
            }
            return results.ToArray();
        }

        private void UpdateSurfaceLine()
        {
            surfaceLine.Points.Clear();
            // Outline curves: those used by exactly one loop of all surfaces.
            var outline = new List<GeometryCurve>();
            foreach (var loop in Surfaces.SelectMany(s => new[] { s.OuterLoop }.Concat(s.InnerLoops)))
            {
                foreach (var curve in loop.CurveList)
                {
                    if (!outline.Remove(curve))
                    {
                        outline.Add(curve);
                    }
                }
            }
            if (outline.Count == 0)
            {
                return;
            }
            var minX = outline.Min(c => Math.Min(c.HeadPoint.X, c.EndPoint.X));
            var maxX = outline.Max(c => Math.Max(c.HeadPoint.X, c.EndPoint.X));
            var minZ = outline.Min(c => Math.Min(c.HeadPoint.Z, c.EndPoint.Z));
            // Sides and bottom are no part of the top.
            outline.RemoveAll(c => IsOn(c.HeadPoint.X, minX) && IsOn(c.EndPoint.X, minX) ||
                                   IsOn(c.HeadPoint.X, maxX) && IsOn(c.EndPoint.X, maxX) ||
                                   IsOn(c.HeadPoint.Z, minZ) && IsOn(c.EndPoint.Z, minZ));
            var start = outline.Where(c => IsOn(c.HeadPoint.X, minX) || IsOn(c.EndPoint.X, minX))
                               .OrderByDescending(c => Math.Max(c.HeadPoint.Z, c.EndPoint.Z)).FirstOrDefault();
            if (start == null)
            {
                return;
            }
            var current = IsOn(start.HeadPoint.X, minX) ? start.HeadPoint : start.EndPoint;
            surfaceLine.Points.Add(current);
            var used = new List<GeometryCurve>();
            var curveToFollow = start;
            while (curveToFollow != null)
            {
                used.Add(curveToFollow);
                current = curveToFollow.HeadPoint == current ? curveToFollow.EndPoint : curveToFollow.HeadPoint;
                surfaceLine.Points.Add(current);
                if (IsOn(current.X, maxX))
                {
                    break;
                }
                curveToFollow = outline.FirstOrDefault(c => !used.Contains(c) && (c.HeadPoint == current || c.EndPoint == current));
            }
        }

        private static bool IsOn(double value, double reference)
        {
            return Math.Abs(value - reference) < GeometryConstants.Accuracy;
        }
    }
}
