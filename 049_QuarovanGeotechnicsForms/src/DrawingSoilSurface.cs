/*
 * Draws one soil layer's surface as a filled 3D polygon in the soil's colour, and labels it with
 * the soil name or, when no soil is assigned, with a translated no-soil text in red. SetDataObject
 * binds the layer and creates the 3D point buffer, so it has to run before the first Draw3D. Each
 * Draw3D refills the cached outer-loop and inner-loop points. ContainsPoint and the label
 * placement search in DrawLabel both read those caches, so hit testing returns false until a draw
 * has happened. The instance subscribes to the data publisher when constructed, and the publisher
 * keeps a reference to it until Dispose removes the handler.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Mathematics;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geotechnics.Forms
{
    public class DrawingSoilSurface : DrawingObject, System.IDisposable
    {
        private SoilLayer2D dataSoilSurface;
        private readonly BindPropertyInfo geometrySurfaceProperty = PropertyInfoSupport.GetPropertyInfo(typeof(SoilLayer2D), nameof(SoilLayer2D.GeometrySurface));
        /// <summary>
        /// Scaled 3D vertices of the outer loop, rebuilt by each DrawOuterLoop and passed to the
        /// polygon renderer.
        /// </summary>
        private List<Point3D> points3D;
        /// <summary>
        /// One X/Z point list per inner loop, in the surface's inner-loop order, used to exclude
        /// holes from hit testing.
        /// </summary>
        private readonly List<List<Point2D>> innerLoopPoints = new List<List<Point2D>>();
        /// <summary>
        /// X/Z values of the outer-loop vertices from the last draw; an empty list means nothing
        /// has been drawn yet.
        /// </summary>
        private readonly List<Point2D> points = new List<Point2D>();

        public DrawingSoilSurface()
        {
            Layer = (int)DrawingObjectLayerIndex.SoilSurface;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        public override void SetDataObject(object aDataObject)
        {
            dataSoilSurface = (SoilLayer2D)aDataObject;
            points3D = new List<Point3D>();
        }

        public override object GetDataObject()
        {
            return dataSoilSurface;
        }

        public override bool AllowDrop(object data)
        {
            return data is Soil;
        }

        public override void Drop(object data)
        {
            // The cast matches AllowDrop, which accepts only Soil instances.
            dataSoilSurface.Soil = (Soil)data;
        }

        /// <summary>
        /// These move and drag overrides do nothing, so view gestures leave the soil layer's data
        /// unchanged.
        /// </summary>
        public override void BeginMove(IProjection projection, Point2D startPosition) { }

        public override void Move(IProjection projection, Point2D startPosition, SizeF worldSize) { }

        public override void EndMove(IProjection projection, Point2D startPosition, SizeF worldSize) { }

        public override void OnBeginDrag(IProjection projection, Point3D aBeginDragDropPoint, bool isIndividualDrag) { }

        public override void UpdateDataDragDrop(Point3D beginDragPoint, Vector3D vector) { }

        public override bool ContainsPoint(IProjection projection, Point point)
        {
            // A point counts as inside when the outer loop holds it and no inner loop does; since
            // edges count as inside, a point on a hole's edge is rejected.
            return points.Count > 0 && IsPointInOuterLoop(point) && !IsPointInAnInnerLoop(point);
        }

        public override void Draw3D(GraphicsInfo info)
        {
            var geometrySurface = dataSoilSurface.GeometricObject as GeometrySurface;
            if (geometrySurface == null) return;

            // Colour comes first, then pen and material, then the outer loop is drawn; inner loops
            // are only recorded for hit testing and are not drawn here.
            var color = GetColor(info);
            SetDrawingProperties(info, color);
            DrawOuterLoop(geometrySurface, info.Projection);
            RegisterInnerLoopPoints(geometrySurface, info.Projection);
        }

        public override void DrawLabel(GraphicsInfo info)
        {
            var color = Color.WhiteSmoke;
            if (dataSoilSurface.Soil != null)
            {
                color = dataSoilSurface.Soil.Color;
            }

            // The label text defaults to the translated no-soil text in red; an assigned soil
            // replaces it with its name in black, and a blank name skips the label.
            var text = LocalizationManager.GetTranslatedText(this, "NoSoilAssigned");
            Brush fontBrush = Brushes.Red;
            Brush background = new SolidBrush(color.GetLighterColor());
            Brush penBrush = new SolidBrush(color.GetDarkerColor());

            if (dataSoilSurface.Soil != null)
            {
                fontBrush = Brushes.Black;
                text = dataSoilSurface.Soil.Name;
            }

            if (string.IsNullOrWhiteSpace(text)) return;

            if (dataSoilSurface != null && dataSoilSurface.GeometrySurface != null)
            {
                var geometrySurface = dataSoilSurface.GeometrySurface;

                var centerInWorld = Routines2D.DeterminePolygonCentroid(geometrySurface.OuterLoop.GetLocalPoint2DList());

                var center = info.Projection.ConvertToScreen(centerInWorld);
                var tentativeLocation = center;
                // Placement starts at the outer loop's centroid on screen, which can fall outside
                // a concave or holed shape. Candidates halfway from the centroid toward the top,
                // left, right and bottom of the extents are then tried in turn, each measured from
                // the centroid. For example, a centroid of (100, 200) with an extents top of 50
                // gives (100, 125). If no candidate lies inside, the centroid is used anyway.
                if (!ContainsPoint(info.Projection, tentativeLocation))
                {
                    tentativeLocation = new Point(center.X, (center.Y + GetExtents(info.Projection).Value.Y) / 2);
                }

                if (!ContainsPoint(info.Projection, tentativeLocation))
                {
                    tentativeLocation = new Point((center.X + GetExtents(info.Projection).Value.X) / 2, center.Y);
                }

                if (!ContainsPoint(info.Projection, tentativeLocation))
                {
                    tentativeLocation = new Point((center.X + GetExtents(info.Projection).Value.X + GetExtents(info.Projection).Value.Width) / 2, center.Y);
                }

                if (!ContainsPoint(info.Projection, tentativeLocation))
                {
                    tentativeLocation = new Point(center.X, (center.Y + GetExtents(info.Projection).Value.Y + GetExtents(info.Projection).Value.Height) / 2);
                }

                if (!ContainsPoint(info.Projection, tentativeLocation))
                {
                    tentativeLocation = center;
                }
                
                DrawingSupport.DrawLabelAtPoint(info, tentativeLocation, text, fontBrush, background, penBrush);
            }
        }

        public void Dispose()
        {
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
        }

        protected Color GetColor(GraphicsInfo info)
        {
            var color = Color.WhiteSmoke;
            if (dataSoilSurface.Soil != null)
            {
                color = dataSoilSurface.Soil.Color;
            }

            // Only a colour equal to Color.White under Color's equality, which also compares
            // named-colour state, is swapped for 253,253,253 with the same alpha; an ARGB white
            // built another way is left as it is.
            color = color == Color.White ? Color.FromArgb(color.A, 253, 253, 253) : color;
            if (!info.Hovered)
            {
                return color;
            }

            // Hovering lightens the colour; selection is handled separately in
            // SetDrawingProperties.
            return color.GetLighterColor();
        }

        protected void SetDrawingProperties(GraphicsInfo info, Color color)
        {
            info.Graphics.SetIEPDraw3D();

            // Selected surfaces get a black outline of width 3 and a checkerboard of the darker
            // and base colour; other surfaces get width 1 and a solid fill.
            var penWidth = info.Selected ? 3 : 1;
            DrawingSupport.Pen3D(DashStyle.Solid, penWidth, Color.Black);
            
            if (info.Selected)
            {
                DrawingSupport.Material3D(new HatchBrush(HatchStyle.LargeCheckerBoard, color.GetDarkerColor(), color));
            }
            else
            {
                DrawingSupport.Material3D(new SolidBrush(color));
            }
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Change notices without a property name are ignored.
            if (e.Property == null) return;

            // Reassigning this layer's soil refreshes the whole view.
            if (sender == dataSoilSurface && e.Property == nameof(SoilLayer2D.Soil))
            {
                DataEventPublisher.DoRefreshView(null, null);
                return;
            }

            // The null check stops a null sender from matching a layer with no soil; only Color
            // and Description changes on the assigned soil trigger a refresh.
            if (sender != null && sender == dataSoilSurface.Soil)
            {
                if (e.Property.Equals(nameof(Soil.Color)) ||
                    e.Property.Equals(nameof(Soil.Description)))
                {
                    DataEventPublisher.DoRefreshView(null, null);
                }
            }
        }

        private bool IsPointInOuterLoop(Point p)
        {
            return IsPointInPolygon(points, p);
        }

        private bool IsPointInAnInnerLoop(Point p)
        {
            return innerLoopPoints.Any(innerLoop => IsPointInPolygon(innerLoop, p));
        }

        private static bool IsPointInPolygon(List<Point2D> polygon, Point point)
        {
            // Any result other than Outside, including a point on an edge, counts as in the
            // polygon.
            return Routines2D.CheckIfPointIsInPolygon(polygon, point.X, point.Y) != PointInPolygon.Outside;
        }

        private void DrawOuterLoop(GeometrySurface geometrySurface, IProjection projection)
        {
            // Draw the outer loop
            var loop = geometrySurface.OuterLoop;
            points3D.Clear();
            points.Clear();
            // Only indices below both CurveList.Count and loop.Count are used, so a loop with 5
            // curves and a Count of 4 gives 4 vertices. Each vertex is scaled through the
            // projection, then kept in 3D for drawing and as X/Z for hit testing.
            for (var i = 0; i < loop.CurveList.Count; i++)
            {
                if (i >= loop.Count) continue;

                var point = loop.GetPointAtLoopIndex(i);
                var point3D = GetScaled3DPoint(projection, point.GetPoint3D());
                points3D.Add(point3D);
                points.Add(point3D.GetPointXZ());
            }

            DrawingSupport.CreateConvexPolygonBox(points3D);
        }

        private void RegisterInnerLoopPoints(GeometrySurface geometrySurface, IProjection projection)
        {
            var loop = geometrySurface.OuterLoop;
            innerLoopPoints.Clear();
            // Rebuilt from scratch on each draw, with one list per inner loop and one scaled X/Z
            // point per curve of that loop.
            for (var i = 0; i < geometrySurface.InnerLoops.Count; i++)
            {
                var innerLoop2Dpoints = new List<Point2D>();
                innerLoopPoints.Add(innerLoop2Dpoints);
                loop = geometrySurface.InnerLoops[i];
                for (var j = 0; j < loop.CurveList.Count; j++)
                {
                    var point = loop.GetPointAtLoopIndex(j);
                    var point3D = GetScaled3DPoint(projection, point.GetPoint3D());
                    innerLoop2Dpoints.Add(new Point2D(point3D.X, point3D.Z));
                }
            }
        }
    }
}
