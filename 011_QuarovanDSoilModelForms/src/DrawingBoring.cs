namespace Quarovan.DSoilModel.Forms
{
    using Quarovan.Geometry;
    using Quarovan.Geometry.Forms;
    using Quarovan.Geotechnics;
    using Quarovan.Geotechnics.Soils;
    using Quarovan.Standard.EventPublisher;
    using Quarovan.Standard.Forms;
    using Quarovan.Standard.Logging;
    using Quarovan.Mathematics;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Represents a drawing of a boring as part of a soil profile on a soil investigation.
    /// </summary>
    /// <seealso cref="Quarovan.Geometry.Forms.DrawingObject" />
    public class DrawingBoring : DrawingObject
    {
        private double width = 10.0;

        private Boring boring;

        private BoringLookup1D boringLookup1D;

        private BoringLookup2D boringLookup2D;

        private object dataObj;

        private GeometryPoint insertionPoint;

        /// <summary>
        /// Gets the X coordinate of the boring.
        /// </summary>
        public double X
        {
            get
            {
                // With a 2D lookup the column follows the lookup's local X, so a drag shows up
                // through Xlocal; otherwise the insertion point set in SetDataObject is used.
                return this.boringLookup2D == null ? this.insertionPoint.X : this.boringLookup2D.Xlocal;
            }
        }

        /// <summary>
        /// Gets the z coordinate of the boring.
        /// </summary>
        public double Z
        {
            get
            {
                // Only a 2D lookup shifts the column vertically; a plain boring or 1D lookup is
                // drawn at its own levels.
                return this.boringLookup2D == null ? 0 : this.boringLookup2D.Zlocal;
            }
        }

        /// <summary>
        /// Gets the top of the boring.
        /// </summary>
        public double Top
        {
            get
            {
                // Boring levels are relative, so the lookup's Zlocal is added; with no boring the
                // column collapses to zero height.
                return this.boring == null ? 0 : this.boring.Top + this.Z;
            }
        }

        /// <summary>
        /// Gets the bottom of the boring.
        /// </summary>
        public double Bottom
        {
            get 
            {
                return this.boring == null ? 0 : this.boring.Bottom + this.Z; 
            }
        }

        /// <summary>
        /// Gets or sets the width of the boring.
        /// </summary>
        public double Width
        {
            get
            {
                return width;
            }

            set
            {
                width = value;
            }
        }

        /// <summary>
        /// Gets the left of the boring.
        /// </summary>
        public double Left
        {
            get
            {
                // Left and Right are centred on X, so a width of 10 at X = 3 spans -2 to 8.
                return this.X - (this.width / 2.0);
            }
        }

        /// <summary>
        /// Gets the right of the boring.
        /// </summary>
        public double Right
        {
            get
            {
                return this.X + (this.width / 2.0);
            }
        }

        /// <summary>
        /// Sets the data object.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        public override void SetDataObject(object dataObject)
        {
            // All lookup references are cleared first so a previous 2D lookup cannot keep steering
            // X, Z or dragging after the object is replaced.
            this.dataObj = dataObject;
            this.boringLookup1D = null;
            this.boringLookup2D = null;
            if (dataObject is Boring)
            {
                this.boring = (Boring)dataObject;
                this.insertionPoint = new GeometryPoint(0.0, 0.0, 0.0);
                this.width = 10;
            }
            else if (dataObject is BoringLookup1D)
            {
                this.boringLookup1D = (BoringLookup1D)dataObject;
                this.boring = this.boringLookup1D.Boring;
                // The 1D column is 5 wide and centred on -2.5, but X is still read from the
                // insertion point, so the column spans -5 to 0.
                this.insertionPoint = new GeometryPoint(-2.5, 0.0, 0.0);
                this.width = 5;
            }
            else if (dataObject is BoringLookup2D)
            {
                this.boringLookup2D = (BoringLookup2D)dataObject;
                this.boring = this.boringLookup2D.Boring;
                this.insertionPoint = new GeometryPoint(this.boringLookup2D.Xlocal, 0.0, this.boringLookup2D.Zlocal);
                this.width = 2.5;
                if (this.boringLookup2D.SoilProfile2D != null)
                {
                    GeometryBounds gb = this.boringLookup2D.SoilProfile2D.Geometry.GetGeometryBounds();
                    // The column scales with the profile: a geometry 200 wide gives a column 5
                    // wide; without a profile the 2.5 default stays.
                    this.width = (gb.Right - gb.Left) / 40.0;
                }
            }

            // An object of any other type leaves the previous boring in place, and Draw3D reads
            // this.boring without a null check.
            if (this.boring != null)
            {
                this.SynchronizeColors();
            }
        }

        /// <summary>
        /// Gets the data object.
        /// </summary>
        /// <returns>A data object.</returns>
        public override object GetDataObject()
        {
            return this.dataObj;
        }

        /// <summary>
        /// Draw a 3D drawing object.
        /// </summary>
        /// <param name="info">The graph info.</param>
        public override void Draw3D(GraphicsInfo info)
        {
            try
            {
                // Each rectangle is filled first and outlined afterwards, so the layer outlines
                // stay visible on top of the fills.
                DrawingSupport.SetIEPDraw3D(info.Graphics);

                Rectangle rectangle;
                Point startPoint;

                startPoint = this.GetScaledPoint(info.Projection, new Point3D(this.Left, 0.0, this.Top));
                Point endPoint = this.GetScaledPoint(info.Projection, new Point3D(this.Right, 0.0, this.Bottom));
                Rectangle lineRectangle = new Rectangle(startPoint.X, startPoint.Y, endPoint.X - startPoint.X, endPoint.Y - startPoint.Y);

                if (info.Selected)
                {
                    info.Graphics.FillRectangle(new HatchBrush(HatchStyle.LargeCheckerBoard, Color.WhiteSmoke, Color.LightGray), lineRectangle);
                    info.Graphics.DrawRectangle(new Pen(Color.Black, 2), lineRectangle);
                }
                else
                {
                    info.Graphics.FillRectangle(new SolidBrush(Color.WhiteSmoke), lineRectangle);
                    info.Graphics.DrawRectangle(new Pen(Color.Black), lineRectangle);
                }

                foreach (BoringDatarow datarow in this.boring.BoringDatarows)
                {
                    // Datarow levels get the same Zlocal offset as Top and Bottom so the layers
                    // line up inside the outer frame.
                    startPoint = this.GetScaledPoint(info.Projection, new Point3D(this.Left, 0.0, this.Z + datarow.TopLevel));
                    endPoint = this.GetScaledPoint(info.Projection, new Point3D(this.Right, 0.0, this.Z + datarow.BottomLevel));
                    rectangle = new Rectangle(startPoint.X, startPoint.Y, endPoint.X - startPoint.X, endPoint.Y - startPoint.Y);

                    if (info.Selected)
                    {
                        info.Graphics.FillRectangle(new HatchBrush(HatchStyle.LargeCheckerBoard, datarow.SoilColor, DrawingSupport.GetLighterColor(datarow.SoilColor)), rectangle);
                        info.Graphics.DrawRectangle(new Pen(Color.DarkSlateGray), rectangle);
                    }
                    else
                    {
                        info.Graphics.FillRectangle(new SolidBrush(datarow.SoilColor), rectangle);
                        info.Graphics.DrawRectangle(new Pen(Color.DarkSlateGray), rectangle);
                    }
                }

                // The outer frame is drawn again last because the layer rectangles painted over
                // the first outline.
                info.Graphics.DrawRectangle(new Pen(Color.Black), lineRectangle);
            }
            catch (Exception e)
            {
                // Drawing errors are logged rather than thrown so one bad boring does not break
                // painting of the whole view.
                LogManager.Add(new Standard.Logging.LogMessage(LogMessageType.Exception, e, e.Message));
            }
        }

        /// <summary>
        /// Actions to perform at the beginning of a drag.
        /// </summary>
        /// <param name="projection">The projection.</param>
        /// <param name="aBeginDragDropPoint">The begin drag drop point.</param>
        /// <param name="isIndividualDrag">Is the drag individual.</param>
        public override void OnBeginDrag(IProjection projection, Point3D aBeginDragDropPoint, bool isIndividualDrag)
        {
            if (this.boringLookup2D != null)
            {
                // BeforeChange must be raised before any move so the whole drag is recorded as one
                // Xlocal change; only 2D lookups can be dragged.
                DataEventPublisher.BeforeChange(this.boringLookup2D, "Xlocal");
                DrawingPoint.BeginMovePoints();
            }
        }

        /// <summary>
        /// Updates the data during a drag and drop.
        /// </summary>
        /// <param name="beginDragPoint">The begin drag point.</param>
        /// <param name="vector">The vector.</param>
        public override void UpdateDataDragDrop(Point3D beginDragPoint, Vector3D vector)
        {
            if (this.boringLookup2D != null)
            {
                DrawingPoint.Move(this.insertionPoint, vector, beginDragPoint);
                // Only X is taken from the drag; Z is reset from the lookup so the column cannot
                // move vertically.
                this.boringLookup2D.Xlocal = this.insertionPoint.X;
                this.insertionPoint.Z = this.boringLookup2D.Zlocal;
            }
        }

        /// <summary>
        /// Actions to perform at the end of a drag.
        /// </summary>
        /// <param name="projection">The projection.</param>
        /// <param name="aCurrentDragPoint">A current drag point.</param>
        /// <param name="aVect3D">A vector.</param>
        public override void OnEndDrag(IProjection projection, Point3D aCurrentDragPoint, Vector3D aVect3D)
        {
            if (this.boringLookup2D != null)
            {
                // X is written once more before AfterChange so the recorded final value matches
                // the last drag position.
                this.boringLookup2D.Xlocal = this.insertionPoint.X;
                DataEventPublisher.AfterChange(this.boringLookup2D, "Xlocal");
                this.insertionPoint.Z = this.boringLookup2D.Zlocal;
            }
        }

        /// <summary>
        /// Function that implements whether point lies within this object.
        /// </summary>
        /// <param name="projection">The projection.</param>
        /// <param name="point">The point.</param>
        /// <returns>True if it succeeds, false if it fails.</returns>
        public override bool ContainsPoint(IProjection projection, Point point)
        {
            Point2D p = projection.ConvertToWorld(point);
            // The world Y of the screen point is compared with the Z levels, since the profile
            // view maps Z to the vertical axis.
            return p.X >= this.Left && p.X <= this.Right && p.Y >= this.Bottom && p.Y <= this.Top;
        }

        /// <summary>
        /// Gets the extents of this drawing object.
        /// </summary>
        /// <param name="projection">The projection.</param>
        /// <returns>A nullable Rectangle.</returns>
        public override Rectangle? GetExtents(IProjection projection)
        {
            Point2D p1 = new Point2D(this.Left, this.Top);
            Point2D p2 = new Point2D(this.Right, this.Bottom);
            Point sp1 = projection.ConvertToScreen(p1);
            Point sp2 = projection.ConvertToScreen(p2);
            return new Rectangle(sp1.X, sp1.Y, sp2.X - sp1.X, sp2.Y - sp1.Y);
        }

        private Point GetScaledPoint(IProjection projection, Point3D aOrginalPoint)
        {
            // Only X and Z are projected; the Y coordinate is dropped in the profile view.
            return projection.ConvertToScreen(aOrginalPoint.GetPointXZ());
        }

        /// <summary>
        /// Sets the colors in the boring data rows to correspond to the colors in the soil layers.
        /// </summary>
        private void SynchronizeColors()
        {
            // Datarows and layers are paired by index; rows without a matching layer, or whose
            // layer has no soil, keep their current colour.
            for (int i = 0; i < this.boring.BoringDatarows.Count; i++)
            {
                if (i < this.boring.BoringLayers.Count)
                {
                    // Each entry in BoringLayers is cast to SoilLayer, so every entry must be one
                    // or this throws.
                    if (((SoilLayer)this.boring.BoringLayers[i]).Soil != null)
                    {
                        this.boring.BoringDatarows[i].SoilColor = ((SoilLayer)this.boring.BoringLayers[i]).Soil.Color;
                    }
                }
            }
        }
    }
}
