using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Quarovan.Geotechnics.IO;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Mathematics;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Validation;

// ReSharper disable once CheckNamespace
namespace Quarovan.DSoilModel.Forms
{
    public class DrawingSpecificMechanismPointLocation : DrawingObject
    {
        private const double percentageForSpecificMechanismPointLocation = 0.01;
        private object dataObj;
        private Quarovan.Geotechnics.IO.SpecificMechanismPointLocation specificMechanismPointLocation;
        private double bottom = -20;
        private GeometryPoint insertionPoint = new GeometryPoint(0, 0, 0);
        private double top = 10;
        private double width = 1;

        /// <summary>
        /// Gets or sets a value indicating whether to show the axes.
        /// </summary>
        public bool ShowAxes { get; set; }

        public double X
        {
            get
            {
                if (specificMechanismPointLocation == null)
                {
                    // Until a location is set, X follows the insertion point.
                    return insertionPoint.X;
                }
                return specificMechanismPointLocation.XCoordinate;
            }
        }

        public double Left { get { return X - width / 2; } }

        public double Right { get { return X + width / 2; } }

        public double TopForDrawing()
        {
            if (specificMechanismPointLocation.SoilProfile2D == null ||
                (specificMechanismPointLocation.SoilProfile2D.Geometry == null ||
                specificMechanismPointLocation.SoilProfile2D.Geometry.Points.Count == 0))
            {
                // With no geometry points this falls back to a fixed top of 10, which is the
                // field's default value.
                return 10;
            }
            
            var offsetFromGeometry = GetOffsetFromGeometryHeight();
            
            // 5% of the geometry height is added above the highest point. Example: Z from -10 to
            // 10 gives a top of 11.
            return specificMechanismPointLocation.SoilProfile2D.Geometry.MaxGeometryPointsZ + (0.05 * offsetFromGeometry);
        }

        public double BottomForDrawing()
        {
            if (specificMechanismPointLocation.SoilProfile2D == null ||
                (specificMechanismPointLocation.SoilProfile2D.Geometry == null ||
                specificMechanismPointLocation.SoilProfile2D.Geometry.Points.Count == 0))
            {
                if (specificMechanismPointLocation.SoilProfile2D != null &&
                    specificMechanismPointLocation.SoilProfile2D.Geometry != null)
                {
                    return specificMechanismPointLocation.SoilProfile2D.Geometry.Bottom;
                }
                // Without a profile or a geometry the bottom falls back to 0. Geometry.Bottom is
                // only used when a geometry exists but has no points.
                return -0;
            }

            var offsetFromGeometry = GetOffsetFromGeometryHeight();

            return specificMechanismPointLocation.SoilProfile2D.Geometry.MinGeometryPointsZ - (0.05 * offsetFromGeometry);
        }

        public double WidthForDrawing()
        {
            if (specificMechanismPointLocation.SoilProfile2D == null ||
                (specificMechanismPointLocation.SoilProfile2D.Geometry == null ||
                    specificMechanismPointLocation.SoilProfile2D.Geometry.Points.Count == 0))
            {
                if (specificMechanismPointLocation.SoilProfile2D != null &&
                    specificMechanismPointLocation.SoilProfile2D.Geometry != null)
                {
                    // When the geometry has no points its Left/Right span is used, with a minimum
                    // of 1. With no profile at all the width is 50.
                    return Math.Max(1.0, specificMechanismPointLocation.SoilProfile2D.Geometry.Right -
                                         specificMechanismPointLocation.SoilProfile2D.Geometry.Left);
                }
                return 50;
            }

            return Math.Abs(specificMechanismPointLocation.SoilProfile2D.Geometry.MaxGeometryPointsX -
                specificMechanismPointLocation.SoilProfile2D.Geometry.MinGeometryPointsX);
        }

        /// <summary>
        ///  Default Constructor
        /// </summary>
        public DrawingSpecificMechanismPointLocation() { }
        
