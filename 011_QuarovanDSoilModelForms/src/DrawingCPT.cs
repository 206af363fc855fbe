/*
 * Draws cone penetration test readings as a boxed strip holding three curves (cone resistance,
 * friction and water pressure) plotted against level. SetDataObject accepts raw test data or a 1D
 * or 2D lookup that wraps it. It picks a placement and strip width for each case, then turns the
 * rows into point lists in MPa along with the maxima that scale them. Draw3D maps each value
 * across the strip width, projects it to the screen and clips it to the strip box. Only a strip
 * bound to a 2D lookup can be dragged sideways, and the move is reported through before and after
 * change events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Geotechnics.ConePenetrationTest;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.Xsd;
using Quarovan.Mathematics;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Logging;

namespace Quarovan.DSoilModel.Forms
{
    public class DrawingCPT : DrawingObject
    {
        /// <summary>
        /// Curve points store the value in MPa as X, 0 as Y and the row level as Z; SetDataObject
        /// clears and refills them for each recognised data object.
        /// </summary>
        private List<Point3D> frictionPoints = new List<Point3D>();
        private GeometryPoint insertionPoint = new GeometryPoint(0, 0, 0);

        private ConePenetrationTestData conePenetrationTestData;
        private ConePenetrationTestLookup1D conePenetrationTestLookup1D;

        private ConePenetrationTestLookup2D conePenetrationTestLookup2D;

        /// <summary>
        /// Holds the object last passed to SetDataObject, which GetDataObject returns even when its
        /// type was not recognised.
        /// </summary>
        private object dataObj;

        private double frictionMax;
        /// <summary>
        /// A scale of 0 lets SetDataObject derive the maximum from the data. qc starts at a fixed
        /// 30, while friction and water pressure start at 0 and so take their maximum from the
        /// first loaded test.
        /// </summary>
        private double qcMax = 30;
        private List<Point3D> qcPoints = new List<Point3D>();

        private double waterPressureMax;
        private List<Point3D> waterPressurePoints = new List<Point3D>();
        private double width = 10;
        /// <summary>
        /// Vertical offset added to every curve point when drawing; it is only assigned for a 2D
        /// lookup.
        /// </summary>
        private double zLocal;
        /// <summary>
        /// Multiplier from kPa to MPa; plotAxis also uses it as the smallest allowed tick step.
        /// </summary>
        private const double Kpa2Mpa = 0.001;

        public double FrictionMax
        {
            get { return frictionMax; }
            set { frictionMax = value; }
        }

        public double WaterPressureMax
        {
            get { return waterPressureMax; }
            set { waterPressureMax = value; }
        }

        public double QcMax
        {
            get { return qcMax; }
            set { qcMax = value; }
        }

        /// <summary>
        /// Turns the axis labels and grid on or off; on for plain data and 1D lookups, off for a 2D
        /// lookup.
        /// </summary>
        public bool ShowAxes { get; set; }

        public GeometryPoint InsertionPoint
        {
            get { return insertionPoint; }
            set { insertionPoint = value; }
        }

        #region Position, Orientation and Size

        /// <summary>
        /// Horizontal centre of the strip: the 2D lookup's current Xlocal when there is one, so a
        /// drag shows at once, otherwise the insertion point.
        /// </summary>
        public double X
        {
            get 
            { 
                if (conePenetrationTestLookup2D == null)
                {
                    return insertionPoint.X;
                }

                return conePenetrationTestLookup2D.Xlocal;
            
            }
        }

        public double Z
        {
            get
            {
                if (conePenetrationTestLookup2D == null)
                {
                    return insertionPoint.Z;
                }

                return conePenetrationTestLookup2D.Zlocal;
            }
        }

        /// <summary>
        /// Test top shifted by Z, or 0 when no test data is set; Bottom follows the same rule.
        /// </summary>
        public double Top
        {
            get
            {
                if (conePenetrationTestData == null)
                {
                    return 0;
                }

                return conePenetrationTestData.Top + Z;
            }
        }

        public double Bottom
        {
            get
            {
                if (conePenetrationTestData == null)
                {
                    return 0;
                }

                return conePenetrationTestData.Bottom + Z;
            }
        }

        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// Left and Right place the strip symmetrically about X, e.g. X = 4 and width 5 give 1.5 to
        /// 6.5.
        /// </summary>
        public double Left
        {
            get { return X - width/2.0; }
        }

        public double Right
        {
            get { return X + width/2.0; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Clears both lookups, then chooses a layout from the object's type and rebuilds the three
        /// curves from the test data.
        /// </summary>
        public override void SetDataObject(object dataObject)
        {
            dataObj = dataObject;
            conePenetrationTestLookup1D = null;
            conePenetrationTestLookup2D = null;

            if (dataObject is ConePenetrationTestData)
            {
                conePenetrationTestData = (ConePenetrationTestData)dataObject;
                // Plain test data: a 10 wide strip centred at 0, with axes.
                insertionPoint = new GeometryPoint(0, 0, 0);
                width = 10;
                ShowAxes = true;
            }
            else if (dataObject is ConePenetrationTestLookup1D)
            {
                conePenetrationTestLookup1D = (ConePenetrationTestLookup1D)dataObject;
                conePenetrationTestData = conePenetrationTestLookup1D.ConePenetrationTestData;
                // A 1D lookup gets a 5 wide strip centred at -2.5, so it spans -5 to 0.
                insertionPoint = new GeometryPoint(-2.50, 0, 0);
                width = 5;
                ShowAxes = true;
            }
            else if (dataObject is ConePenetrationTestLookup2D)
            {
                conePenetrationTestLookup2D = (ConePenetrationTestLookup2D)dataObject;
                conePenetrationTestData = conePenetrationTestLookup2D.ConePenetrationTestData;
                insertionPoint = new GeometryPoint(conePenetrationTestLookup2D.Xlocal, 0,
                                                   conePenetrationTestLookup2D.Zlocal);
                zLocal = conePenetrationTestLookup2D.Zlocal;
                if (conePenetrationTestLookup2D.SoilProfile2D != null)
                {
                    GeometryBounds bounds =
                        conePenetrationTestLookup2D.SoilProfile2D.Geometry.GetGeometryBounds();
                    // The strip is a fortieth of the profile width, e.g. a profile from 0 to 200
                    // gives width 5.
                    width = (bounds.Right - bounds.Left)/40; //divided 40.
                }
                else
                {
                    width = 2.5;
                }
                ShowAxes = false;
            }
            else
            {
                // Any other object keeps the current test data, points and maxima; only the
                // lookups were cleared above.
                return;
            }

            qcPoints.Clear();
            frictionPoints.Clear();
            waterPressurePoints.Clear();

            if (conePenetrationTestData != null)
            {
                // The data's void values mark missing readings; rows equal to them are skipped, as
                // are NaN readings.
                double localQcMax = conePenetrationTestData.qcVoid;
                double localFrictionMax = conePenetrationTestData.FrictionVoid;
                double localWaterPressureMax = conePenetrationTestData.WaterPressureVoid;
                double qcMax0 = 0;
                double frictionMax0 = 0;
                double waterPressureMax0 = 0;
                foreach (CPTDatarow row in conePenetrationTestData.CPTDatarows)
                {
                    // Each kept qc reading is converted to MPa (e.g. 12500 kPa becomes 12.5 MPa)
                    // at the row's level, and the running maximum is updated.
                    if ((!double.IsNaN(row.qc)) && (row.qc != localQcMax) && (row.qc != localFrictionMax))
                    {
                        qcPoints.Add(new Point3D(row.qc*Kpa2Mpa, 0, row.Level));
                        qcMax0 = Math.Max(qcMax0, row.qc*Kpa2Mpa);
                    }

                    // Piezo cones never contribute friction points, so that curve stays empty and
                    // its maximum stays at zero unless set from outside; water pressure points are
                    // taken from any cone whose rows specify them.
                    if ((!double.IsNaN(row.friction)) && (row.friction != localFrictionMax) &&
                        (row.friction != localQcMax) && (conePenetrationTestData.ConeType != ConeType.PiezoCone))
                    {
                        frictionPoints.Add(new Point3D(row.friction*Kpa2Mpa, 0, row.Level));
                        frictionMax0 = Math.Max(frictionMax0, row.friction*Kpa2Mpa);
                    }

                    // A water pressure reading is only used when the row also flags it as
                    // specified.
                    if ((!double.IsNaN(row.WaterPressure)) && (row.WaterPressureSpecified) &&
                        (row.WaterPressure != localWaterPressureMax))
                    {
                        waterPressurePoints.Add(new Point3D(row.WaterPressure*Kpa2Mpa, 0, row.Level));
                        waterPressureMax0 = Math.Max(waterPressureMax0, row.WaterPressure*Kpa2Mpa);
                    }
                }

                // A derived maximum only replaces a zero scale. A nonzero value, whether set from
                // outside or kept from an earlier test, stays, so later tests are drawn on that
                // same scale.
                qcMax = qcMax == 0 ? qcMax0 : qcMax;
                frictionMax = frictionMax == 0 ? frictionMax0 : frictionMax;
                waterPressureMax = waterPressureMax == 0 ? waterPressureMax0 : waterPressureMax;
            }
        }

        public override object GetDataObject()
        {
            return dataObj;
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Fills the strip box (checkerboard when selected), then draws the optional axes and the
        /// three curves inside a clip region. Any exception is logged rather than thrown.
        /// </summary>
        public override void Draw3D(GraphicsInfo info)
        {
            try
            {
                DrawingSupport.SetIEPDraw3D(info.Graphics);
                Color colorVeryLightGray = Color.FromArgb(128, 245, 245, 245);
                Color colorVeryLightGray2 = Color.FromArgb(128, 230, 230, 230);
                Color darkRed = Color.DarkRed;
                Color blackColor = Color.Black;
                Color blueColor = Color.Blue;
                
                // The box runs from (Left, Top) to (Right, Bottom) in world units and is projected
                // to screen pixels.
                Point topLeft = info.Projection.ConvertToScreen(new Point2D(Left, Top));
                Point bottomRight = info.Projection.ConvertToScreen(new Point2D(Right, Bottom));
                var rect = new Rectangle(topLeft.X - 1, topLeft.Y, bottomRight.X - topLeft.X,
                                         bottomRight.Y - topLeft.Y);

                if (info.Selected)
                {
                    info.Graphics.FillRectangle(new HatchBrush(HatchStyle.LargeCheckerBoard, colorVeryLightGray,
                                                               colorVeryLightGray2), rect);
                    info.Graphics.DrawRectangle(new Pen(Color.Black, 2), rect);
                }
                else
                {
                    info.Graphics.FillRectangle(new SolidBrush(colorVeryLightGray), rect);
                    info.Graphics.DrawRectangle(new Pen(Color.Black, 1), rect);
                }

                // Clipping cuts off any curve part whose value exceeds its maximum and would reach
                // past the right edge.
                info.Graphics.SetClip(rect);

                // Axes need a positive qc scale. The water pressure axis gets top labels, the
                // friction axis bottom labels, and the qc axis both plus grid lines.
                if (qcMax > 0 && ShowAxes)
                {
                    plotAxis(waterPressureMax, info, blueColor, 1);
                    plotAxis(frictionMax, info, blackColor, 2);
                    plotAxis(qcMax, info, darkRed, 7);
                }

                var list = new List<Point>();

                if (frictionPoints.Count > 0)
                {
                    foreach (Point3D p3D in frictionPoints)
                    {
                        // Values map linearly across the strip, with Left at 0 and Right at the
                        // maximum. For example, friction 0.1 MPa with maximum 0.2 and width 10
                        // lands at Left + 5.
                        list.Add(info.Projection.ConvertToScreen(new Point2D(Left + p3D.X*width/frictionMax,
                                                                             p3D.Z + zLocal)));
                    }

                    info.Graphics.DrawLines(new Pen(blackColor), list.ToArray());
                }
                // The same list is reused for each curve, so it is emptied between them.
                list.Clear();

                if (qcPoints.Count > 0)
                {
                    foreach (Point3D p3D in qcPoints)
                    {
                        list.Add(info.Projection.ConvertToScreen(new Point2D(Left + p3D.X*width/qcMax, p3D.Z + zLocal)));
                    }

                    info.Graphics.DrawLines(new Pen(darkRed), list.ToArray());
                }
                list.Clear();

                if (waterPressurePoints.Count > 0)
                {
                    foreach (Point3D p3D in waterPressurePoints)
                    {
                        list.Add(info.Projection.ConvertToScreen(new Point2D(Left + p3D.X*width/waterPressureMax,
                                                                             p3D.Z + zLocal)));
                    }

                    info.Graphics.DrawLines(new Pen(blueColor), list.ToArray());
                }
                info.Graphics.ResetClip();
            }
            catch (Exception e)
            {
                // Errors are only logged; drawing stops at the failing step.
                LogManager.Add(new LogMessage(LogMessageType.Error, e, e.Message));
            }
        }

        /// <summary>
        /// Draws tick labels, and optionally grid lines, across the strip for values from 0 up to
        /// rangeMax. Bit 1 of options puts labels at the top, bit 2 at the bottom, and bit 4 adds
        /// grid lines.
        /// </summary>
        private void plotAxis(double rangeMax, GraphicsInfo info, Color color, int options)
        {
            // The step starts at a third of the range and is rounded down to 1, 2 or 5 times a
            // power of ten. rangeMax 30 gives 10 with ticks 0, 10, 20; rangeMax 12 gives 4,
            // rounded to 2, with ticks 0 to 10.
            double d = rangeMax/3.0;
            var exp = (int)Math.Floor(Math.Log10(d));
            double mantissa = d/Math.Pow(10, exp);
            mantissa = mantissa > 5 ? 5 : mantissa > 2 ? 2 : 1;
            d = Math.Floor(mantissa)*Math.Pow(10, exp);
            // The step never falls below 0.001.
            d = Math.Max(Kpa2Mpa,d);
            using (var font = new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.Pixel))
            {
                var fmt = new StringFormat();
                fmt.Alignment = StringAlignment.Far;
                var gridPen = new Pen(Color.FromArgb(128, 211, 211, 211));
                var stringBrush = new SolidBrush(color);

                for (double i = 0; i < rangeMax; i += d)
                {
                    // Tick positions use the same linear mapping as the curve points.
                    double xLocal = Left + i*width/rangeMax;
                    Point upPoint = info.Projection.ConvertToScreen(new Point2D(xLocal, Top));
                    Point downPoint = info.Projection.ConvertToScreen(new Point2D(xLocal, Bottom));
                    if ((i < rangeMax) && (options & 4) != 0)
                    {
                        info.Graphics.DrawLine(gridPen, upPoint, downPoint);
                    }
                    if ((options & 1) != 0)
                    {
                        fmt.LineAlignment = StringAlignment.Near;
                        info.Graphics.DrawString(i.ToString(), font, stringBrush, upPoint, fmt);
                    }
                    if ((options & 2) != 0)
                    {
                        fmt.LineAlignment = StringAlignment.Far;
                        info.Graphics.DrawString(i.ToString(), font, stringBrush, downPoint, fmt);
                    }
                }
            }
        }


        /// <summary>
        /// Places "CPT" and the test name at the centre of the strip's screen extents; this needs
        /// test data to be set.
        /// </summary>
        public override void DrawLabel(GraphicsInfo info)
        {
            Color c = Color.LightGray;
            string s = "CPT " + conePenetrationTestData.Name;
            var drawingLabel = Brushes.Black;
            var drawingLabelStroke = new SolidBrush(DrawingSupport.GetLighterColor(c));
            var drawingLabelBackLineStroke = new SolidBrush(DrawingSupport.GetDarkerColor(c));

            Rectangle rect = (Rectangle)GetExtents(info.Projection);

            int xRect = (rect.Left + rect.Right)/2;
            int yRect = (rect.Top + rect.Bottom)/2;

            DrawingSupport.DrawLabelAtPoint(info, new Point(xRect, yRect), s,
                                            drawingLabel, drawingLabelStroke, drawingLabelBackLineStroke);
        }

        #endregion

        #region Drag Drop

        /// <summary>
        /// Only a strip tied to a 2D lookup can be dragged. BeforeChange here pairs with
        /// AfterChange in OnEndDrag around the Xlocal change.
        /// </summary>
        public override void OnBeginDrag(IProjection projection, Point3D aBeginDragDropPoint, bool isIndividualDrag)
        {
            if (conePenetrationTestLookup2D != null)
            {
                DataEventPublisher.BeforeChange(conePenetrationTestLookup2D, new object[] { "Xlocal" });
                DrawingPoint.BeginMovePoints();
            }
        }

        public override void UpdateDataDragDrop(Point3D beginDragPoint, Vector3D vector)
        {
            if (conePenetrationTestLookup2D != null)
            {
                // Moves the insertion point by the drag vector and copies only its X to the
                // lookup.
                DrawingPoint.Move(insertionPoint, vector, beginDragPoint);
                conePenetrationTestLookup2D.Xlocal = insertionPoint.X;
                // Z is reset from the lookup, so a drag can only shift the strip sideways.
                insertionPoint.Z = conePenetrationTestLookup2D.Zlocal;
            }
        }

        public override void OnEndDrag(IProjection projection, Point3D aCurrentDragPoint, Vector3D aVect3D)
        {
            if (conePenetrationTestLookup2D != null)
            {
                // Writes the final X once more before the change is published.
                conePenetrationTestLookup2D.Xlocal = insertionPoint.X;
                DataEventPublisher.AfterChange(conePenetrationTestLookup2D, new object[] { "Xlocal" });
                insertionPoint.Z = conePenetrationTestLookup2D.Zlocal;
            }
        }

        #endregion

        #region Get Extents

        /// <summary>
        /// Converts the screen point to world coordinates and tests it against the strip box; world
        /// Y is the level, so Bottom is the lower bound.
        /// </summary>
        public override bool ContainsPoint(IProjection projection, Point point)
        {
            Point2D p = projection.ConvertToWorld(point);
            return p.X >= Left && p.X <= Right && p.Y >= Bottom && p.Y <= Top;
        }

        /// <summary>
        /// Screen rectangle of the strip box, with its height taken from the projected Top and
        /// Bottom.
        /// </summary>
        public override Rectangle? GetExtents(IProjection projection)
        {
            Point2D topLeft = new Point2D(Left, Top);
            Point2D bottomRight = new Point2D(Right, Bottom);
            Point ptTemp2 = projection.ConvertToScreen(topLeft);
            Point ptTemp3 = projection.ConvertToScreen(bottomRight);
            return new Rectangle(ptTemp2.X, ptTemp2.Y, ptTemp3.X - ptTemp2.X, ptTemp3.Y - ptTemp2.Y);
        }

        /// <summary>
        /// Projects a point's X and Z onto the screen.
        /// </summary>
        private Point GetScaledPoint(IProjection projection, Point3D aOrginalPoint)
        {
            return projection.ConvertToScreen(aOrginalPoint.GetPointXZ());
        }

        #endregion
    }
}
