/*
 * Draws one boring layer as a filled, outlined box through the 3D drawing support. SetDataObject
 * stores the layer in this class's own field and in the base class field. Draw3D reads the top and
 * bottom levels from the layer, and the horizontal placement from the base class's insertion point
 * and width. It then sets the pen, the fill material and the four-corner polygon, in that order.
 */
namespace Quarovan.DSoilModel.Forms
{
    using Quarovan.Geotechnics;
    using Quarovan.Geotechnics.Forms;
    using Quarovan.Geotechnics.Soils;
    using Quarovan.Standard.Forms;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Quarovan.Mathematics;
    /// <summary>
    /// Represents a drawing of a boring layer.
    /// </summary>
    /// <seealso cref="Quarovan.Geotechnics.Forms.DrawingLayer" />
    public class DrawingBoringLayer : DrawingLayer
    {
        /// <summary>
        /// Hides the base field of the same name; GetDataObject and Draw3D both use this typed
        /// copy.
        /// </summary>
        private BoringLayer soilLayer;

        /// <summary>
        /// Sets the data object.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        public override void SetDataObject(object dataObject)
        {
            // The direct casts throw an InvalidCastException for an object of another type, while
            // a null object leaves both fields null.
            this.soilLayer = (BoringLayer)dataObject;
            base.soilLayer = (SoilLayer1D)dataObject;
        }

        /// <summary>
        /// Gets the data object.
        /// </summary>
        /// <returns>A data object.</returns>
        public override object GetDataObject()
        {
            return this.soilLayer;
        }

        /// <summary>
        /// Draw a 3D drawing object.
        /// </summary>
        /// <param name="info">The graph info.</param>
        public override void Draw3D(GraphicsInfo info)
        {
            DrawingSupport.SetIEPDraw3D(info.Graphics);

            // A selected layer is outlined with width 3, any other with width 1.
            short penWidth = info.Selected ? ((short)(3)) : ((short)(1));
            DrawingSupport.Pen3D(DashStyle.Solid, penWidth, Color.Black);

            // A layer without a soil falls back to WhiteSmoke.
            Color color = Color.WhiteSmoke;
            if (soilLayer.Soil != null)
            {
                color = soilLayer.Soil.Color;
            }

            // Only a color equal to Color.White is shifted to RGB 253,253,253 with the same alpha,
            // so the fill never equals that exact color.
            if (color == Color.White)
            {
                color = Color.FromArgb(color.A, 253, 253, 253);
            }

            if (info.Selected)
            {
                DrawingSupport.Material3D(
                    new HatchBrush(
                        HatchStyle.LargeCheckerBoard,
                        DrawingSupport.GetDarkerColor(color),
                        color));
            }
            else
            {
                DrawingSupport.Material3D(new SolidBrush(color));
            }

            this.points.Clear();

            double top = this.soilLayer.TopLevel;
            double bottom = this.soilLayer.BottomLevel;
            // The box is centred on the insertion point: with X at 0 and a width of 5 it spans
            // -2.5 to 2.5.
            double left = this.insertionPoint.X - (this.width / 2.0);
            Point2D topLeft = this.GetScreenPoint(info.Projection, left, top).GetPointXZ();
            Point2D topRight = this.GetScreenPoint(info.Projection, left + this.width, top).GetPointXZ();
            Point2D bottomLeft = this.GetScreenPoint(info.Projection, left, bottom).GetPointXZ();
            Point2D bottomRight = this.GetScreenPoint(info.Projection, left + this.width, bottom).GetPointXZ();

            this.points.Clear();
            // Corners are added in order around the box, so consecutive points form its edges and
            // the polygon does not cross itself.
            this.points.AddRange(new Point2D[] { topLeft, topRight, bottomRight, bottomLeft });
            DrawingSupport.CreateConvexPolygonBox(this.points);
        }
    }
}
