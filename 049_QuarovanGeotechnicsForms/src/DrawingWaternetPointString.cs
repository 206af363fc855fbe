/*
 * Draws a waternet point string with pointer feedback: a coordinate label for any point near the
 * mouse, a light-blue marker on points under a hovered pointer, and a cyan marker on the selected
 * point. The selected point comes from the selection-changed event, which both constructors
 * subscribe to. Draw3D reads it on every redraw.
 */
using System.Collections.Generic;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Quarovan.Geotechnics.Forms
{
    public class DrawingWaternetPointString : DrawingPointString
    {
        /// <summary>
        /// Last selected geometry point whose owner is a point string; only the selection handler
        /// sets or clears it.
        /// </summary>
        private GeometryPoint selected;
        public DrawingWaternetPointString(DragStyle dragStyle, Color lineColor, Color backgroundColor, int layer) : base(dragStyle, lineColor, backgroundColor, layer)
        {
            DataEventPublisher.OnSelectionChanged += DataEventPublisher_OnSelectionChanged;
        }

        public DrawingWaternetPointString(DragStyle dragStyle, DashStyle dashStyle, Color lineColor, Color backgroundColor, int layer) : base(dragStyle, dashStyle, lineColor, backgroundColor, layer)
        {
            DataEventPublisher.OnSelectionChanged += DataEventPublisher_OnSelectionChanged;
        }

        public override void DrawLabel(GraphicsInfo info)
        {
            base.DrawLabel(info);
            IList<GeometryPoint> points = GetPoints();
            if (points.Count > 0)
            {
                foreach (var p in points)
                {
                    Point planPoint = info.Projection.ConvertToScreen(p.GetPointXz());
                    // The label tolerance of 6 is looser than the marker's 3 in Draw3D, and the
                    // marker also needs info.Hovered, so a label can show without a marker.
                    if (Routines2D.AreEqual(new Point2D(planPoint.X, planPoint.Y), new Point2D(info.MousePosition.X, info.MousePosition.Y), 6))
                    {
                        // Shows the two coordinates of the point's XZ projection to two decimals;
                        // 12.3 and -4 give "12.30 ; -4.00".
                        string txt = p.GetPointXz().X.ToString("F2") + " ; " + p.GetPointXz().Y.ToString("F2");
                        // The label is offset 20 pixels right and up and is joined to the point by
                        // the line drawn below.
                        Point lastPoint = new Point(planPoint.X + 20, planPoint.Y - 20);
                        DrawingSupport.DrawLabelAtPoint(info, lastPoint, txt, new SolidBrush(Color.Black), new SolidBrush(Color.LightBlue), new SolidBrush(Color.LightBlue));
                        info.Graphics.DrawLine(new Pen(Color.DarkBlue, 1.0f), planPoint, lastPoint);
                    }
                }
            }
        }

        public override void Draw3D(GraphicsInfo info)
        {
            base.Draw3D(info);

            IList<GeometryPoint> points = GetPoints();
            if (points.Count > 0)
            {
                foreach (var p in points)
                {
                    Point planPoint = info.Projection.ConvertToScreen(p.GetPointXz());
                    if (Routines2D.AreEqual(new Point2D(planPoint.X, planPoint.Y), new Point2D(info.MousePosition.X, info.MousePosition.Y), 3) && info.Hovered)
                    {
                        DrawingSupport.DrawPointSelector(info.Graphics, planPoint.X, planPoint.Y, 10, 5, Color.LightBlue, DrawingSupport.GetLighterColor(Color.LightBlue));
                    }
                }
            }
            // The selected point is drawn whether or not it is among this string's points, because
            // the handler checks only that its owner is some point string.
            if (selected != null)
            {
                Point planPoint = info.Projection.ConvertToScreen(selected.GetPointXz());
                DrawingSupport.DrawPointSelector(info.Graphics, planPoint.X, planPoint.Y, 10, 5, Color.Cyan, DrawingSupport.GetLighterColor(Color.Cyan));
            }
        }

        private void DataEventPublisher_OnSelectionChanged(object sender, PublishEventArgs e)
        {
            // Any sender that is not a geometry point clears the selection; a geometry point whose
            // owner is not a point string leaves it unchanged.
            if (sender is GeometryPoint)
            {
                GeometryPoint gp = (GeometryPoint) sender;
                if (gp.Owner is GeometryPointString && gp != selected)
                {
                    selected = gp;
                }
            }
            else
            {
                selected = null;
            }
        }
    }
}
