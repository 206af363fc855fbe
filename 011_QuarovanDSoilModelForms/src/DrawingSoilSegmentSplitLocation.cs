using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Mathematics;
using Quarovan.Standard.Forms;
using Quarovan.DSoilModel.Data;
using Quarovan.Standard.Logging;
using System.Linq;
using Quarovan.Standard.EventPublisher;
using GeometryObject = Quarovan.Geometry.GeometryObject;

namespace Quarovan.DSoilModel.Forms
{
    public class DrawingSoilSegmentSplitLocation : DrawingObject
    {
        private const double percentageWidthForDrawing = 0.005;

        private GeometryPoint insertionPoint = new GeometryPoint(0, 0, 0);
        private SoilSegmentSplitLocation splitLocation;
        private object dataObj;
        private double bottom = -20;
        private double top = 10;
        private double width = 1;

        public double X
        {
            get
            {
                if (splitLocation != null)
                    return splitLocation.XCoordinate;

                return insertionPoint.X;
            }
        }

        /// <summary>
        /// Gets the left.
        /// </summary>
        public double Left
        {
            get { return X - width / 2.0; }
        }

        /// <summary>
        /// Gets the right.
        /// </summary>
        public double Right
        {
            get { return X + width / 2.0; }
        }

        /// <summary>
        ///Calculate the top, to display the dot of the correct size above the profile.
        /// </summary>
        public double TopForDrawing()
        {
            if (splitLocation.SoilProfile2D == null || splitLocation.SoilProfile2D.Geometry == null)
                return 0.0;

            double offsetCompareToGeometryHeight = GetOffsetFromGeometryHeight();
            // The marker reaches 5 percent of the profile height above the highest geometry point.
            // For points spanning -20 to 10 that is 1.5, so the top is 11.5.
            return splitLocation.SoilProfile2D.Geometry.MaxGeometryPointsZ + 0.05 * offsetCompareToGeometryHeight;
        }

        /// <summary>
        ///Calculate the bottom, to display the dot of the correct size above the profile.
        /// </summary>
        public double BottomForDrawing()
        {
            if (splitLocation.SoilProfile2D == null || splitLocation.SoilProfile2D.Geometry == null)
                return 0.0;

            double offsetCompareToGeometryHeight = GetOffsetFromGeometryHeight();
            // The lower end uses whichever is lower, the lowest point or the geometry bottom, and
            // then 5 percent of the height is subtracted again.
            return Math.Min(splitLocation.SoilProfile2D.Geometry.MinGeometryPointsZ, splitLocation.SoilProfile2D.Geometry.Bottom) - 0.05 * offsetCompareToGeometryHeight;
        }

        /// <summary>
        /// Calculate the width, to display the dot of the correct size above the profile.
        /// </summary>
        public double WidthForDrawing()
        {
            if (splitLocation.SoilProfile2D == null || splitLocation.SoilProfile2D.Geometry == null)
                return 1.0; //default 

            return Math.Abs(splitLocation.SoilProfile2D.Geometry.MaxGeometryPointsX - splitLocation.SoilProfile2D.Geometry.MinGeometryPointsX);
        }

        #region DataObject

        /// <summary>
        /// Sets the data object
        /// </summary>
        /// <param name="dataObject">The data object</param>
        public override void SetDataObject(object dataObject)
        {
            dataObj = dataObject;
            splitLocation = null;

            var tempSplitLocation = dataObject as SoilSegmentSplitLocation;
            if(tempSplitLocation != null)
            {
                splitLocation = tempSplitLocation;
                // top, bottom and width are computed only here, so the marker does not follow
                // later changes to the profile geometry until the data is set again.
                top = TopForDrawing();
                bottom = BottomForDrawing();
                // The marker is 0.5 percent of the profile width wide, so a profile 400 wide gives
                // a marker 2 wide.
                width = WidthForDrawing() * percentageWidthForDrawing;
                insertionPoint = new GeometryPoint(splitLocation.XCoordinate, 0, bottom);
            }
        }

