/*
 * Draws a one-dimensional soil profile as a vertical column with one coloured rectangle for each
 * layer. It also lets the column be dragged sideways when the profile is placed in a 2D profile.
 * SetDataObject accepts either a bare SoilProfile1D, which is drawn at x = 0 with width 10, or a
 * SoilProfile1DLookup2D, which is drawn at its Xlocal. The lookup's width is 1/40 of the 2D
 * geometry's width, or 2.5 when there is no 2D profile. Dragging only works for the lookup case:
 * OnBeginDrag raises BeforeChange, UpdateDataDragDrop moves the insertion point and copies its X
 * to Xlocal, and OnEndDrag raises AfterChange.
 */
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Mathematics;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Logging;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Quarovan.Geotechnics.Forms
{
    public class DrawingSoilProfile1D : DrawingObject
    {
        object dataObj;
        /// <summary>
        /// A horizontal extent in world units. SetDataObject resets it for each recognised object.
        /// </summary>
        public double Width { get; set; } = 10;
        GeometryPoint insertionPoint;

        Soils.SoilProfile1D soilProfile1D;
        Soils.SoilProfile1DLookup2D soilProfile1DLookup2D;

        public double X
        {
            get
            {
                // With no lookup, the column sits at the insertion point set by SetDataObject.
                if (soilProfile1DLookup2D == null)
                    return insertionPoint.X;
                return soilProfile1DLookup2D.Xlocal;
            }
        }

        /// <summary>
        /// The vertical offset is always 0, so layer levels are drawn as given.
        /// </summary>
        public double Z => 0;

        public double Top => soilProfile1D?.TopLevel ?? 0 ;

        public double Bottom => (soilProfile1D?.BottomLevel ?? 0) + Z;

        /// <summary>
        /// The column is centred on X. Example: X = 20 and Width = 5 give Left 17.5 and Right 22.5.
        /// </summary>
        public double Left => X - Width / 2;
        public double Right => X + Width / 2;


        public override void SetDataObject(object dataObject)
        {
            dataObj = dataObject;
            // The lookup is cleared first. An object of any other type therefore leaves only
            // dataObj replaced, and the earlier profile and insertion point stay as they were.
            soilProfile1DLookup2D = null;
            if (dataObject is Soils.SoilProfile1D)
            {
                soilProfile1D = (Soils.SoilProfile1D)dataObject;
                insertionPoint = new GeometryPoint(0, 0, 0);
                Width = 10;
            }
            else if (dataObject is Soils.SoilProfile1DLookup2D)
            {
                soilProfile1DLookup2D = (Soils.SoilProfile1DLookup2D)dataObject;
                soilProfile1D = soilProfile1DLookup2D.SoilProfile1D;
                insertionPoint = new GeometryPoint(soilProfile1DLookup2D.Xlocal, 0, 0);
                Width = 2.5;
                if (soilProfile1DLookup2D.SoilProfile2D != null)
                {
                    GeometryBounds gb = soilProfile1DLookup2D.SoilProfile2D.Geometry.GetGeometryBounds();
                    // Example: a 2D geometry from x = 0 to 200 gives a column width of 5.
                    Width = (gb.Right - gb.Left) / 40;

                }
            }
        }

        public override object GetDataObject()
        {
            return dataObj;
        }

        public override void Draw3D(GraphicsInfo info)
        {
            try
            {
                DrawingSupport.SetIEPDraw3D(info.Graphics);

                // The column rectangle runs from the top-left corner (Left, Top) to the
                // bottom-right corner (Right, Bottom) on screen.
                var origin = GetScaledPoint(info.Projection, new Point3D(Left, 0, Top));
                var ending = GetScaledPoint(info.Projection, new Point3D(Right, 0, Bottom));
                var r = new Rectangle
                {
                    X = origin.X,
                    Y = origin.Y,
                    Width = ending.X - origin.X,
                    Height = ending.Y - origin.Y,
                };
                if (info.Selected)
                {
                    info.Graphics.FillRectangle(new HatchBrush
                        (HatchStyle.BackwardDiagonal, Color.WhiteSmoke, Color.LightGray), r);
                    info.Graphics.DrawRectangle(new Pen(Color.Black, 2), r);
                }
                else
                {
                    info.Graphics.FillRectangle(new SolidBrush(Color.WhiteSmoke), r);
                    info.Graphics.DrawRectangle(new Pen(Color.Black), r);
                }

                // Each layer's rectangle spans the full column width from its top level to its
                // bottom level. Selection switches the fill to a hatch between the soil colour and
                // a lighter shade of it.
                foreach(var layer in soilProfile1D.Layers)
                {
                    origin = GetScaledPoint(info.Projection, new Point3D(Left, 0, Z + layer.TopLevel));
                    ending = GetScaledPoint(info.Projection, new Point3D(Right, 0, Z + layer.BottomLevel));
                    var layerRect = new Rectangle
                    {
                        X = origin.X,
                        Y = origin.Y,
                        Width = ending.X - origin.X,
                        Height = ending.Y - origin.Y,
                    };
                    if (info.Selected)
                    {
                        info.Graphics.FillRectangle(new HatchBrush
                            (HatchStyle.BackwardDiagonal, layer.Soil.Color, DrawingSupport.GetLighterColor(layer.Soil.Color)), layerRect);
                        info.Graphics.DrawRectangle(new Pen(Color.DarkSlateGray), layerRect);
                    }
                    else
                    {
                        info.Graphics.FillRectangle(new SolidBrush(layer.Soil.Color), layerRect);
                        info.Graphics.DrawRectangle(new Pen(Color.DarkSlateGray), layerRect);
                    }
                }

                // The column outline is drawn again after the layers, so that it is not hidden
                // under the layer fills.
                info.Graphics.DrawRectangle(new Pen(Color.Black), r);

            }
            catch (System.Exception ex)
            {
                // Any failure while drawing is logged as an error and does not propagate to the
                // caller.
                LogManager.Add(new LogMessage(LogMessageType.Error, ex, ex.Message));
            }
        }

        public override void OnBeginDrag(IProjection projection, Point3D aBeginDragDropPoint, bool isIndividualDrag)
        {
            if (soilProfile1DLookup2D != null)
            {
                DataEventPublisher.BeforeChange(soilProfile1DLookup2D, nameof(Soils.SoilProfile1DLookup2D.Xlocal));
                // The drag is bracketed: BeforeChange here is matched by AfterChange in OnEndDrag,
                // and a bare SoilProfile1D cannot be moved.
                Geometry.Forms.DrawingPoint.BeginMovePoints();
            }
        }

        public override void UpdateDataDragDrop(Point3D beginDragPoint, Vector3D vector)
        {
            if (soilProfile1DLookup2D != null)
            {
                // The insertion point is moved by the drag vector, and only its X is kept as
                // Xlocal. Z is reset to 0, so the column moves horizontally only.
                Geometry.Forms.DrawingPoint.Move(this.insertionPoint, vector, beginDragPoint);
                soilProfile1DLookup2D.Xlocal = this.insertionPoint.X;
                this.insertionPoint.Z = 0;
            }
        }

        public override void OnEndDrag(IProjection projection, Point3D aCurrentDragPoint, Vector3D aVect3D)
        {
            if (soilProfile1DLookup2D != null)
            {
                soilProfile1DLookup2D.Xlocal = this.insertionPoint.X;
                DataEventPublisher.AfterChange(soilProfile1DLookup2D, nameof(Soils.SoilProfile1DLookup2D.Xlocal));
                this.insertionPoint.Z = 0;
            }
        }

        public override bool ContainsPoint(IProjection projection, Point point)
        {
            var p = projection.ConvertToWorld(point);
            // The world Y of the point is compared with the profile levels, so a hit needs Bottom
            // ≤ Y ≤ Top as well as Left ≤ X ≤ Right.
            return p.X >= Left && p.X <= Right
                && p.Y >= Bottom && p.Y <= Top;
        }

        public override Rectangle? GetExtents(IProjection projection)
        {
            var topleft = new Point2D(Left, Top);
            var bottomright = new Point2D(Right, Bottom);
            var p1 = projection.ConvertToScreen(topleft);
            var p2 = projection.ConvertToScreen(bottomright);
            return new Rectangle(p1.X, p1.Y, p2.X - p1.X, p2.Y - p1.Y);
        }

        private Point GetScaledPoint(IProjection projection, Point3D aOrginalPoint)
        {
            // Only X and Z of the point are projected. The vertical world axis is Z.
            return projection.ConvertToScreen(aOrginalPoint.GetPointXZ());
        }
    }
}
