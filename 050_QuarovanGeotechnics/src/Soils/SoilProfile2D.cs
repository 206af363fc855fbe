/*
 * Keeps a list of 2D soil layers in step with a GeometryData model of surfaces, loops, curves and
 * points, and derives 1D soil profiles from it at chosen x locations. The constructor subscribes
 * to the shared DataEventPublisher events. Dispose unsubscribes and disposes the geometry, so each
 * instance must be disposed. When the geometry's surface list changes, the layer list is rebuilt,
 * and new surfaces take their soil from old layers found by point-in-polygon probing. When layers
 * are removed, their geometry surfaces are removed too. Generated 1D profiles are cached by x, and
 * the cache is cleared when points, curves or aquifer flags change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.IO.Xml;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;
using Quarovan.Standard.Units;
using Quarovan.Geographic;
using Quarovan.Mathematics;
using PointInPolygon = Quarovan.Mathematics.PointInPolygon;

namespace Quarovan.Geotechnics.Soils
{
    ///<summary>
    /// Profile containing 2D soil layers
    /// </summary>
    [TrackChanges]
    [XmlOldName("Quarovan.Geotechnics.SoilProfile2D")]
    public class SoilProfile2D : SoilProfile, IVisibleEnabled, IGeographicString, IGeographic, ICloneable, IDisposable
    {
        private string changeLog;

        /// <summary>
        /// Keyed by exact double equality, so x = 10.0 and x = 10.0000001 are separate entries; the
        /// event handlers below empty it whenever the geometry or an aquifer flag changes.
        /// </summary>
        protected readonly Dictionary<double, SoilProfile1D> cachedSoilProfiles1D = new Dictionary<double, SoilProfile1D>();

        /// <summary>
        /// The constructor sets AddMethod to AddSoilLayer, so layers handed to this list through
        /// that method get this profile as their owner.
        /// </summary>
        protected readonly DelegatedList<SoilLayer2D> surfaces = new DelegatedList<SoilLayer2D>();

        /// <summary>
        /// Always holds two entries, created in the constructor: index 0 is the start point and
        /// index 1 is the end point; the coordinate setters write through to them.
        /// </summary>
        private readonly IList<IGeographicPoint> points = new List<IGeographicPoint>();

        /// <summary>
        /// Replaced by the Geometry setter, which disposes the previous instance, and by
        /// CreateGeometryData, which assigns a fresh one directly.
        /// </summary>
        protected GeometryData geometry = new GeometryData();

        /// <summary>
        /// These fields start as NaN to mean "not set". Because NaN never equals anything, the
        /// value != field guard in each setter is true while NaN is stored, so every assignment
        /// publishes change events until a number is stored.
        /// </summary>
        private double length = double.NaN;
        private double xBegin = double.NaN;
        private double xEnd = double.NaN;
        private double yBegin = double.NaN;
        private double yEnd = double.NaN;
        private double centerCrestLocation = double.NaN;

        public SoilProfile2D()
        {
            Name = LocalizationManager.GetTranslatedText(this, "DefaultNameSoilProfile2D");

            // The start and end points begin with the NaN coordinates above.
            var gp1 = new GeographicPoint(xBegin, yBegin);
            points.Add(gp1);

            var gp2 = new GeographicPoint(xEnd, yEnd);
            points.Add(gp2);

            surfaces.AddMethod = AddSoilLayer;
            // These static subscriptions keep this instance referenced by the publisher until
            // Dispose removes them.
            DataEventPublisher.OnDataListModified += DataEventPublisherOnOnDataListModified;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        /// <summary>
        /// The x-coordinate of the start of this soil profile.
        /// </summary>
        [PropertyOrder(1, 1)]
        [Label("X Start")]
        [Format("F3")]
        [Unit(UnitType.Length)]
        [Clearable]
        public double XBegin
        {
            get
            {
                return xBegin;
            }

            set
            {
                // An assignment of the same value returns early and publishes no
                // BeforeChange/AfterChange pair.
                if (value != xBegin)
                {
                    DataEventPublisher.BeforeChange(this, sp => sp.XBegin);
                    xBegin = value;
                    points[0].X = xBegin;
                    // XEnd follows the start so the length is kept, e.g. Length 20 and XBegin set
                    // to 5 give XEnd 25; while Length is still NaN, XEnd becomes NaN.
                    XEnd = xBegin + Length; // do this before setting Location to ensure that the Geometry will have been updated
                    Location = new GeographicPoint(xBegin, yBegin);
                    DataEventPublisher.AfterChange(this, sp => sp.XBegin);
                }
            }
        }

        /// <summary>
        /// The y-coordinate of the start of this soil profile.
        /// </summary>
        [PropertyOrder(1, 2)]
        [Label("Y Start")]
        [Unit(UnitType.Length)]
        [Format("F3")]
        [Clearable]
        public double YBegin
        {
            get
            {
                return yBegin;
            }
            set
            {
                if (value != yBegin)
                {
                    DataEventPublisher.BeforeChange(this, sp => sp.YBegin);
                    yBegin = value;
                    points[0].Y = yBegin;
                    // The end y is made equal to the start y, so the profile line runs parallel to
                    // the x axis, e.g. YBegin 3 also gives YEnd 3.
                    YEnd = yBegin;  // do this before setting Location to ensure that the Geometry will have been updated
                    Location = new GeographicPoint(xBegin, yBegin);
                    DataEventPublisher.AfterChange(this, sp => sp.YBegin);
                }
            }
        }

        /// <summary>
        /// The x-coordinate of the end of this soil profile.
        /// </summary>
        [PropertyOrder(1, 3)]
        [Label("X End")]
        [Unit(UnitType.Length)]
        [Format("F3")]
        [Clearable]
        public double XEnd
        {
            get
            {
                return xEnd;
            }

            set
            {
                if (value != xEnd)
                {
                    DataEventPublisher.BeforeChange(this, sp => sp.XEnd);
                    xEnd = value;
                    // Only the end point is updated, and Length is left as it is. For example,
                    // with XBegin 5 and Length 20, setting XEnd to 30 keeps Length 20, and a later
                    // XBegin change resets XEnd to XBegin + 20.
                    points[1].X = xEnd;
                    DataEventPublisher.AfterChange(this, sp => sp.XEnd);
                }
            }
        }

        /// <summary>
        /// The y-coordinate of the end of this soil profile.
        /// </summary>
        [PropertyOrder(1, 4)]
        [Label("Y End")]
        [Unit(UnitType.Length)]
        [Format("F3")]
        [Clearable]
        public double YEnd
        {
            get
            {
                return yEnd;
            }
            set
            {
                if (value != yEnd)
                {
                    DataEventPublisher.BeforeChange(this, sp => sp.YEnd);
                    yEnd = value;
                    points[1].Y = yEnd;
                    DataEventPublisher.AfterChange(this, sp => sp.YEnd);
                }
            }
        }

        /// <summary>
        /// The lenght of this soil profile, i.e. the difference in x-coordinate between start and end.
        /// </summary>
        [PropertyOrder(1, 5)]
        [Format("F3")]
        [Unit(UnitType.Length)]
        public double Length
        {
            get
            {
                return length;
            }
            set
            {
                if (value != length)
                {
                    DataEventPublisher.BeforeChange(this, sp => sp.Length);
                    length = value;
                    // The end is recomputed from the current start, e.g. XBegin 5 with Length 12
                    // gives XEnd 17.
                    XEnd = xBegin + length;
                    DataEventPublisher.AfterChange(this, sp => sp.Length);
                }
            }
        }

        /// <summary>
        /// Reference to a track changeable collection of 2D soil surfaces that are part of the soil profile.
        /// </summary>
        [Validate]
        [Browsable(false)]
        [XmlOrder(2)]
        public virtual IList<SoilLayer2D> Surfaces
        {
            get
            {
                return surfaces;
            }
        }

        /// <summary>
        /// Reference to the 2D geometry of this profile.
        /// </summary>
        [Browsable(false)]
        [XmlOrder(1)]
        public virtual GeometryData Geometry
        {
            get
            {
                return geometry;
            }
            set
            {
                if (value != geometry)
                {
                    DataEventPublisher.BeforeChange(this, sp => sp.Geometry);
                    // The outgoing geometry is disposed before the new one is stored, so the
                    // caller must not keep using the old instance.
                    if (geometry != null)
                    {
                        geometry.Dispose();
                    }
                    geometry = value;
                    DataEventPublisher.AfterChange(this, sp => sp.Geometry);
                }
            }
        }

        /// <summary>
        /// The changelog of this soil profile.
        /// </summary>
        [PropertyOrder(1, 7)]
        public string ChangeLog
        {
            get
            {
                return changeLog;
            }
            set
            {
                // This setter has no equality guard, so setting the same text still publishes a
                // change.
                DataEventPublisher.BeforeChange(this, sp => sp.ChangeLog);
                changeLog = value;
                DataEventPublisher.AfterChange(this, sp => sp.ChangeLog);
            }
        }

        /// <summary>
        /// The location of the center of the dike crest.
        /// </summary>
        [PropertyOrder(1, 6)]
        [Format("F3")]
        [Unit(UnitType.Length)]
        [Clearable]
        public double CenterCrestLocation
        {
            get
            {
                return centerCrestLocation;
            }
            set
            {
                if (value != centerCrestLocation)
                {
                    DataEventPublisher.BeforeChange(this, sp => sp.CenterCrestLocation);
                    centerCrestLocation = value;
                    DataEventPublisher.AfterChange(this, sp => sp.CenterCrestLocation);
                }
            }
        }

        /// <summary>
        /// The Geographic points associated only with SoilProfile2D.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public IList<IGeographicPoint> Points
        {
            get
            {
                // When both points lie within 0.0001 of the origin, the end point is treated as
                // unset. Its x becomes the geometry's x extent (e.g. points spanning x 10 to 70
                // give 60), or 50 when there are no geometry points. The default NaN points fail
                // these comparisons, so they are returned unchanged.
                if (Math.Abs(points[0].X) < 0.0001 && Math.Abs(points[1].X) < 0.0001 &&
                    Math.Abs(points[0].Y) < 0.0001 && Math.Abs(points[1].Y) < 0.0001)
                {
                    if (geometry != null && geometry.Points.Count > 0)
                    {
                        points[1].X = geometry.MaxGeometryPointsX - geometry.MinGeometryPointsX;
                    }
                    else
                    {
                        points[1].X = 50;
                    }
                    // The field is written directly rather than through XEnd, so this adjustment
                    // publishes no change events.
                    xEnd = points[1].X;
                }
                return points;
            }
        }

        /// <summary>
        /// Create the geometry data by using the soil layers in the profile.
        /// </summary>
        public void CreateGeometryData()
        {
            // The fresh GeometryData is assigned to the field directly, without disposing the
            // previous one and without change events.
            geometry = new GeometryData();

            // The bounds start at the widest double values, and Rebox is called only after all
            // points, curves, loops and surfaces have been added.
            geometry.Left = double.MinValue;
            geometry.Right = double.MaxValue;
            geometry.Bottom = double.MinValue;

            foreach (var surface in surfaces)
            {
                var innerLoops = surface.GeometrySurface.InnerLoops;
                var loopList = new List<GeometryLoop> { surface.GeometrySurface.OuterLoop };
                // Union drops duplicates, so a loop listed both as inner and as outer is processed
                // once; the outer loop comes last.
                foreach (var loop in innerLoops.Union(loopList))
                {
                    for (var i = 0; i < loop.CurveList.Count; i++)
                    {
                        var curve = loop.CurveList[i];
                        // Curve ends are swapped for the first stored point at the same location,
                        // so touching surfaces share one point instance. This must happen before
                        // CheckCurve, which matches curves by point instance.
                        curve.HeadPoint = CheckPoint(curve.HeadPoint, geometry.Points);
                        curve.EndPoint = CheckPoint(curve.EndPoint, geometry.Points);
                        loop.CurveList[i] = CheckCurve(curve, geometry.Curves);
                    }
                    // Loops are appended once per surface that lists them, with no duplicate check
                    // at this level.
                    geometry.Loops.Add(loop);
                }
                geometry.Surfaces.Add(surface.GeometrySurface);
            }
            geometry.Rebox();
        }

        ///<summary>
        /// Gets the original layer from old surfaces.
        ///</summary>
        ///<param name="geometrySurface">The geometry surface.</param>
        ///<param name="oldSurfaces">The old surfaces.</param>
        public SoilLayer2D GetOriginalLayerFromOldSurfaces(GeometrySurface geometrySurface, IEnumerable<SoilLayer2D> oldSurfaces)
        {
            // A shift of 0 means the old and new layers are compared in the same x frame.
            return GetOriginalLayerFromOldSurfaces(geometrySurface, oldSurfaces, 0);
        }

        ///<summary>
        /// Gets the original layer from old surfaces.
        ///</summary>
        ///<param name="geometrySurface">The geometry surface.</param>
        ///<param name="oldSurfaces">The old surfaces.</param>
        ///<param name="shift"></param>
        public SoilLayer2D GetOriginalLayerFromOldSurfaces(GeometrySurface geometrySurface, IEnumerable<SoilLayer2D> oldSurfaces, double shift)
        {
            // First, a probe point is sought that lies in an old layer and just inside the new
            // surface. Then the old layer containing that point, after the shift, is returned. The
            // old layer's previous loops are tried before its current loops.
            var point = new Point2D(0, 0);
            var found = false;
            // Probes are the midpoints of the new surface's outer curves; Point2D.Y carries the
            // geometry Z value.
            foreach (var curve in geometrySurface.OuterLoop.CurveList)
            {
                point = new Point2D((curve.HeadPoint.X + curve.EndPoint.X) / 2,
                    (curve.HeadPoint.Z + curve.EndPoint.Z) / 2);

                // The midpoint counts if it lies in an old layer when raised or lowered by 1e-5,
                // so a midpoint lying exactly on an old boundary is still tested on both sides.
                if (IsPointWithinOldSurfaces(point, oldSurfaces, shift, 1e-5) ||
                    IsPointWithinOldSurfaces(point, oldSurfaces, shift, -1e-5))
                {
                    // The probe is moved 1e-5 up, and failing that 2e-5 down, to pick the side of
                    // the curve that lies inside the new surface; the first curve that passes ends
                    // the search.
                    point.Y += 1e-5;
                    if (Routines2D.CheckIfPointIsInPolygon(geometrySurface.OuterLoop.GetLocalPoint2DList(),
                            point.X, point.Y) == PointInPolygon.InsidePolygon)
                    {
                        found = true;
                        break;
                    }
                    point.Y -= 2e-5;
                    if (Routines2D.CheckIfPointIsInPolygon(geometrySurface.OuterLoop.GetLocalPoint2DList(), point.X,
                            point.Y) == PointInPolygon.InsidePolygon)
                    {
                        found = true;
                        break;
                    }
                }
            }
            // Fallback when no midpoint works: the top outline of the new surface is sorted by x,
            // and its first point is moved left and down by 1e-5 and its last point right and down
            // by 1e-5.
            if (!found)
            {
                var points = geometrySurface.DetermineTopGeometrySurface();
                points.SortPointsByXAscending();
                var first = points[0];
                first.X -= 1e-5;
                first.Z -= 1e-5;
                var last = points[points.Count - 1];
                last.X += 1e-5;
                last.Z -= 1e-5;
                var firstInOldSurface = IsPointWithinOldSurfaces(new Point2D(first.X, first.Z), oldSurfaces, shift, -1e-5);
                var lastInOldSurface = IsPointWithinOldSurfaces(new Point2D(last.X, last.Z), oldSurfaces, shift, -1e-5);
                var borderValue = double.NaN;
                // A corner is used only when exactly one of the two lies in an old layer; when
                // both or neither do, found stays false.
                if (firstInOldSurface && !lastInOldSurface)
                {
                    point.X = first.X;
                    point.Y = first.Z;
                    found = true;
                    borderValue = first.X + 1e-5;
                }
                if (!firstInOldSurface & lastInOldSurface)
                {
                    point.X = last.X;
                    point.Y = last.Z;
                    found = true;
                    borderValue = last.X - 1e-5;
                }
                // The corner is rejected when its x lies within the x range of the old layers'
                // current outer loops. For example, with old layers spanning 0 to 100, a border at
                // x = 100 counts as inside and clears found.
                if (!double.IsNaN(borderValue))
                {
                    var xmin = GetXminFromSurfaces(oldSurfaces);
                    var xmax = GetXmaxFromSurfaces(oldSurfaces);
                    if (borderValue <= xmax && borderValue >= xmin)
                    {
                        found = false;
                    }
                }

            }
            if (found)
            {
                // The shift maps the probe back into the old layers' x frame before they are
                // searched.
                point.X -= shift;

                foreach (var soilLayer in oldSurfaces)
                {
                    var outerLoop = soilLayer.GeometrySurface.PreviousOuterLoop;
                    if (outerLoop != null)
                    {
                        // Loops with two curves or fewer enclose no area and are skipped.
                        if (outerLoop.CurveList.Count > 2)
                        {
                            if (Routines2D.CheckIfPointIsInPolygon(outerLoop.GetLocalPoint2DList(), point.X, point.Y) == PointInPolygon.InsidePolygon)
                            {
                                var inPolygon = true;

                                // A point inside any inner loop lies in a hole of that layer, so
                                // that layer is not a match.
                                foreach (var innerLoop in soilLayer.GeometrySurface.PreviousInnerLoops)
                                {

                                    if (Routines2D.CheckIfPointIsInPolygon(innerLoop.GetLocalPoint2DList(), point.X, point.Y) == PointInPolygon.InsidePolygon)
                                    {
                                        inPolygon = false;
                                    }
                                }

                                if (inPolygon)
                                {
                                    return soilLayer;
                                }
                            }
                        }
                    }
                }
                // This second pass uses the layers' current loops, so it also covers layers that
                // have no previous outer loop.
                foreach (var soilLayer in oldSurfaces)
                {
                    var outerLoop = soilLayer.GeometrySurface.OuterLoop;
                    if (outerLoop != null)
                    {
                        if (outerLoop.CurveList.Count > 2)
                        {
                            if (Routines2D.CheckIfPointIsInPolygon(outerLoop.GetLocalPoint2DList(), point.X, point.Y) == PointInPolygon.InsidePolygon)
                            {
                                var inPolygon = true;

                                foreach (var innerLoop in soilLayer.GeometrySurface.InnerLoops)
                                {

                                    if (Routines2D.CheckIfPointIsInPolygon(innerLoop.GetLocalPoint2DList(), point.X, point.Y) == PointInPolygon.InsidePolygon)
                                    {
                                        inPolygon = false;
                                    }
                                }

                                if (inPolygon)
                                {
                                    return soilLayer;
                                }
                            }
                        }
                    }
                }
            }
            // Null is returned when no probe point was found or when no old layer contains it.
            return null;
        }

        /// <summary>
        /// Gets the soil profile 1D for the specified x location.
        /// </summary>
        /// <param name="x">Location (x coordinate) for which the 1D soil profile will be returned.</param>
        public virtual SoilProfile1D GetSoilProfile1D(double x)
        {
            // The cache is looked up with x as it was passed, before the clamping below.
            var cachedSoilProfile = GetCachedSoilProfile1D(x);
            if (cachedSoilProfile != null)
            {
                return cachedSoilProfile;
            }

            var soilProfile1D = new SoilProfile1D();
            soilProfile1D.Name = "Generated at x = " + x + " from " + Name;

            var layerDetector = new LayerDetector(Surfaces);

            // Out-of-range x is pulled 0.001 inside the geometry bounds, e.g. Right 100 and x 150
            // give 99.999.
            if (x > Geometry.Right)
            {
                x = Geometry.Right - 0.001;
            }

            if (x < Geometry.Left)
            {
                x = Geometry.Left + 0.001;
            }

            // The detection and the 1D layers it creates run with event publishing turned off.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                layerDetector.DetermineMaterials(x);

                if (layerDetector.LayerList.Count > 0)
                {
                    // The profile bottom is the end Z of the last detected layer. Each 1D layer
                    // takes its top from its detected StartPoint.Z, in the order LayerDetector
                    // returns them.
                    soilProfile1D.BottomLevel = layerDetector.LayerList[layerDetector.LayerList.Count - 1].EndPoint.Z;

                    for (var i = 0; i < layerDetector.LayerList.Count; i++)
                    {
                        var soilLayer = new SoilLayer1D(layerDetector.LayerList[i].Soil, layerDetector.LayerList[i].StartPoint.Z)
                        {
                            IsAquifer = layerDetector.LayerList[i].IsAquifer,
                            WaterpressureInterpolationModel = layerDetector.LayerList[i].WaterpressureInterpolationModel
                        };
                        soilProfile1D.Layers.Add(soilLayer);
                    }
                }
            });

            // The profile is stored under the clamped x, so a later call with x = 150 looks up
            // 150, misses, and builds the profile again.
            cachedSoilProfiles1D[x] = soilProfile1D;

            return soilProfile1D;
        }

        /// <summary>
        /// Gets the soil layer belonging to the given geometry point.
        /// </summary>
        /// <param name="point">A geometry point.</param>
        public SoilLayer2D GetSoilLayer(GeometryPoint point)
        {
            // Returns the first layer in list order whose outer loop contains the point and none
            // of whose inner loops do, or null when no layer qualifies.
            for (var i = 0; i < Surfaces.Count; i++)
            {
                var surface = Surfaces[i];
                if (surface.GeometrySurface.OuterLoop.IsPointInLoopArea(point))
                {
                    var inPolygon = true;
                    foreach (var innerLoop in surface.GeometrySurface.InnerLoops)
                    {
                        if (innerLoop.IsPointInLoopArea(point))
                        {
                            inPolygon = false;
                        }
                    }
                    if (inPolygon)
                    {
                        return surface;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Activates the given geometry listener.
        /// </summary>
        /// <param name="geometryType">The type of the geometry.</param>
        /// <param name="listener">The geometry listener to activate.</param>
        public void AddGeometryListener(GeometryType geometryType, IGeometryBuilderListeners listener)
        {
            if (geometry != null)
            {
                // There is one listener per geometry type; a second call with the same type
                // replaces the first, and nothing happens when there is no geometry.
                geometry.GeometryBuilderListenersList[geometryType] = listener;
            }
        }

        ///<summary>
        /// Checks if this 2D soil model has an aquifer present over the complete width
        ///</summary>
        public bool HasAquiferOverCompleteWidth()
        {
            // Aquifer spans are chained from the left edge. In each pass, an aquifer qualifies
            // when it starts within 1e-3 of the current frontier and reaches further right, and
            // the furthest such end becomes the new frontier. Passes repeat until none advances.
            const double tolerance = 1e-3;
            var xMinimum = Geometry.Left;
            var xMaximum = xMinimum;
            var foundNext = true;
            while (foundNext)
            {
                foundNext = false;

                foreach (var soilLayer in Surfaces)
                {
                    if (!soilLayer.IsAquifer)
                    {
                        continue;
                    }

                    if (soilLayer.GeometrySurface.OuterLoop.GetMinX() > xMinimum + tolerance)
                    {
                        continue;
                    }

                    if (xMaximum >= soilLayer.GeometrySurface.OuterLoop.GetMaxX())
                    {
                        continue;
                    }

                    xMaximum = soilLayer.GeometrySurface.OuterLoop.GetMaxX();
                    foundNext = true;
                }

                // Worked case: Left 0 and Right 100, with aquifers spanning 0 to 40 and 38 to 100.
                // Pass one reaches 40, pass two reaches 100, and pass three finds nothing, so the
                // result is true because 100 >= 99.999.
                xMinimum = xMaximum;
            }

            // A gap wider than the tolerance between aquifers stops the chain short of the right
            // edge, and the result is false.
            return xMaximum >= Geometry.Right - tolerance;
        }

        /// <summary>
        /// Disposes the given geometry listener.
        /// </summary>
        /// <param name="geometryType">The type of the geometry.</param>
        public void Dispose(GeometryType geometryType)
        {
            // After the listener is removed, the whole profile is disposed as well, including its
            // event subscriptions and geometry.
            geometry.GeometryBuilderListenersList.Remove(geometryType);
            Dispose();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return Name;
        }

        /// <inheritdoc />
        public object Clone()
        {
            SoilProfile2D clonedSoilProfile = null;

            // The clone is made by an XML round trip with events turned off. Soil objects are then
            // copied back by index, so the clone shares the same Soil instances. This relies on
            // both lists having the same count and order.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                using (var xmlSerializer = new Quarovan.Standard.IO.Xml.XmlSerializer())
                {
                    var xmlString = xmlSerializer.SerializeToString(this);
                    var deserializer = new XmlDeserializer();
                    clonedSoilProfile = (SoilProfile2D)deserializer.XmlDeserializeFromString(xmlString, GetType());

                    for (var i = 0; i < Surfaces.Count; i++)
                    {
                        clonedSoilProfile.Surfaces[i].Soil = Surfaces[i].Soil;
                    }

                    // Stress values and stochasts are copied by index onto the deserialized
                    // preconsolidation stresses.
                    for (var i = 0; i <= PreconsolidationStresses.Count - 1; i++)
                    {
                        clonedSoilProfile.PreconsolidationStresses[i].StressValue = PreconsolidationStresses[i].StressValue;
                        clonedSoilProfile.PreconsolidationStresses[i].StressStochast = PreconsolidationStresses[i].StressStochast;
                    }
                }
            });
            return clonedSoilProfile;
        }

        /// <inheritdoc />
        public virtual void Dispose()
        {
            // Removing the handlers is what lets the publisher release this instance; without it,
            // cache clearing and layer syncing would keep running.
            DataEventPublisher.OnDataListModified -= DataEventPublisherOnOnDataListModified;
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            if (geometry != null)
            {
                geometry.Dispose();
            }
        }

        #region IVisibleEnabled

        /// <inheritdoc />
        public bool IsVisible(string property)
        {
            // Location is hidden from property display, while XBegin and YBegin are shown instead.
            if (property == "Location")
            {
                return false;
            }
            return true;
        }

        /// <inheritdoc />
        public bool IsEnabled(string property)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Gets the cached 1D soil profile for the given x location, or null when none is cached.
        /// </summary>
        /// <param name="x">Location (x coordinate) of the cached 1D soil profile.</param>
        protected SoilProfile1D GetCachedSoilProfile1D(double x)
        {
            // Lookup uses exact key equality, with no tolerance.
            if (cachedSoilProfiles1D.ContainsKey(x))
            {
                return cachedSoilProfiles1D[x];
            }
            return null;
        }

        private void AddSoilLayer(SoilLayer2D soilLayer)
        {
            soilLayer.SoilProfile = this;
        }

        private void DataEventPublisherOnOnDataListModified(object sender, PublishEventArgs publishEventArgs)
        {
            // When the geometry's surface list changes outside undo/redo, the layer list is
            // rebuilt in the geometry's surface order.
            if (sender == geometry.Surfaces)
            {
                if (!UndoRedoManager.Instance.IsUndoingRedoing)
                {
                    DataEventPublisher.BeforeChange(surfaces);
                    // The old layers are copied before the list is cleared, so they stay available
                    // for reuse and for the soil lookup.
                    var oldSurfaces = new List<SoilLayer2D>();
                    oldSurfaces.AddRange(surfaces);
                    surfaces.Clear();
                    foreach (var geometrySurface in Geometry.Surfaces)
                    {
                        // A layer whose GeometrySurface instance survived is kept as it is, with
                        // its soil and settings.
                        var surface = oldSurfaces.Find(p => p.GeometrySurface == geometrySurface);
                        if (surface == null)
                        {
                            surface = new SoilLayer2D
                            {
                                GeometrySurface = geometrySurface
                            };
                            // A new surface takes Soil, IsAquifer and the water pressure model
                            // from the old layer it overlaps; when none is found, these keep their
                            // defaults.
                            var originalLayer = GetOriginalLayerFromOldSurfaces(geometrySurface, oldSurfaces);

                            if (originalLayer != null)
                            {
                                surface.Soil = originalLayer.Soil;
                                surface.IsAquifer = originalLayer.IsAquifer;
                                surface.WaterpressureInterpolationModel = originalLayer.WaterpressureInterpolationModel;
                            }
                        }

                        surfaces.Add(surface);
                    }
                    DataEventPublisher.DataListModified(surfaces);
                    return;
                }
            }
            else if (sender == surfaces && publishEventArgs.Objects != null)
            {
                // Layers named in the event that are no longer in the list have their geometry
                // surface removed. Publishing that removal on the geometry's surface list can
                // bring control back to the first branch.
                if (!UndoRedoManager.Instance.IsUndoingRedoing)
                {
                    DataEventPublisher.BeforeChange(Geometry.Surfaces);
                    foreach (SoilLayer2D soilLayer in publishEventArgs.Objects)
                    {
                        if (!surfaces.Contains(soilLayer))
                        {
                            Geometry.Surfaces.Remove(soilLayer.GeometrySurface);
                            DataEventPublisher.DataListModified(Geometry.Surfaces, soilLayer.GeometrySurface);
                        }
                    }
                    return;
                }
            }
            else if (sender == geometry.Points)
            {
                // Any change to the point or curve lists makes the cached 1D profiles out of date.
                cachedSoilProfiles1D.Clear();
            }
            else if (sender == geometry.Curves)
            {
                cachedSoilProfiles1D.Clear();
            }
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // These checks react to any GeometryPoint, GeometryCurve or SoilLayer that publishes a
            // change, not only to those belonging to this profile.
            if (sender is GeometryPoint || sender is GeometryCurve)
            {
                cachedSoilProfiles1D.Clear();
            }
            if (sender is SoilLayer && e.Property == "IsAquifer")
            {
                cachedSoilProfiles1D.Clear();
            }
        }

        /// <summary>
        /// Returns the first stored point at the same location; otherwise the given point is added
        /// and returned, so the list holds one point per location.
        /// </summary>
        private GeometryPoint CheckPoint(GeometryPoint point, IList<GeometryPoint> points)
        {
            foreach (var geometryPoint in points)
            {
                if (geometryPoint.LocationEquals(point))
                {
                    return geometryPoint;
                }
            }
            points.Add(point);
            return point;
        }

        private GeometryCurve CheckCurve(GeometryCurve curve, List<GeometryCurve> curves)
        {
            // Matching is by point instance, in either direction, so a shared boundary is held
            // as one curve.
            foreach (var geometryCurve in
                curves.Where(c => (c.HeadPoint == curve.HeadPoint && c.EndPoint == curve.EndPoint) ||
                                  (c.HeadPoint == curve.EndPoint && c.EndPoint == curve.HeadPoint)))
            {
                return geometryCurve;
            }
            // The curve is stored with its ends already swapped for shared points by CheckPoint.
            curves.Add(curve);
            return curve;
        }

        /// <summary>
        /// The shift and deviation are applied once, before the loop. Each old layer is tested
        /// first against its current loops and then against its previous loops, and the first layer
        /// that contains the point, outside its holes, gives true.
        /// </summary>
        private bool IsPointWithinOldSurfaces(Point2D point, IEnumerable<SoilLayer2D> oldSurfaces, double shift, double deviation)
        {
            var found = false;
            point.X -= shift;
            point.Y += deviation;
            foreach (var soilLayer in oldSurfaces)
            {
                var outerLoop = soilLayer.GeometrySurface.OuterLoop;
                if (outerLoop != null)
                {
                    if (Routines2D.CheckIfPointIsInPolygon(outerLoop.GetLocalPoint2DList(), point.X, point.Y) == PointInPolygon.InsidePolygon)
                    {
                        found = true;

                        foreach (var innerLoop in soilLayer.GeometrySurface.InnerLoops)
                        {
                            if (Routines2D.CheckIfPointIsInPolygon(innerLoop.GetLocalPoint2DList(), point.X, point.Y) == PointInPolygon.InsidePolygon)
                            {
                                found = false;
                            }
                        }
                    }
                }
                // The previous loops are checked only when the current loops did not match, so a
                // point inside an old layer's earlier shape still counts.
                if (!found)
                {
                    var previousOuterLoop = soilLayer.GeometrySurface.PreviousOuterLoop;
                    if (previousOuterLoop != null)
                    {
                        if (Routines2D.CheckIfPointIsInPolygon(previousOuterLoop.GetLocalPoint2DList(), point.X, point.Y) == PointInPolygon.InsidePolygon)
                        {
                            found = true;
                            foreach (var innerLoop in soilLayer.GeometrySurface.PreviousInnerLoops)
                            {
                                if (Routines2D.CheckIfPointIsInPolygon(innerLoop.GetLocalPoint2DList(), point.X, point.Y) == PointInPolygon.InsidePolygon)
                                {
                                    found = false;
                                }
                            }
                        }
                    }
                }
                if (found)
                {
                    return true;
                }
            }
            return false;
        }

        private double GetXminFromSurfaces(IEnumerable<SoilLayer2D> oldSurfaces)
        {
            // With no layers, this returns double.MaxValue and the max below returns
            // double.MinValue. No border value can then fall in that range, so the corner found
            // earlier is kept.
            var xmin = double.MaxValue;
            foreach (var surface in oldSurfaces)
            {
                xmin = Math.Min(xmin, surface.GeometrySurface.OuterLoop.GetMinX());
            }
            return xmin;
        }
        private double GetXmaxFromSurfaces(IEnumerable<SoilLayer2D> oldSurfaces)
        {
            var xmax = double.MinValue;
            foreach (var surface in oldSurfaces)
            {
                xmax = Math.Max(xmax, surface.GeometrySurface.OuterLoop.GetMaxX());
            }
            return xmax;
        }
    }
}