        /// <summary>
        /// Set the Data
        /// </summary>
        /// <param name="dataObject">
        /// The Data as an object 
        /// </param>
        public override void SetDataObject(object dataObject)
        {
            dataObj = dataObject;
            specificMechanismPointLocation = null;

            var spmpl = dataObject as SpecificMechanismPointLocation;

            if (spmpl != null)
            {
                specificMechanismPointLocation = spmpl;
                
                top = TopForDrawing();
                bottom = BottomForDrawing();
                // The marker is 1% of the profile width. Example: a geometry 200 wide gives a
                // marker 2 wide.
                width = WidthForDrawing()*percentageForSpecificMechanismPointLocation;

                insertionPoint = new GeometryPoint(specificMechanismPointLocation.XCoordinate, 0.0, bottom);
                ShowAxes = true;
            }
        }
        
        /// <summary>
        /// Get the data
        /// </summary>
        /// <returns>
        /// The data as an object 
        /// </returns>
        public override object GetDataObject()
        {
            return dataObj;
        }
        
        /// <summary>
        /// Draws the shape of the line in 3D
        /// </summary>
        /// <param name="info">Class which contains the calling parameters
        ///  (like graphic, projection, etc)</param>
        public override void Draw3D(GraphicsInfo info)
        {
            try
            {
                // A location without an X coordinate is not drawn. The catch below logs errors
                // instead of letting them break painting.
                if (Double.IsNaN(specificMechanismPointLocation.XCoordinate))
                {
                    return;
                }
            
                DrawingSupport.SetIEPDraw3D(info.Graphics);
            
                Point topLeft = info.Projection.ConvertToScreen(new Point2D(Left, top));
                Point bottomRight = info.Projection.ConvertToScreen(new Point2D(Right, bottom));

                // The rectangle starts one pixel further left while keeping its width.
                var rectangle = new Rectangle(topLeft.X - 1, topLeft.Y, bottomRight.X - topLeft.X,
                    bottomRight.Y - topLeft.Y);


                // The marker turns red as soon as any current validation result has this location
                // as its subject.
                bool allValidationResultsValid = RealTimeBackgroundValidator.ValidationResults.All(vr => !ReferenceEquals(vr.Subject, specificMechanismPointLocation));

                Color interiorColor = allValidationResultsValid ? Color.WhiteSmoke : Color.OrangeRed;
                Color checkerBoardInteriorColor = allValidationResultsValid ? Color.LightGray : Color.LightCoral;
                Color penBorderColor = allValidationResultsValid ? Color.Black : Color.Red;
                
                if (info.Selected)
                {
                    info.Graphics.FillRectangle(
                        new HatchBrush(HatchStyle.LargeCheckerBoard, interiorColor, checkerBoardInteriorColor),
                        rectangle);
                    info.Graphics.DrawRectangle(new Pen(penBorderColor, 2.0f), rectangle);
                }
                else
                {
                    info.Graphics.FillRectangle(new SolidBrush(interiorColor), rectangle);
                    info.Graphics.DrawRectangle(new Pen(penBorderColor), rectangle);
                }
            }
            catch (Exception e)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, e, e.Message));
            }
        }

        /// <summary>
        /// Draws the label and possible other text of the 3D object
        /// </summary>
        /// <param name="info">Class which contains the calling parameters
        ///  (like graphic, projection, etc)</param>
        public override void DrawLabel(GraphicsInfo info)
        {
            var bgcolor = Color.LightGray;

            var text = specificMechanismPointLocation.ToString();
            
            Brush brush = Brushes.Black;
            var brush1 = new SolidBrush(DrawingSupport.GetLighterColor(bgcolor));
            var brush2 = new SolidBrush(DrawingSupport.GetDarkerColor(bgcolor));
            
            var rectangle = GetExtents(info.Projection);
            if (rectangle != null)
            {
                var bounds = rectangle.Value;
                var centerX = (bounds.Left + bounds.Right) / 2;
                var centerY = (bounds.Top + bounds.Bottom) / 2;

                DrawingSupport.DrawLabelAtPoint(info, new Point(centerX, centerY), text, brush, brush1, brush2);
            }
        }

        /// <summary>
        /// Accepts a set of data objects while this DrawingModel is being relocated.
        /// </summary>
        /// <param name="projection">A projection object which
        /// handles the conversion between the world and screen
        /// coordinate system (needed for 3D) </param>
        /// <param name="aBeginDragDropPoint">The begin drag drop point.</param>
        public override void OnBeginDrag(IProjection projection, Point3D aBeginDragDropPoint, bool isIndividualDrag)
        {
            if (specificMechanismPointLocation != null)
            {
                // BeforeChange here and AfterChange in OnEndDrag wrap the whole drag as one change
                // of xCoordinate.
                DataEventPublisher.BeforeChange(specificMechanismPointLocation, "xCoordinate");
                DrawingPoint.BeginMovePoints();
            }
        }

        /// <summary>
        /// Changes the drawing model while it is being moved.
        /// </summary>
        /// <param name="beginDragPoint">The begin drag point.</param>
        /// <param name="vector">The vector.</param>
        public override void UpdateDataDragDrop(Point3D beginDragPoint, Vector3D vector)
        {
            if (specificMechanismPointLocation != null)
            {
                // Only the X of the move is written back, and Z is reset to the bottom each time,
                // so the marker can only be dragged sideways.
                DrawingPoint.Move(insertionPoint, vector, beginDragPoint);
                specificMechanismPointLocation.XCoordinate = insertionPoint.X;
                insertionPoint.Z = bottom;
            }
        }
        
        /// <summary>
        /// Ends the drawing model drag movement by setting the new location (custom action).
        /// </summary>
        /// <param name="aCurrentDragPoint">The current drag point.</param>
        /// <param name="aVect3D">Vector in 3D</param>
        /// <param name="projection"></param>
        public override void OnEndDrag(IProjection projection, Point3D aCurrentDragPoint, Vector3D aVect3D)
        {
            if (specificMechanismPointLocation != null)
            {
                specificMechanismPointLocation.XCoordinate = insertionPoint.X;
                DataEventPublisher.AfterChange(specificMechanismPointLocation, "xCoordinate");
                // After the drag ends, Z is set to 0 rather than back to the bottom.
                insertionPoint.Z = 0;
            }
        }

        /// <summary>
        /// Getting the extents (a rectangle) of this 3D drawing object,
        /// it is used for instance to define if a mouse coordinate
        /// points to this object
        /// </summary>
        /// <param name="projection">A projection object which
        /// handles the conversion between the world and screen
        /// coordinate system (needed for 3D) </param>
        /// <param name="point">Point containing the coordinate to test for
        /// for this object</param>
        public override bool ContainsPoint(IProjection projection, Point point)
        {
            // The hit test is done in world coordinates, where the world Y is the vertical Z,
            // checked against the stored top and bottom.
            var pointInWorld = projection.ConvertToWorld(point);
            var x = pointInWorld.X;
            var z = pointInWorld.Y;

            return x >= Left && x <= Right && z >= bottom && z <= top;
        }
        
        /// <summary>
        /// Getting the extents (a rectangle) of this 2D drawing object,
        /// it is used for instance to define if a mouse coordinate
        /// points to this object
        /// </summary>
        /// <param name="projection">A projection object which
        /// handles the conversion between the world and screen
        /// coordinate system (needed for 3D) </param>
        /// <returns>The rectangle which contains this object</returns>
        public override Rectangle? GetExtents(IProjection projection)
        {
            Point2D topLeft = new Point2D(Left, top);
            Point2D bottomRight = new Point2D(Right, bottom);
            Point topLeftScreen = projection.ConvertToScreen(topLeft);
            Point bottomRightScreen = projection.ConvertToScreen(bottomRight);
            return new Rectangle(topLeftScreen.X, topLeftScreen.Y,
                bottomRightScreen.X - topLeftScreen.X,
                bottomRightScreen.Y - topLeftScreen.Y);
        }

        private double GetOffsetFromGeometryHeight()
        {
            return specificMechanismPointLocation.SoilProfile2D.Geometry.MaxGeometryPointsZ -
                   specificMechanismPointLocation.SoilProfile2D.Geometry.MinGeometryPointsZ;
        }
    }
}
