/*
 * Draws the centre crest location of a 2D soil profile as a thin vertical bar that the user can
 * drag sideways. SetDataObject computes the bar's top, bottom and width once from the profile
 * geometry and caches them, so later geometry changes only show after the data object is set
 * again. Draw3D colours the bar by whether the background validator holds a result for this
 * location. A drag runs OnBeginDrag, UpdateDataDragDrop and OnEndDrag in that order, and the
 * change notifications wrap the writes to Location.
 */
namespace Quarovan.DSoilModel.Forms
{
    using Quarovan.DSoilModel.Data;
    using Quarovan.Geometry;
    using Quarovan.Geometry.Forms;
    using Quarovan.Standard;
    using Quarovan.Standard.EventPublisher;
    using Quarovan.Standard.Forms;
    using Quarovan.Mathematics;
    using Quarovan.Standard.Validation;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;

    public class DrawingCenterCrestLocation : DrawingObject
    {
        /// <summary>
        /// Bar width as a fraction of the geometry width: a geometry spanning 200 gives a bar 0.6
        /// wide.
        /// </summary>
        private const double percentageOfWidthGeometry = 0.003;

        private object dataObj;
        private CenterCrestLocation centerDikeCrestLocation;
        /// <summary>
        /// These defaults stay until a CenterCrestLocation is set, and a data object of another
        /// type leaves the last computed values in place.
        /// </summary>
        private double top = 10.0;
        private double bottom = -20.0;
        private double width = 1.0;
        private GeometryPoint insertionPoint = new GeometryPoint(0.0, 0.0, 0.0);

        public DrawingCenterCrestLocation()
        {
            
        }

        /// <summary>
        /// Without a location object the bar sits at the insertion point's X.
        /// </summary>
        public double X
        {
            get
            {
                return this.centerDikeCrestLocation == null ? this.insertionPoint.X : this.centerDikeCrestLocation.Location;
            }
        }

        public bool ShowAxes { get; set; }

        public double Left
        {
            get {  return this.X - (this.width / 2.0); }
        }

        public double Right
        {
            get {  return this.X + (this.width / 2.0); }
        }

        /// <summary>
        /// Needs a location object to be set. Without geometry or points it returns 10; otherwise
        /// it adds 8% of the geometry height above the highest point, so Z from -10 to 5 gives 5 +
        /// 0.08 * 15 = 6.2.
        /// </summary>
        public double TopForDrawing()
        {
            if (this.centerDikeCrestLocation.SoilProfile2D?.Geometry == null ||
                this.centerDikeCrestLocation.SoilProfile2D.Geometry.Points.Count == 0)
            {
                return 10;
            }

            double height = this.GetOffsetFromGeometryHeight();
            return this.centerDikeCrestLocation.SoilProfile2D.Geometry.MaxGeometryPointsZ + 0.08 * height;
        }

        /// <summary>
        /// With points it returns the lowest Z plus 5% of the height, so Z from -10 to 5 gives
        /// -9.25. With geometry but no points it uses the geometry's Bottom, and with no geometry
        /// it returns 0.
        /// </summary>
        public double BottomForDrawing()
        {
            if (this.centerDikeCrestLocation.SoilProfile2D?.Geometry == null ||
                this.centerDikeCrestLocation.SoilProfile2D.Geometry.Points.Count == 0)
            {
                return this.centerDikeCrestLocation.SoilProfile2D?.Geometry != null ?
                       this.centerDikeCrestLocation.SoilProfile2D.Geometry.Bottom :
                       0;
            }

            double height = this.GetOffsetFromGeometryHeight();
            return this.centerDikeCrestLocation.SoilProfile2D.Geometry.MinGeometryPointsZ + 0.05 * height;
        }

        /// <summary>
        /// Returns the horizontal spread of the points. With no points it returns the geometry's
        /// Right minus Left, but at least 1; with no geometry it returns 50, which the 0.003 factor
        /// turns into 0.15.
        /// </summary>
        public double WidthForDrawing()
        {
            if (this.centerDikeCrestLocation.SoilProfile2D?.Geometry == null ||
                this.centerDikeCrestLocation.SoilProfile2D.Geometry.Points.Count == 0)
            {
                return this.centerDikeCrestLocation.SoilProfile2D?.Geometry != null ? Math.Max(1.0, this.centerDikeCrestLocation.SoilProfile2D.Geometry.Right - this.centerDikeCrestLocation.SoilProfile2D.Geometry.Left) : 50;
            }

            return Math.Abs(this.centerDikeCrestLocation.SoilProfile2D.Geometry.MaxGeometryPointsX -this.centerDikeCrestLocation.SoilProfile2D.Geometry.MinGeometryPointsX);
        }
        
        public override void SetDataObject(object dataObject)
        {
            this.dataObj = dataObject;
            this.centerDikeCrestLocation = null;
            if (dataObject is CenterCrestLocation cen_location)
            {
                this.centerDikeCrestLocation = cen_location;
                // Top and bottom are set before the insertion point, because the point is placed
                // at the bar's bottom.
                this.top = TopForDrawing();
                this.bottom = BottomForDrawing();
                this.width = WidthForDrawing() * percentageOfWidthGeometry;
                this.insertionPoint = new GeometryPoint(this.centerDikeCrestLocation.Location, 0.0, this.bottom);
                ShowAxes = true;
            }
        }

        public override object GetDataObject()
        {
            return this.dataObj;
        }

