/*
 * Draws one CharacteristicPoint in a profile view as a marker coloured by its type, at the point's
 * X and Z. Draw3D projects the point, draws the marker and stores the screen position.
 * ContainsPoint then hit-tests against that stored position, so nothing can be hit until the point
 * has been drawn once. A point whose X or Z is NaN gets no extents, no marker and no label.
 */
using System;
using System.Drawing;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Mathematics;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Geotechnics.Forms
{
    public class DrawingCharacteristicPoint : DrawingPoint
    {
        private CharacteristicPoint dataPoint;
        /// <summary>
        /// Screen position from the last Draw3D, and null until the first draw.
        /// </summary>
        private Point2D projectedCharacteristicPoint;

        public DrawingCharacteristicPoint()
        {
            Layer = -21;
        }

        public override void SetDataObject(object aDataObject)
        {
            // A non-CharacteristicPoint throws InvalidCastException. Draw3D and DrawLabel read
            // dataPoint without a null check, so this must be called before drawing.
            dataPoint = (CharacteristicPoint) aDataObject;
            base.SetDataObject(dataPoint);
        }

        public override object GetDataObject()
        {
            return dataPoint;
        }

        public override Rectangle? GetExtents(IProjection projection)
        {
            // Returning null means this point adds no bounds to the view.
            if(dataPoint == null || double.IsNaN(dataPoint.X) || double.IsNaN(dataPoint.Z))
            {
                return null;
            }
            return base.GetExtents(projection);
        }

        public override bool ContainsPoint(IProjection projection, Point screenPoint)
        {
            Point2D mousePoint2D = new Point2D(screenPoint.X, screenPoint.Y);
            // Hits within a tolerance of 3.0 screen units of the marker's last drawn position.
            if(projectedCharacteristicPoint != null && Routines2D.DetermineIfPointsCoincide(projectedCharacteristicPoint, mousePoint2D, 3.0))
            {
                return true;
            }

            return false;
        }

        public override void Draw3D(GraphicsInfo info)
        {
            if(!double.IsNaN(dataPoint.X) && !double.IsNaN(dataPoint.Z))
            {
                Color color = CharacteristicPoint.GetColor(dataPoint.CharacteristicPointType);
                DrawingSupport.ColorMaterial3D(color);

                Point3D screenPoint = new Point3D();

                // Fills screenPoint by reference, and its Z is then used as the vertical screen
                // coordinate.
                GetScaled3DPoint(info.Projection, dataPoint.GetPoint3D(), ref screenPoint);
                // Selected draws size 12 with an aqua outline, hovered draws size 12 in black, and
                // any other state draws size 10 in black.
                if(info.Selected)
                {
                    DrawingSupport.DrawPointSelector(info.Graphics, Convert.ToInt32(screenPoint.X), Convert.ToInt32(screenPoint.Z), 12, 8, System.Drawing.Color.Aqua, color);
                }
                else if(info.Hovered)
                {
                    DrawingSupport.DrawPointSelector(info.Graphics, Convert.ToInt32(screenPoint.X), Convert.ToInt32(screenPoint.Z), 12, 8, System.Drawing.Color.Black, color);
                }
                else
                {
                    DrawingSupport.DrawPointSelector(info.Graphics, Convert.ToInt32(screenPoint.X), Convert.ToInt32(screenPoint.Z), 10, 8, System.Drawing.Color.Black, color);
                }
                projectedCharacteristicPoint = new Point2D(screenPoint.X, screenPoint.Z);
            }
        }

        public override void DrawLabel(GraphicsInfo info)
        {
            // Points of type Unknown get no label.
            if(dataPoint.CharacteristicPointType == CharacteristicPointType.Unknown)
            {
                return;
            }

            if(double.IsNaN(dataPoint.X) || double.IsNaN(dataPoint.Z))
            {
                return;
            }

            Point screenPoint = info.Projection.ConvertToScreen(dataPoint.GetPoint3D().GetPointXZ());
            // The label sits 20 pixels right of and 20 above the point, so a point at (100, 200)
            // puts it at (120, 180).
            Point offsetPoint = new Point(screenPoint.X + 20, screenPoint.Y - 20);
            string text = new DisplayItem(dataPoint.CharacteristicPointType).ToString();

            DrawingSupport.DrawLabelAtPoint(info, screenPoint, offsetPoint, text, Brushes.Black, Brushes.LemonChiffon, Brushes.DarkSlateGray);
        }
    }
}
