/*
 * Base for map mouse tools: supplies empty virtual handlers for mouse and paint events, selection
 * state the host sets, a table of registered layers with their definitions, and helpers that
 * convert between screen pixels and world coordinates. World coordinates here mean the active map
 * projection from MapProjectionManager; pixel conversions go through the map control's projection
 * and are reprojected in each direction. Snap helpers run a layer's snap rule on a converted point
 * and fall back to the unsnapped point. MapControl must be set before any conversion or hit test,
 * as all of them read it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Projections;
using DotSpatial.Symbology;
using DotSpatial.Topology;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Maps;
using Quarovan.Geographic;
using Quarovan.Mathematics;
using Point = System.Drawing.Point;

namespace Quarovan.Standard.Forms.Maps.MapTools
{
    public class BaseMapTool : IMapTool
    {
        /// <summary>
        /// Pixel distance within which a click counts as hitting a point or line feature.
        /// </summary>
        protected const int HitTolerance = 20;
        private bool isActive;
        private bool isMoving;

        public BaseMapTool()
        {
            Initialize();
        }

        public bool IsMoving
        {
            get { return isMoving; }
            set
            {
                // Setting the current value again raises no notifications; otherwise BeforeChange
                // and AfterChange bracket the field update, naming the property.
                if (isMoving == value)
                {
                    return;
                }

                DataEventPublisher.BeforeChange(this, "IsMoving");
                isMoving = value;
                DataEventPublisher.AfterChange(this, "IsMoving");
            }
        }

        public bool IsActive
        {
            get { return isActive; }
            set
            {
                // Same change-only notification pattern as IsMoving.
                if (isActive == value)
                {
                    return;
                }

                DataEventPublisher.BeforeChange(this, "IsActive");
                isActive = value;
                DataEventPublisher.AfterChange(this, "IsActive");
            }
        }

        public Map MapControl { protected get; set; }
        public virtual IFeature SelectedFeature { get; set; }
        public IMapFeatureLayer SelectedLayer { get; set; }
        public IList SelectedList { get; set; }

        /// <summary>
        /// Maps each layer a tool works on to its definition, whose SnapRule the snapping helpers
        /// use; replaced by a new empty dictionary whenever Initialize runs.
        /// </summary>
        public IDictionary<IFeatureLayer, MapLayerDefinition> RegisteredLayers { get; private set; }

        /// <summary>
        /// Called by the constructor; calling it again drops all registered layers.
        /// </summary>
        public void Initialize()
        {
            RegisteredLayers = new Dictionary<IFeatureLayer, MapLayerDefinition>();
        }

        public virtual void MapControl_MouseDown(object sender, MouseEventArgs e)
        {
        }

        public virtual void MapControl_MouseMove(object sender, MouseEventArgs e)
        {
        }

        public virtual void MapControl_MouseUp(object sender, MouseEventArgs e)
        {
        }

        public virtual void MapControl_MouseWheel(object sender, MouseEventArgs e)
        {
        }

        public virtual void MapControl_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// For a point feature, returns true when the mouse is within HitTolerance on each axis
        /// separately, a square test: a point drawn at (100,100) is hit from (120,80) but not from
        /// (121,100). For a line, only the segment between its first two coordinates is tested
        /// through Routines2D. Null features, other feature types and features with missing
        /// coordinates return false.
        /// </summary>
        protected bool IsSelectedFeatureGeographicPointAndInHitArea(IFeature feature, int xMousePoint, int yMousePoint)
        {
            if (feature == null)
            {
                return false;
            }

            if (feature.FeatureType == FeatureType.Point &&
                feature.Coordinates != null &&
                feature.Coordinates.Count == 1)
            {
                // Feature coordinates go straight to ProjToPixel, so they are taken as being in
                // the map control's projection, with no reprojection.
                var screenPoint = MapControl.ProjToPixel(feature.Coordinates[0]);
                if (Math.Abs(screenPoint.X - xMousePoint) <= HitTolerance &&
                    Math.Abs(screenPoint.Y - yMousePoint) <= HitTolerance)
                {
                    return true;
                }
            }

            if (feature.FeatureType == FeatureType.Line &&
                feature.Coordinates != null && feature.Coordinates.Count > 1)
            {
                var pointResA = MapControl.ProjToPixel(feature.Coordinates[0]);
                var pointResB = MapControl.ProjToPixel(feature.Coordinates[1]);

                return Routines2D.DoesPointExistInLine(new Point2D(pointResA.X, pointResA.Y),
                    new Point2D(pointResB.X, pointResB.Y),
                    new Point2D(xMousePoint, yMousePoint), HitTolerance);
            }

            return false;
        }

        /// <summary>
        /// Snaps a pixel position and converts the snapped world point back to a pixel, for drawing
        /// a snapped marker under the cursor.
        /// </summary>
        protected Point GetSnapPointMouse(Point location, Func<IGeographicPoint, IGeographic> snapRule)
        {
            var geographicPoint = GetSnapPointCoordinates(location, snapRule);
            var point = GetScreenPoint(geographicPoint);

            return new Point(point.X, point.Y);
        }

        /// <summary>
        /// Converts the pixel to world coordinates, applies the snap rule if there is one and
        /// returns the resulting coordinate. A rule may return a point, an object holding a point,
        /// or null; null, or a holder whose point is null, keeps the unsnapped position, and any
        /// other result type throws NotSupportedException.
        /// </summary>
        protected Coordinate GetSnapPointCoordinates(Point location, Func<IGeographicPoint, IGeographic> snapRule)
        {
            var coordinate = GetWorldPoint(location);
            var geographicPoint = new GeographicPoint(coordinate.X, coordinate.Y);
            IGeographicPoint snappedGeographicPoint = null;

            if (snapRule != null)
            {
                var snapResult = snapRule.Invoke(geographicPoint);
                if (snapResult is IGeographicPoint)
                {
                    snappedGeographicPoint = ((IGeographicPoint)snapResult);
                }
                else if (snapResult is IHasGeographicPoint)
                {
                    snappedGeographicPoint = ((IHasGeographicPoint)snapResult).GeographicPoint;
                }
                else if (snapResult != null)
                {
                    throw new NotSupportedException(string.Format(
                        "This type is not valid for snapping yet.({0})",
                        snapResult.GetType()));
                }
            }

            // Also covers a null snap rule.
            if (snappedGeographicPoint == null)
            {
                snappedGeographicPoint = geographicPoint;
            }

            return new Coordinate(snappedGeographicPoint.X, snappedGeographicPoint.Y);
        }

        /// <summary>
        /// Converts a pixel to the map control's projection, then reprojects that single point in
        /// place into the active map projection; the same coordinate object is returned with
        /// updated values.
        /// </summary>
        protected Coordinate GetWorldPoint(Point screenPoint)
        {
            var coordinate = MapControl.PixelToProj(screenPoint);

            var xy = new double[] { coordinate.X, coordinate.Y };
            // ReprojectPoints takes a z array; one element serves the one point.
            var dummy = new double[1];

            // Start index 0 and count 1 convert only the first x,y pair.
            Reproject.ReprojectPoints(xy, dummy, MapControl.Projection,
                MapProjectionManager.Instance.GetActiveMapProjectionAsDotSpatial(), 0, 1);

            coordinate.X = xy[0];
            coordinate.Y = xy[1];

            return coordinate;
        }

        /// <summary>
        /// Returns null without any conversion when there is no snap rule; otherwise runs the rule
        /// on the world point under the mouse and returns its raw result, unlike
        /// GetSnapPointCoordinates, which also unwraps it.
        /// </summary>
        protected object GetSnapObject(MouseEventArgs e, Func<IGeographicPoint, IGeographic> snapRule)
        {
            if (snapRule == null)
            {
                return null;
            }

            var projectionCoordinate = MapControl.PixelToProj(e.Location);
            var xy = new double[]
            {
                projectionCoordinate.X,
                projectionCoordinate.Y
            };
            var dummy = new double[1];

            Reproject.ReprojectPoints(xy, dummy, MapControl.Projection,
                MapProjectionManager.Instance.GetActiveMapProjectionAsDotSpatial(), 0, 1);

            projectionCoordinate.X = xy[0];
            projectionCoordinate.Y = xy[1];

            var geographicPoint = new GeographicPoint(projectionCoordinate.X, projectionCoordinate.Y);

            return snapRule(geographicPoint);
        }

        /// <summary>
        /// Reverse of GetWorldPoint: reprojects from the active map projection to the map control's
        /// projection, then converts to a pixel.
        /// </summary>
        private Point GetScreenPoint(Coordinate worldPoint)
        {
            var xy = new[] { worldPoint.X, worldPoint.Y };
            var dummy = new double[1];

            Reproject.ReprojectPoints(xy, dummy,
                MapProjectionManager.Instance.GetActiveMapProjectionAsDotSpatial(), MapControl.Projection,
                0, 1);

            var result = MapControl.ProjToPixel(new Coordinate(xy[0], xy[1]));
            return result;
        }
    }
}