        public override void Draw3D(GraphicsInfo info)
        {
            try
            {
                // A Location of NaN draws nothing; a null location throws here and the catch below
                // logs it.
                if (double.IsNaN(centerDikeCrestLocation.Location))
                {
                    return;
                }
                DrawingSupport.SetIEPDraw3D(info.Graphics);

                var startPoint = info.Projection.ConvertToScreen(new Point2D(this.Left, this.top));
                var endPoint = info.Projection.ConvertToScreen(new Point2D(this.Right, this.bottom));
                var lineRectangle = new Rectangle(startPoint.X - 1, startPoint.Y, endPoint.X - startPoint.X, endPoint.Y - startPoint.Y);

                // The location counts as valid only when no current validation result has it as
                // its subject, so an empty result list counts as valid.
                bool isValid = RealTimeBackgroundValidator.ValidationResults.All(vr => vr.Subject != centerDikeCrestLocation);

                var fillColorSelected = isValid ? Color.AliceBlue : Color.OrangeRed;
                var fillColor = isValid ? Color.Aqua : Color.LightCoral;
                var outlineColor = isValid ? Color.DarkBlue : Color.Red;

                if (info.Selected)
                {
                    info.Graphics.FillRectangle(new HatchBrush(HatchStyle.LargeCheckerBoard, fillColorSelected, fillColor), lineRectangle);
                    info.Graphics.DrawRectangle(new Pen(outlineColor, 2), lineRectangle);
                }
                else
                {
                    info.Graphics.FillRectangle(new SolidBrush(fillColorSelected), lineRectangle);
                    info.Graphics.DrawRectangle(new Pen(outlineColor, 1), lineRectangle);
                }
            }
            catch (Exception e)
            {
                Standard.Logging.LogManager.Add(new Standard.Logging.LogMessage(Standard.Logging.LogMessageType.Exception, e, e.Message));
            }
        }

        /// <summary>
        /// The label is the location's text, centred on the midpoint of the bar's screen extents.
        /// </summary>
        public override void DrawLabel(GraphicsInfo info)
        {
            var fillColor = Color.LightGray;
            var label = this.centerDikeCrestLocation.ToString();
            var labelTextBrush = Brushes.Black;
            var labelFontBrush = new SolidBrush(DrawingSupport.GetLighterColor(fillColor));
            var labelShadowBrush = new SolidBrush(DrawingSupport.GetDarkerColor(fillColor));

            var extents = this.GetExtents(info.Projection);
            if (extents.HasValue)
            {
                var baseExtents = extents.Value;
                var labelXpos = (baseExtents.Left + baseExtents.Right) / 2;
                var labelYpos = (baseExtents.Top + baseExtents.Bottom) / 2;
                DrawingSupport.DrawLabelAtPoint(info, new Point(labelXpos, labelYpos), label, labelTextBrush, labelFontBrush, labelShadowBrush);
            }
        }
        
        public override void OnBeginDrag(IProjection projection, Point3D aBeginDragDropPoint, bool isIndividualDrag)
        {
            if (this.centerDikeCrestLocation != null)
            {
                DataEventPublisher.BeforeChange(this.centerDikeCrestLocation, "Location");
                DrawingPoint.BeginMovePoints();
            }
        }
        
        public override void UpdateDataDragDrop(Point3D beginDragPoint, Vector3D vector)
        {
            if (this.centerDikeCrestLocation != null)
            {
                // The move updates the insertion point and its X becomes the new Location. Z is
                // then put back to the bar's bottom, so only the horizontal shift is kept.
                DrawingPoint.Move(this.insertionPoint, vector, beginDragPoint);
                this.centerDikeCrestLocation.Location = this.insertionPoint.X;
                this.insertionPoint.Z = this.bottom;
            }
        }
        
        public override void OnEndDrag(IProjection projection, Point3D aCurrentDragPoint, Vector3D aVect3D)
        {
            if (this.centerDikeCrestLocation != null)
            {
                // The final X is written again before AfterChange, so listeners see the value the
                // drag ended on.
                this.centerDikeCrestLocation.Location = this.insertionPoint.X;
                DataEventPublisher.AfterChange(this.centerDikeCrestLocation, "Location");
                this.insertionPoint.Z = 0.0;
            }
        }
        
        /// <summary>
        /// Tests the point in world coordinates against the cached top and bottom, which keeps it
        /// in step with GetExtents rather than with the current geometry.
        /// </summary>
        public override bool ContainsPoint(IProjection projection, Point point)
        {
            Point2D p = projection.ConvertToWorld(point);
            return p.X >= this.Left && p.X <= this.Right && p.Y >= this.bottom && p.Y <= this.top;
        }
        
        public override Rectangle? GetExtents(IProjection projection)
        {
            Point2D p1 = new Point2D(this.Left, this.top);
            Point2D p2 = new Point2D(this.Right, this.bottom);
            Point sp1 = projection.ConvertToScreen(p1);
            Point sp2 = projection.ConvertToScreen(p2);
            return new Rectangle(sp1.X, sp1.Y, sp2.X - sp1.X, sp2.Y - sp1.Y);
        }

        /// <summary>
        /// Vertical span of the geometry points, used as the base for the top and bottom margins.
        /// </summary>
        private double GetOffsetFromGeometryHeight()
        {
            return this.centerDikeCrestLocation.SoilProfile2D.Geometry.MaxGeometryPointsZ - this.centerDikeCrestLocation.SoilProfile2D.Geometry.MinGeometryPointsZ;
        }
    }
}
