/*
 * Holds a two-dimensional soil cross-section as soil layers tied to the surfaces of a
 * GeometryData, plus start and end coordinates for placing it on a map, and builds one-dimensional
 * soil columns at a given x. Each instance subscribes to the static DataEventPublisher events in
 * its constructor. It uses them to keep the layer list and the geometry surfaces in step, and to
 * clear its cache of generated 1D profiles when points, curves or aquifer flags change; Dispose
 * removes those subscriptions. The coordinate setters keep the two map points, XEnd and Location
 * consistent with XBegin, YBegin and Length. CreateGeometryData rebuilds the geometry from the
 * layers, merging points that share a location and curves that share end points, while Clone
 * copies the profile through an XML round trip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Quarovan.Geographic;
using Quarovan.Geometry;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.IO.Xml;
using Quarovan.Standard.Units;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Mathematics.Linear;

namespace Quarovan.Geotechnics
{
    [TrackChanges]
    public class SoilProfile2D : SoilProfile
        , IGeographicString
        , IVisibleEnabled
        , IName
        , ICloneable
        , IDisposable
    {


        /// <summary>
        /// Cache gecreeerde soilprofielen1D voor performance redenen
        /// </summary>
        protected readonly Dictionary<double, SoilProfile1D> cachedSoilProfiles1D = new Dictionary<double, SoilProfile1D>();
        /// <summary>
        /// The geometry whose surfaces the layers in surfaces refer to. The Geometry setter
        /// disposes the instance it replaces, while CreateGeometryData assigns the field directly.
        /// </summary>
        protected GeometryData geometry = new GeometryData();
        /// <summary>
        /// Starts as NaN, so XEnd, computed as xBegin + Length, stays NaN until both XBegin and
        /// Length hold numbers.
        /// </summary>
        private double length = double.NaN;
        /// <summary>
        /// Filled with two points in the constructor: index 0 is the start (XBegin, YBegin) and
        /// index 1 the end (XEnd, YEnd). The coordinate setters write into these same instances
        /// rather than replacing them.
        /// </summary>
        private readonly List<IGeographicPoint> points = new List<IGeographicPoint>();
        /// <summary>
        /// Layer list that DataEventPublisherOnOnDataListModified rebuilds whenever the geometry's
        /// surface list changes.
        /// </summary>
        protected readonly DelegatedList<SoilLayer2D> surfaces = new DelegatedList<SoilLayer2D>();
        private double xBegin = double.NaN;
        private double xEnd = double.NaN;
        private double yBegin = double.NaN;
        private double yEnd = double.NaN;
        private double centerCrestLocation = double.NaN;
        private string changeLog;

        public SoilProfile2D()
        {
            // Goes through the base Name setter, so change events are published during
            // construction.
            Name = "Soil Profile 2D";
            // Both map points start with NaN coordinates because the backing fields are still NaN
            // at this point.
            GeographicPoint point1 = new GeographicPoint(xBegin, yBegin);
            points.Add(point1);
            GeographicPoint point2 = new GeographicPoint(xEnd, yEnd);
            points.Add(point2);
            // Layers added through the surfaces list are passed to AddSoilLayer, which points
            // their SoilProfile back at this profile.
            surfaces.AddMethod = AddSoilLayer;

            // The publisher events are static, so these handlers receive changes from all objects,
            // not only this profile's, and compare the sender against their own collections. The
            // subscriptions keep this instance reachable until Dispose removes them.
            DataEventPublisher.OnDataListModified += DataEventPublisherOnOnDataListModified;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Only the sender's type is tested, so a GeometryPoint or GeometryCurve change clears
            // this cache whichever geometry the sender belongs to.
            if (sender is GeometryPoint || sender is GeometryCurve)
            {
                cachedSoilProfiles1D.Clear();
            }
            // Generated 1D layers copy the IsAquifer flag, so toggling it on any SoilLayer drops
            // the cached profiles.
            if (sender is SoilLayer && e.Property == "IsAquifer")
            {
                cachedSoilProfiles1D.Clear();
            }
        }

        /// <summary>
        /// X-coordinate begin
        /// </summary>
        [Unit(UnitType.L)]
        [Clearable]
        [Label("X Start")]
        [Format("F3")]
        [PropertyOrder(1,1)]
        public double XBegin
        {
            get
            {
                return xBegin;
            }
            set
            {
                // NaN never equals itself, so assigning NaN while xBegin is NaN still passes this
                // test and publishes events.
                if (value!=xBegin)
                {
                    DataEventPublisher.BeforeChange<SoilProfile2D>(this, sp=>sp.XBegin);
                    xBegin = value;
                    // Updates the existing map point in place, so references obtained from Points
                    // stay current.
                    points[0].X = xBegin;
                    // Moves the end so the length is kept: with XBegin 10 and Length 25, XEnd is
                    // 35, and setting XBegin to 20 moves XEnd to 45. XEnd publishes its own change
                    // events, nested inside this one.
                    XEnd = xBegin + Length;
                    // A new GeographicPoint is always a different reference, so the base Location
                    // setter publishes its change here each time.
                    Location = new GeographicPoint(xBegin, yBegin);
                    DataEventPublisher.AfterChange<SoilProfile2D>(this, sp => sp.XBegin);
                }
            }
        }
        /// <summary>
        /// Y-coordinate begin
        /// </summary>
        [Format("F3")]
        [Clearable]
        [PropertyOrder(1,2)]
        [Label("Y Start")]
        [Unit(UnitType.L)]
        public double YBegin
        {
            get
            {
                return yBegin;
            }
            set
            {
                if (value!=yBegin)
                {
                    DataEventPublisher.BeforeChange<SoilProfile2D>(this, sp => sp.YBegin);
                    yBegin = value;
                    points[0].Y = yBegin;
                    // The end Y follows the start Y, so the section stays horizontal on the map:
                    // setting YBegin to 5 also sets YEnd to 5.
                    YEnd = yBegin;
                    Location = new GeographicPoint(xBegin, yBegin);
                    DataEventPublisher.AfterChange<SoilProfile2D>(this, sp => sp.YBegin);
                }
            }
        }
        /// <summary>
        /// X-coordinate end
        /// </summary>
        [PropertyOrder(1, 3)]
        [Unit(UnitType.L)]
        [Clearable]
        [Label("X End")]
        [Format("F3")]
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
                    DataEventPublisher.BeforeChange<SoilProfile2D>(this, sp => sp.XEnd);
                    // Setting XEnd directly does not recompute Length, so the two can differ until
                    // Length or XBegin is set again.
                    xEnd = value;
                    points[1].X = xEnd;
                    DataEventPublisher.AfterChange<SoilProfile2D>(this, sp => sp.XEnd);
                }
            }
        }
        /// <summary>
        /// Y-coordinate end
        /// </summary>
        [Unit(UnitType.L)]
        [Format("F3")]
        [Clearable]
        [Label("Y End")]
        [PropertyOrder(1,4)]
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
                    DataEventPublisher.BeforeChange<SoilProfile2D>(this, sp => sp.YEnd);
                    yEnd = value;
                    points[1].Y = yEnd;
                    DataEventPublisher.AfterChange<SoilProfile2D>(this, sp => sp.YEnd);
                }
            }
        }
        /// <summary>
        /// Length of the geometry of the soil profile
        /// </summary>
        [PropertyOrder(1, 5)]
        [Unit(UnitType.L)]
        [Format("F3")]
        public double Length
        {
            get
            {
                return length;
            }
            set
            {
                if (value!=length)
                {
                    DataEventPublisher.BeforeChange<SoilProfile2D>(this, sp => sp.Length);
                    length = value;
                    // Derives the end from the start; while xBegin is still NaN the result is NaN.
                    XEnd = xBegin + length;
                    DataEventPublisher.AfterChange<SoilProfile2D>(this, sp => sp.Length);
                }
            }
        }
        /// <summary>
        /// List of soilProfile surfaces
        /// </summary>
        [XmlOrder(2)]
        [Validate]
        [Browsable(false)]
        public virtual IList<SoilLayer2D> Surfaces
        {
            get
            {
                // The DelegatedList itself is returned, so callers add and remove layers on the
                // live list.
                return surfaces;
            }
        }
        /// <summary>
        /// geomety data of the soilprofile2D
        /// </summary>
        [Browsable(false)]
        [XmlOrder(1)]
        public virtual GeometryData Geometry
        {
            get { return geometry; }
            set
            {
                // The check compares references, so assigning the current instance again does
                // nothing and, in particular, does not dispose it.
                if (ReferenceEquals(value, geometry)==false)
                {
                    DataEventPublisher.BeforeChange<SoilProfile2D>(this, sp => sp.Geometry);
                    if (geometry != null)
                    {
                        // The replaced geometry is disposed, so a caller must not keep using the
                        // old instance after assigning a new one.
                        geometry.Dispose();
                    }
                    geometry = value;
                    DataEventPublisher.AfterChange<SoilProfile2D>(this, sp => sp.Geometry);
                }
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public IList<IGeographicPoint> Points
        {
            get
            {
                //only if soil profile is called for the first time
                if (Math.Abs(points[0].X)<0.0001 && Math.Abs(points[1].X) < 0.0001 && Math.Abs(points[0].Y) < 0.0001 && Math.Abs(points[1].Y) < 0.0001)
                {
                    // This branch is reached only when both points lie within 0.0001 of the origin
                    // in X and Y; NaN coordinates fail those comparisons, so the freshly
                    // constructed NaN points skip it. The end X becomes the horizontal extent of
                    // the geometry points, so points spanning X -20 to 30 give 50. With no
                    // geometry or no points it becomes 50.
                    if (geometry != null && geometry.Points.Count > 0)
                    {
                        points[1].X = geometry.MaxGeometryPointsX - geometry.MinGeometryPointsX;
                    }
                    else
                    {
                        points[1].X = 50;
                    }
                    // The backing field is set directly, so no XEnd change event is published and
                    // Length is left untouched.
                    xEnd = points[1].X;
                }
                return points;
            }
        }

        [PropertyOrder(1, 7)]
        public string ChangeLog
        {
            get 
            {
                return changeLog;
            }
            set
            {
                // There is no equality check: every assignment publishes before- and after-change
                // events, even when the value is unchanged.
                DataEventPublisher.BeforeChange<SoilProfile2D>(this, sp => sp.ChangeLog);
                changeLog = value;
                DataEventPublisher.AfterChange<SoilProfile2D>(this, sp => sp.ChangeLog);
            }
        }
        [PropertyOrder(1,6)]
        [Format("F3")]
        [Unit(UnitType.L)]
        [Clearable]
        public double CenterCrestLocation
        {
            get
            {
                return centerCrestLocation;
            }
            set
            {
                // As with ChangeLog, every assignment publishes change events, including one that
                // repeats the current value.
                DataEventPublisher.BeforeChange<SoilProfile2D>(this, sp => sp.CenterCrestLocation);
                centerCrestLocation = value;
                DataEventPublisher.AfterChange<SoilProfile2D>(this, sp => sp.CenterCrestLocation);
            }
        }
        /// <summary>
        /// Create geometry data based on surfaces list, only points and curves will be set, surfaces will 
        /// be created from those points and curves.
        /// </summary>
        public void CreateGeometryData()
        {
            // Replaces the field directly rather than going through the Geometry setter.
            geometry = new GeometryData();
            // The bounds start at the extreme double values, and Rebox is called at the end, after
            // all points, curves, loops and surfaces are in place.
            geometry.Left = Double.MinValue;
            geometry.Right = Double.MaxValue;
            geometry.Bottom = Double.MinValue;
            foreach (SoilLayer2D s in this.surfaces)
            {
                List<GeometryLoop> geometryLoops = s.GeometrySurface.InnerLoops;
                var collectionOfGeometryLoops = new List<GeometryLoop>();
                collectionOfGeometryLoops.Add(s.GeometrySurface.OuterLoop);
                // Union yields the inner loops followed by the outer loop and drops duplicates, so
                // each loop of the surface is processed once.
                foreach (GeometryLoop geometryLoop in geometryLoops.Union(collectionOfGeometryLoops))
                {
                    for (int i = 0; i < geometryLoop.CurveList.Count; i++)
                    {
                        var curve = geometryLoop.CurveList[i];
                        // Points are merged first: CheckPoint returns an existing point at the
                        // same location, so neighbouring layers end up sharing one point instance.
                        // CheckCurve compares end points by reference, so this order is required;
                        // with unmerged points no two layers' curves could match.
                        curve.HeadPoint = CheckPoint(curve.HeadPoint, geometry.Points);
                        curve.EndPoint = CheckPoint(curve.EndPoint, geometry.Points);
                        // A curve matches when both end points are the same instances, in either
                        // direction, so a shared boundary is held as one curve.
                        geometryLoop.CurveList[i] = CheckCurve(curve, geometry.Curves) ;
                    }
                    // By this point the loop's curve list refers to the shared points and curves.
                    geometry.Loops.Add(geometryLoop);
                }
                geometry.Surfaces.Add(s.GeometrySurface);
            }
            geometry.Rebox();
        }

        /// <summary>
        /// Overload with no horizontal shift.
        /// </summary>
        public SoilLayer2D GetOriginalLayerFromOldSurfaces(GeometrySurface geometrySurface, IEnumerable<SoilLayer2D> oldSurfaces)
        {
            return GetOriginalLayerFromOldSurfaces(geometrySurface, oldSurfaces, 0.0);
        }
        public SoilLayer2D GetOriginalLayerFromOldSurfaces(GeometrySurface geometrySurface, IEnumerable<SoilLayer2D> oldSurfaces, double shift)
        {
            // Looks for a probe point strictly inside the new surface's outer loop. For each outer
            // curve it takes the midpoint, using Z as the vertical coordinate, and tries 0.00001
            // above it and then 0.00001 below it. For a curve from (0,0) to (10,0) the probes are
            // (5, 0.00001) and (5, -0.00001), and the first inside probe is used.
            var point2D = new Point2D(0, 0);
            bool pointFound = false;
            foreach (GeometryCurve curve in geometrySurface.OuterLoop.CurveList)
            {
                point2D = new Point2D((curve.HeadPoint.X + curve.EndPoint.X) / 2.0, (curve.HeadPoint.Z + curve.EndPoint.Z) / 2.0);
                point2D.Y += 0.00001;
                if (Routines2D.CheckIfPointIsInPolygon(geometrySurface.OuterLoop.GetLocalPoint2DList(), point2D.X, point2D.Y) == PointInPolygon.Inside)
                {
                    pointFound = true;
                    break;
                }
                // Subtracting twice the offset moves the probe from above the midpoint to the same
                // distance below it.
                point2D.Y -= 2 * 0.00001;
                if (Routines2D.CheckIfPointIsInPolygon(geometrySurface.OuterLoop.GetLocalPoint2DList(), point2D.X, point2D.Y) == PointInPolygon.Inside)
                {
                    pointFound = true;
                    break;
                }
            }
            if (pointFound)
            {
                // The probe is moved back by shift before it is tested against the old layers'
                // loops.
                point2D.X = point2D.X - shift;
                // Old layers are first matched against the loops they had before the geometry
                // change (PreviousOuterLoop and PreviousInnerLoops). A layer matches when the
                // probe is inside its outer loop and inside none of its inner loops.
                foreach (SoilLayer2D layer in oldSurfaces)
                {
                    var previousOuterLoop = layer.GeometrySurface.PreviousOuterLoop;
                    if (previousOuterLoop != null && Routines2D.CheckIfPointIsInPolygon(previousOuterLoop.GetLocalPoint2DList(), point2D.X, point2D.Y) == PointInPolygon.Inside)
                    {
                        // pointInHole stays true only while the probe lies in no inner loop of the
                        // layer.
                        var pointInHole = true;
                        foreach (GeometryLoop loop in layer.GeometrySurface.PreviousInnerLoops)
                        {
                            if (Routines2D.CheckIfPointIsInPolygon(loop.GetLocalPoint2DList(), point2D.X, point2D.Y) == PointInPolygon.Inside)
                            {
                                pointInHole = false;
                            }
                        }
                        if (pointInHole)
                        {
                            return layer;
                        }
                    }
                }
                // Falls back to the old layers' current loops when no previous loop contained the
                // probe; the first matching layer in oldSurfaces order wins.
                foreach (SoilLayer2D layer in oldSurfaces)
                {
                    var outerLoop = layer.GeometrySurface.OuterLoop;
                    if (outerLoop != null && Routines2D.CheckIfPointIsInPolygon(outerLoop.GetLocalPoint2DList(), point2D.X, point2D.Y) == PointInPolygon.Inside)
                    {
                        var pointInHole = true;
                        foreach (GeometryLoop loop in layer.GeometrySurface.InnerLoops)
                        {
                            if (Routines2D.CheckIfPointIsInPolygon(loop.GetLocalPoint2DList(), point2D.X, point2D.Y) == PointInPolygon.Inside)
                            {
                                pointInHole = false;
                            }
                        }
                        if (pointInHole)
                        {
                            return layer;
                        }
                    }
                }
            }
            // Returns null when no probe lay inside the new surface or when no old layer contains
            // the probe.
            return null;
        }
        /// <summary>
        /// Gets the soil profile 1D.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <returns></returns>
        public virtual SoilProfile1D GetSoilProfile1D(double x)
        {
            // The lookup uses x as passed, and keys must match exactly as doubles.
            var createdSoilProfile = GetCachedSoilProfile1D(x);
            if (createdSoilProfile != null)
            {
                return createdSoilProfile;
            }
            createdSoilProfile = new SoilProfile1D();
            // For example, x = 12.5 on a profile named Section A gives "Generated at x = 12.5 from
            // Section A"; the number is formatted with the current culture.
            createdSoilProfile.Name = "Generated at x = " + x + " from " + Name;
            LayerDetector layerDetector = new LayerDetector(Surfaces);
            // x is pulled just inside the geometry bounds: with Right = 100, x = 120 becomes
            // 99.999, and with Left = 0, x = -5 becomes 0.001.
            if (x > Geometry.Right)
            {
                x = Geometry.Right - 0.001;
            }
            if (x < Geometry.Left)
            {
                x = Geometry.Left + 0.001;
            }
            // Events are suppressed while the new profile is filled, so adding layers to it raises
            // no change notifications.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                layerDetector.DetermineMaterials(x);
                if (layerDetector.LayerList.Count>0)
                {
                    // The last detected layer's EndPoint.Z becomes the bottom level. Each detected
                    // layer becomes a 1D layer whose top is its StartPoint.Z, with its soil and
                    // aquifer flag copied. When no layers are detected, the profile is returned
                    // without layers.
                    createdSoilProfile.BottomLevel = layerDetector.LayerList[layerDetector.LayerList.Count - 1].EndPoint.Z;
                    for (int i = 0; i < layerDetector.LayerList.Count; i++)
                    {
                        SoilLayer1D sl1 = new SoilLayer1D(layerDetector.LayerList[i].Soil, layerDetector.LayerList[i].StartPoint.Z) {IsAquifer = layerDetector.LayerList[i].IsAquifer};
                        createdSoilProfile.Layers.Add(sl1);
                    }
                }
            });
            // Stored under the clamped x, which for out-of-range requests differs from the x used
            // in the lookup above.
            cachedSoilProfiles1D[x] = createdSoilProfile;
            return createdSoilProfile;
        }
        /// <summary>
        /// Gets the soil layer. It finds the outer- and inner loops of the layers and checks if
        /// the point location is in the outer loop but not in any inner loop.
        /// </summary>
        /// <param name="point">The point.</param>
        public SoilLayer2D GetSoilLayer(Quarovan.Geometry.GeometryPoint point)
        {
            // Returns the first layer, in Surfaces order, whose outer loop contains the point and
            // none of whose inner loops does; returns null when no layer qualifies.
            for (int i = 0; i < this.Surfaces.Count; i++)
            {
                SoilLayer2D layer = this.Surfaces[i] as SoilLayer2D;
                GeometryLoop outerLoop = layer.GeometrySurface.OuterLoop;
                if (outerLoop.IsPointInLoopArea(point))
                {
                    var isInHoleCount = true;
                    foreach (var geometryLoop in layer.GeometrySurface.InnerLoops)
                    {
                        if (geometryLoop.IsPointInLoopArea(point))
                        {
                            // isInHoleCount stays true only while the point lies in no inner loop.
                            isInHoleCount = false;
                        }
                    }
                    if(isInHoleCount)
                    {
                      return layer;
                    }
                  
                }
            }

            return null;
        }
        /// <summary>
        /// Some geometry have listeners, so that certain events can be handled.
        /// This method is used by the GeometryControlViewModel
        /// </summary>
        /// <param name="geometryType"></param>
        /// <param name="listener"></param>
        public void AddGeometryListener(GeometryType geometryType, IGeometryBuilderListeners listener)
        {
            // Does nothing when there is no geometry; otherwise replaces any listener already
            // registered for the same geometry type.
            if (geometry!=null)
            {
                geometry.GeometryBuilderListenersList[geometryType] = listener;
            }
        }
        /// <summary>
        /// Sweeps rightwards from Geometry.Left, chaining aquifer layers whose outer loop starts
        /// within 0.001 of the position reached so far. stop is true while a pass extended that
        /// reach.
        /// </summary>
        public bool HasAquiferOverCompleteWidth()
        {
            double leftLocation = this.Geometry.Left;
            double rightLocation = leftLocation;

            bool stop = true;
            while (stop)
            {
                stop = false;
                foreach (SoilLayer2D s in Surfaces)
                {
                    if (s.IsAquifer)
                    {
                        // For example, with Left 0, Right 100 and aquifers over 0-40 and 40-100,
                        // pass one reaches 40, pass two reaches 100, and pass three finds nothing,
                        // which ends the loop; 100 >= 99.999 then gives true. A gap wider than
                        // 0.001 ends the chain.
                        if ((s.GeometrySurface.OuterLoop.GetMinX() <= leftLocation + 0.001) && (rightLocation < s.GeometrySurface.OuterLoop.GetMaxX()))
                        {
                            rightLocation = s.GeometrySurface.OuterLoop.GetMaxX();
                            stop = true;
                        }
                    }
                }

                // Within a pass only rightLocation moves; the left threshold advances between
                // passes.
                leftLocation = rightLocation;
            }
            // With no aquifers rightLocation stays at Left, so the result is true only if the
            // geometry is at most 0.001 wide.
            return rightLocation >= this.Geometry.Right - 0.001;
        }
        public override string ToString()
        {
            return Name;
        }
        public virtual void Dispose()
        {
            // Removing the static handlers lets the instance be collected and stops it reacting to
            // other objects' changes.
            DataEventPublisher.OnDataListModified -= DataEventPublisherOnOnDataListModified;
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;

            if (geometry != null)
            {
                geometry.Dispose();
            }
        }

        public object Clone()
        {
            SoilProfile2D clonedSoilProfile = null;
            // Serializes to an XML string and deserializes as GetType(), so a derived profile
            // clones to its own type; events are suppressed throughout.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                                                                 {
                                                                     using (var serializer = new XmlSerializer())
                                                                     {
                                                                         var soilProfileString = serializer.SerializeToString(this);
                                                                         var deserializer = new XmlDeserializer();
                                                                         clonedSoilProfile = (SoilProfile2D)
                                                                                             deserializer.XmlDeserializeFromString(
                                                                                                 soilProfileString,
                                                                                                 GetType());
                                                                         // Layers and preconsolidation stresses are paired by
                                                                         // index, relying on the round trip keeping list
                                                                         // order. Each cloned layer gets the source layer's
                                                                         // Soil object, and each cloned stress gets the
                                                                         // source StressValue.
                                                                         for (int i = 0; i < Surfaces.Count; i++)
                                                                         {
                                                                             clonedSoilProfile.Surfaces[i].Soil = Surfaces[i].Soil;
                                                                         }
                                                                         for (int i = 0; i <= PreconsolidationStresses.Count - 1; i++)
                                                                         {
                                                                             clonedSoilProfile.PreconsolidationStresses[i].StressValue = PreconsolidationStresses[i].StressValue;
                                                                         }
                                                                     }
                                                                 });
            return clonedSoilProfile;
        }
        public bool IsVisible(string property)
        {
            switch (property)
            {
                // Location is hidden from the property grid.
                case "Location":
                    return false;
            }
            return true;
        }

        public bool IsEnabled(string property)
        {
            return true;
        }
        protected SoilProfile1D GetCachedSoilProfile1D(double x)
        {
            // Keys match only on exact double equality, so 12.5 and 12.5000001 are separate
            // entries.
            if (cachedSoilProfiles1D.ContainsKey(x))
            {
                return cachedSoilProfiles1D[x];
            }
            return null;
        }
        private void AddSoilLayer(SoilLayer2D soilLayer)
        {
            // Gives the layer its back-reference to the owning profile.
            soilLayer.SoilProfile = this;
        }

        private void DataEventPublisherOnOnDataListModified(object sender, PublishEventArgs publishEventArgs)
        {
            // When the geometry's surface list changes, the layer list is rebuilt with one layer
            // per geometry surface, in the geometry's order.
            if (sender == geometry.Surfaces)
            {
              
                // Skipped while UndoRedoManager is replaying changes, so neither list is rebuilt
                // from the other during an undo or redo.
                if (!UndoRedoManager.Instance.IsUndoingRedoing)
                {
                    DataEventPublisher.BeforeChange(surfaces);
                    List<SoilLayer2D> oldSurfaces = new List<SoilLayer2D>();
                    oldSurfaces.AddRange(surfaces);
                    surfaces.Clear();
         
                    foreach (GeometrySurface geometrySurface in geometry.Surfaces)
                    {
                        // A layer whose GeometrySurface is the same instance is kept as it is; old
                        // layers left without a surface are dropped.
                        SoilLayer2D layerSoilOld = oldSurfaces.Find(p => ReferenceEquals(p.GeometrySurface, geometrySurface));
                        if (layerSoilOld == null)
                        {
                            layerSoilOld = new SoilLayer2D();
                            layerSoilOld.GeometrySurface = geometrySurface;
                            // A new surface takes its soil and aquifer flag from the old layer
                            // that contains a probe point inside it, or keeps the defaults when no
                            // such layer is found.
                            SoilLayer2D originalSoilLayer = GetOriginalLayerFromOldSurfaces(geometrySurface, oldSurfaces);
                            if (originalSoilLayer != null)
                            {
                                layerSoilOld.Soil = originalSoilLayer.Soil;
                                layerSoilOld.IsAquifer = originalSoilLayer.IsAquifer;
                            }
                        }
                        surfaces.Add(layerSoilOld);
                    }
                    // Announces the rebuilt list to listeners.
                    DataEventPublisher.DataListModified(surfaces);
                }
            }
            else if (sender == surfaces && publishEventArgs.Objects != null)
            {
                // When the layer list changes, the geometry surface of each listed layer that is
                // no longer in surfaces is removed from the geometry, so both lists stay in step.
                // Objects must be an object[] for the cast below.
                if (!UndoRedoManager.Instance.IsUndoingRedoing)
                {
                    DataEventPublisher.BeforeChange(geometry.Surfaces);
                    foreach (SoilLayer2D layerSoil in (object[]) publishEventArgs.Objects)
                    {
                        if (surfaces.Contains(layerSoil)==false)
                        {
                            geometry.Surfaces.Remove(layerSoil.GeometrySurface);
                            DataEventPublisher.DataListModified(geometry.Surfaces, layerSoil.GeometrySurface);
                        }
                    }
                }
            }
            else
            {
                // A change to the geometry's point or curve list clears the 1D cache.
                if (sender == geometry.Points)
                {
                    cachedSoilProfiles1D.Clear();
                }
                else if (sender == geometry.Curves)
                {
                    cachedSoilProfiles1D.Clear();
                }
            }
        }

     
        /// <summary>
        /// Returns the first point in the list with the same location, or else appends and returns
        /// the given point, so repeated locations collapse to one instance.
        /// </summary>
        private GeometryPoint CheckPoint(GeometryPoint point, IList<GeometryPoint> points)
        {
            foreach (GeometryPoint pointInBulk in points)
            {
                if (pointInBulk.LocationEquals(point))
                {
                    return pointInBulk;
                }
            }
            points.Add(point);
            return point;
        }

        /// <summary>
        /// Returns an existing curve joining the same two point instances in either direction, or
        /// else appends and returns the given curve; a curve A→B therefore matches an existing B→A.
        /// </summary>
        private GeometryCurve CheckCurve(GeometryCurve curve, List<GeometryCurve> curves2)
        {
            var c =  curves2.Where(existing => (ReferenceEquals(existing.HeadPoint, curve.HeadPoint) && ReferenceEquals(existing.EndPoint , curve.EndPoint))
                || (ReferenceEquals(existing.HeadPoint, curve.EndPoint) && ReferenceEquals(existing.EndPoint, curve.HeadPoint))).FirstOrDefault();
            if(c==null)
            {
                curves2.Add(curve);
                return curve;
            }
            return c;
        }
        public void Dispose(GeometryType geometryType)
        {
            // Removes the listener for this geometry type, then disposes the whole profile,
            // including the geometry and the event subscriptions.
            geometry.GeometryBuilderListenersList.Remove(geometryType);
            Dispose();
        }
    }
}