        /// <summary>
        /// Gets the data object
        /// </summary>
        /// <returns>The data object</returns>
        public override object GetDataObject()
        {
            return dataObj;
        }

        #endregion DataObject

        /// <summary>
        /// The draw 3d.
        /// </summary>
        /// <param name="info">
        /// The info.
        /// </param>
        public override void Draw3D(GraphicsInfo info)
        {
            try
            {
                //If the X coordinate isn't defined, then we initialize it at the mouse position
                if (double.IsNaN(splitLocation.XCoordinate))
                {
                    InitializeInsertionPoint(info);
                }

                DrawingSupport.SetIEPDraw3D(info.Graphics);
                Point topLeft = info.Projection.ConvertToScreen(new Point2D(Left, top));
                Point bottomRight = info.Projection.ConvertToScreen(new Point2D(Right, bottom));
                var rect = new Rectangle(topLeft.X - 1, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);

                // The marker counts as valid only when no background validation result has it as
                // its subject.
                var isValid = RealTimeBackgroundValidator.ValidationResults.All(vr => vr.Subject != splitLocation);

                Color fillColor = isValid ? Color.WhiteSmoke : Color.OrangeRed;
                Color fillColor2 = isValid ? Color.LightGray : Color.LightCoral;
                Color lineColor = isValid ? Color.LawnGreen : Color.Red;

                if (info.Selected)
                {
                    info.Graphics.FillRectangle(new HatchBrush(HatchStyle.LargeCheckerBoard, fillColor, fillColor2), rect);
                    info.Graphics.DrawRectangle(new Pen(lineColor, 2), rect);
                }
                else
                {
                    info.Graphics.FillRectangle(new SolidBrush(fillColor), rect);
                    info.Graphics.DrawRectangle(new Pen(lineColor, 1), rect);
                }
            }
            catch (Exception e)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, e, e.Message));
            }
        }

        /// <summary>
        /// Draws the label
        /// </summary>
        /// <param name="info">The info</param>
        public override void DrawLabel(GraphicsInfo info)
        {
            var myColor = Color.LightGray;
            string s = splitLocation.ToString();
            var labelBrush = Brushes.Black;
            var backLineBrush = new SolidBrush(DrawingSupport.GetLighterColor(myColor));
            var backLineLineBrush = new SolidBrush(DrawingSupport.GetDarkerColor(myColor));

            var extents = GetExtents(info.Projection);

            if (extents != null)
            {
                var rect = extents.Value;
                int xRect = (rect.Left + rect.Right) / 2;
                int yRect = (rect.Top + rect.Bottom) / 2;
                DrawingSupport.DrawLabelAtPoint(info, new Point(xRect, yRect), s, labelBrush, backLineBrush, backLineLineBrush);
            }
        }

        /// <summary>
        /// The on begin drag.
        /// </summary>
        /// <param name="projection">
        /// The projection.
        /// </param>
        /// <param name="aBeginDragDropPoint">
        /// The a begin drag drop point.
        /// </param>
        /// <param name="isIndividualDrag">
        /// The is individual drag.
        /// </param>
        public override void OnBeginDrag(IProjection projection, Point3D aBeginDragDropPoint, bool isIndividualDrag)
        {
            if (splitLocation != null)
            {
                // The property name passed here is lower-case "xCoordinate", not the "XCoordinate"
                // property that is written below.
                DataEventPublisher.BeforeChange(splitLocation, new object[] { "xCoordinate" });
                DrawingPoint.BeginMovePoints();
            }
        }

        /// <summary>
        /// The update data add drop.
        /// </summary>
        /// <param name="beginDragPoint">
        /// The begin drag point.
        /// </param>
        /// <param name="vector">
        /// The vector.
        /// </param>
        public override void UpdateDataDragDrop(Point3D beginDragPoint, Vector3D vector)
        {
            if (splitLocation != null)
            {
                // X is reloaded from the data before moving, because the initial placement and
                // outside edits change XCoordinate without updating insertionPoint.
                insertionPoint.X = splitLocation.XCoordinate;
                DrawingPoint.Move(insertionPoint, vector, beginDragPoint);
                splitLocation.XCoordinate = insertionPoint.X;
                insertionPoint.Z = bottom;
            }
        }

        /// <summary>
        /// The on end drag.
        /// </summary>
        /// <param name="projection">
        /// The projection.
        /// </param>
        /// <param name="aCurrentDragPoint">
        /// The a current drag point.
        /// </param>
        /// <param name="aVect3D">
        /// The a vect 3 d.
        /// </param>
        public override void OnEndDrag(IProjection projection, Point3D aCurrentDragPoint, Vector3D aVect3D)
        {
            if (splitLocation != null)
            {
                splitLocation.XCoordinate = insertionPoint.X;
                DataEventPublisher.AfterChange(splitLocation, new object[] { "xCoordinate" });
                // Unlike the drag update, which keeps Z at bottom, the end of a drag sets Z to 0.
                // Z is not used for drawing or hit testing.
                insertionPoint.Z = 0;
            }
        }

        /// <summary>
        /// The contains point.
        /// </summary>
        /// <param name="projection">
        /// The projection.
        /// </param>
        /// <param name="point">
        /// The p.
        /// </param>
        /// <returns>
        /// True or false
        /// </returns>
        public override bool ContainsPoint(IProjection projection, Point point)
        {
            Point2D p = projection.ConvertToWorld(point);
            // This uses the top and bottom cached in SetDataObject, so hit testing matches the
            // drawn box.
            return p.X >= Left && p.X <= Right && p.Y >= bottom && p.Y <= top;
        }

        /// <summary>
        /// The get extents.
        /// </summary>
        /// <param name="projection">
        /// The projection.
        /// </param>
        /// <returns>
        /// the extents
        /// </returns>
        public override Rectangle? GetExtents(IProjection projection)
        {
            Point2D topLeft = new Point2D(Left, top);
            Point2D bottomRight = new Point2D(Right, bottom);
            Point ptTemp2 = projection.ConvertToScreen(topLeft);
            Point ptTemp3 = projection.ConvertToScreen(bottomRight);
            return new Rectangle(ptTemp2.X, ptTemp2.Y, ptTemp3.X - ptTemp2.X, ptTemp3.Y - ptTemp2.Y);
        }

        private double GetOffsetFromGeometryHeight()
        {
            return (splitLocation.SoilProfile2D.Geometry.MaxGeometryPointsZ - Math.Min(splitLocation.SoilProfile2D.Geometry.MinGeometryPointsZ, splitLocation.SoilProfile2D.Geometry.Bottom));
        }

        private void InitializeInsertionPoint(GraphicsInfo info)
        {
            var mouseAtXCoordinate = info.Projection.ConvertToWorld(info.MousePosition).X;
            var profile = splitLocation.SoilProfile2D;
            // Inside the profile the mouse X is rounded down to a whole unit; outside it, the
            // marker goes to the middle of the profile.
            if (mouseAtXCoordinate > profile.Geometry.Left && mouseAtXCoordinate < profile.Geometry.Right)
                insertionPoint.X = Math.Floor(mouseAtXCoordinate);
            else
            {
                // Inside the profile the mouse X is floored to whole units; otherwise the marker
                // is centred, e.g. a profile from 0 to 100 gives 50.
                var distanceBetweenLeftAndRight = Math.Abs(profile.Geometry.Right - profile.Geometry.Left) * 0.5;
                insertionPoint.X = profile.Geometry.Left + distanceBetweenLeftAndRight;
            }

            splitLocation.XCoordinate = insertionPoint.X;
        }
    }
}
