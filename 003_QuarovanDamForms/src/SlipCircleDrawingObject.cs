/*
 * Draws a slip circle result on layer -60: each slice as a closed quadrilateral, then the active
 * center and, if present, the passive center as crosses joined by thin lines to the ends of the
 * slice band. Draw3D draws all slices with a 3-wide pen in Color, then switches to a 1-wide pen
 * for the connecting lines. Result points are 2D, so their X stays X, their Y is plotted as the
 * vertical Z, and Y is fixed at 0.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Dam.Data;
using Quarovan.Geometry.Forms;
using Quarovan.Standard.Forms;
using Quarovan.Mathematics;

namespace Quarovan.Dam.Forms
{
    /// <summary>
    /// This class draws the slices and center points of a slip circle
    /// </summary>
    public class SlipCircleDrawingObject : DrawingObject
    {
        private StabilityResultSlices slipcircle;

        public Color Color { get; set; } = Color.Salmon;

        public SlipCircleDrawingObject()
        {
            Layer = -60;
        }

        public override void SetDataObject(object aDataObject)
        {
            // Any object other than StabilityResultSlices throws InvalidCastException here.
            slipcircle = (StabilityResultSlices)aDataObject;
        }

        public override object GetDataObject()
        {
            return slipcircle;
        }

        public override void Draw3D(GraphicsInfo info)
        {
            DrawingSupport.SetIEPDraw3D(info.Graphics);
            DrawingSupport.ColorMaterial3D(Color.CornflowerBlue); // default material: frontcolor=color; backcolor=black; shininess=0
            DrawingSupport.Brush3D(Color.Black);
            DrawingSupport.Pen3D(DashStyle.Solid, 3, Color);
            DrawSlices(info);

            // The left anchor is the bottom-left corner of the first slice; GetScaled3DPoint
            // writes the projected value back into the same variable.
            var leftPoint = new Point3D { X = slipcircle.StabilityResultSlice[0].BottomLeftPoint.X, Y = 0, Z = slipcircle.StabilityResultSlice[0].BottomLeftPoint.Y }; // for plotting
            GetScaled3DPoint(info.Projection, leftPoint, ref leftPoint);

            var lastSliceIndex = slipcircle.StabilityResultSlice.Count - 1;
            // The right anchor is the top-right corner of the last slice.
            var rightPoint = new Point3D() { X = slipcircle.StabilityResultSlice[lastSliceIndex].TopRightPoint.X, Y = 0, Z = slipcircle.StabilityResultSlice[lastSliceIndex].TopRightPoint.Y }; // for plotting
            GetScaled3DPoint(info.Projection, rightPoint, ref rightPoint);


            // Without an active center nothing beyond the slices is drawn.
            if (slipcircle.ActiveCenterPoint != null)
            {
                var centerPoint = new Point3D() { X = slipcircle.ActiveCenterPoint.X, Y = 0, Z = slipcircle.ActiveCenterPoint.Y }; // for plotting
                GetScaled3DPoint(info.Projection, centerPoint, ref centerPoint);
                DrawingSupport.Cross_Symbol3D(centerPoint.X, centerPoint.Z, 10);
                // From here on the pen is 1 wide, so the passive cross below comes out thinner
                // than the active cross.
                DrawingSupport.Pen3D(DashStyle.Solid, 1, Color);
                DrawingSupport.Line3D(leftPoint, centerPoint);

                if (slipcircle.PassiveCenterPoint != null)
                {
                    var centerPointPassive = new Point3D { X = slipcircle.PassiveCenterPoint.X, Y = 0, Z = slipcircle.PassiveCenterPoint.Y }; // for plotting
                    GetScaled3DPoint(info.Projection, centerPointPassive, ref centerPointPassive);
                    DrawingSupport.Cross_Symbol3D(centerPointPassive.X, centerPointPassive.Z, 10);
                    DrawingSupport.Pen3D(DashStyle.Solid, 1, Color);
                    DrawingSupport.Line3D(rightPoint, centerPointPassive);
                }
                else
                {
                    // With no passive center the right anchor is also joined to the active center,
                    // so both lines meet at one cross.
                    DrawingSupport.Pen3D(DashStyle.Solid, 1, Color);
                    DrawingSupport.Line3D(rightPoint, centerPoint);
                }
            }
        }

        /// <summary>
        /// Each slice is drawn as four edges in the order bottom-left, bottom-right, top-right,
        /// top-left and back to the start, which closes the outline; slices use whatever pen Draw3D
        /// set.
        /// </summary>
        private void DrawSlices(GraphicsInfo info)
        {
            for (var index = 0; index < slipcircle.StabilityResultSlice.Count; index++)
            {
                var slice = slipcircle.StabilityResultSlice[index];
                var bottomLeft = new Point3D { X = slice.BottomLeftPoint.X, Y = 0, Z = slice.BottomLeftPoint.Y }; // for plotting
                var bottomRight = new Point3D { X = slice.BottomRightPoint.X, Y = 0, Z = slice.BottomRightPoint.Y }; // for plotting
                var topLeft = new Point3D { X = slice.TopLeftPoint.X, Y = 0, Z = slice.TopLeftPoint.Y }; // for plotting
                var topRight = new Point3D { X = slice.TopRightPoint.X, Y = 0, Z = slice.TopRightPoint.Y }; // for plotting

                GetScaled3DPoint(info.Projection, bottomLeft, ref bottomLeft);
                GetScaled3DPoint(info.Projection, bottomRight, ref bottomRight);
                GetScaled3DPoint(info.Projection, topLeft, ref topLeft);
                GetScaled3DPoint(info.Projection, topRight, ref topRight);

                DrawingSupport.Line3D(bottomLeft, bottomRight);
                DrawingSupport.Line3D(bottomRight, topRight);
                DrawingSupport.Line3D(topRight, topLeft);
                DrawingSupport.Line3D(topLeft, bottomLeft);
            }
        }
    }
}
