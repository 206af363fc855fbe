using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Mathematics;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geotechnics.Forms
{
    /// <summary>
    /// Drawing of piezometric phreatic heads.
    /// </summary>
    /// <seealso cref="Quarovan.Geometry.Forms.DrawingObject" />
    public class DrawingPiezometricHead : DrawingObject
    {
        /// <summary>
        /// World units along x: each level is drawn as a segment this long, ending at
        /// RightMostValue.
        /// </summary>
        private const int DRAWING_WIDTH = 5;
        /// <summary>
        /// Screen pixels added above and below a level line to make picking easier.
        /// </summary>
        private const int SELECTION_WIDTH = 5;
        private PiezometricHeads piezometricHeads;
        private IEnumerable<PiezometricHeadLevel> headLevels;

        /// <summary>
        /// Initializes a new instance of the <see cref="DrawingPiezometricHead"/> class.
        /// </summary>
        public DrawingPiezometricHead()
        {
            // Drawing layer for the head levels among the other drawing objects.
            Layer = -11;
        }

        /// <summary>
        /// Gets or sets the right most phreatic line value drawing.
        /// </summary>
        /// <value>
        /// The right most value.
        /// </value>
        public double RightMostValue { get; set; }

        /// <summary>
        /// Sets the data object.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        public override void SetDataObject(object dataObject)
        {
            // The four level wrappers keep this heads object and read its values each time, so
            // later edits to the heads show without a new call here.
            piezometricHeads = (PiezometricHeads) dataObject;
            headLevels = new[]
            {
                new PiezometricHeadLevel(piezometricHeads, PiezometricHeadLevel.LevelType.Pl1),
                new PiezometricHeadLevel(piezometricHeads, PiezometricHeadLevel.LevelType.Pl2),
                new PiezometricHeadLevel(piezometricHeads, PiezometricHeadLevel.LevelType.Pl3),
                new PiezometricHeadLevel(piezometricHeads, PiezometricHeadLevel.LevelType.Pl4)
            };
        }

        /// <summary>
        /// Gets the data object.
        /// </summary>
        /// <returns></returns>
        public override object GetDataObject()
        {
            return piezometricHeads;
        }

        /// <summary>
        /// Draws the phreatic piezometric heads.
        /// </summary>
        /// <param name="info">
        /// The <see cref="GraphicsInfo"/> which contains drawing resources.
        /// </param>
        public override void Draw3D(GraphicsInfo info)
        {
            // Draw state is set once, then shared by every visible level line.
            DrawingSupport.SetIEPDraw3D(info.Graphics);
            DrawingSupport.ColorMaterial3D(Color.Blue);
            DrawingSupport.Brush3D(Color.Black);
            DrawingSupport.Pen3D(DashStyle.Dot, GetThickness(info), Color.DarkRed);
            // Alpha 0x80 makes the fill about half transparent.
            DrawingSupport.Material3D(new SolidBrush(Color.FromArgb(0x80, Color.DarkRed)));
            // Hidden levels and NaN values are skipped here, in labels and in picking alike.
            foreach (var headLevel in headLevels.Where(l => l.IsVisible()))
            {
                DrawPlLine(info, headLevel.HeadLevelValue);
            }
        }

        /// <summary>
        /// Draws the label of the piezometric head.
        /// </summary>
        /// <param name="info">
        /// The <see cref="GraphicsInfo"/> which contains drawing resources.
        /// </param>
        public override void DrawLabel(GraphicsInfo info)
        {
            foreach (var headLevel in headLevels.Where(l => l.IsVisible()))
            {
                DrawLabel(info, headLevel.Name, headLevel.HeadLevelValue);
            }
        }

        /// <summary>
        /// Calculates whether the point specified by the picking routine is within the object.
        /// </summary>
        /// <param name="projection">
        /// The <see cref="IProjection"/> that converts world to screen coordinates.
        /// </param>
        /// <param name="point">
        /// Point as retrieved in the picking routine.
        /// </param>
        /// <returns>
        /// A value indicating whether this object lies within the point given in the <paramref name="point"/> argument independent of the currently <see cref="Selected"/> state.
        /// </returns>
        public override bool ContainsPoint(IProjection projection, Point point)
        {
            return headLevels.Where(l => l.IsVisible()).Any(piezometricHeadLevel => ContainsPoint(projection, point, piezometricHeadLevel.HeadLevelValue));
        }

        private void DrawPlLine(GraphicsInfo info, double plvalue)
        {
            // Left end of the segment, DRAWING_WIDTH before RightMostValue.
            var labelScreenPoint = GetScreenPoint(info.Projection,
                new Point3D(RightMostValue - DRAWING_WIDTH, 0, plvalue));

            var drawPoint = GetScreenPoint(info.Projection,
                new Point3D(RightMostValue, 0, plvalue));

            DrawingSupport.Line3D(labelScreenPoint, drawPoint);
        }

        private void DrawLabel(GraphicsInfo info, string name, double plValue)
        {
            // Midpoint of the segment: with RightMostValue 100 this gives 100 - 5 + 2.5 = 97.5.
            var xcoordMiddle = Convert.ToSingle(RightMostValue - DRAWING_WIDTH + (DRAWING_WIDTH / 2.0));
            var zcoordMiddle = Convert.ToSingle(plValue);
            var labelPoint = info.Projection.ConvertToScreen(new Point2D(xcoordMiddle, zcoordMiddle));
            // Moves the label 15 px down on screen so it sits under the line.
            labelPoint.Y += 15;
            DrawingSupport.DrawLabelAtPoint(info, labelPoint, name, Brushes.DarkRed, Brushes.White, Brushes.DarkRed);
        }

        /// <summary>
        /// Hit test on the screen rectangle spanned by the segment, widened by SELECTION_WIDTH
        /// vertically.
        /// </summary>
        private bool ContainsPoint(IProjection projection, Point point, double plValue)
        {
                var screenPointLeft = GetScreenPoint(projection,
                    new Point3D(RightMostValue - DRAWING_WIDTH, 0, plValue));

                var screenPointRight = GetScreenPoint(projection,
                    new Point3D(RightMostValue, 0, plValue));

                // The screen Z of the projected points is compared with the point's Y, as the
                // level line is horizontal.
                if (Routines2D.IsBetween(point.X, screenPointLeft.X, screenPointRight.X) &&
                    Routines2D.IsBetween(point.Y, screenPointLeft.Z - SELECTION_WIDTH, screenPointRight.Z + SELECTION_WIDTH))
                {
                    return true;
                }

            return false;
        }

        /// <summary>
        /// Links one of the four head values to its property for reading the value and its
        /// visibility.
        /// </summary>
        private class PiezometricHeadLevel
        {
            private readonly PiezometricHeads origin;
            private readonly Func<PiezometricHeads, double> getHeadLevel;
            private readonly BindPropertyInfo headPlProperty;

            public PiezometricHeadLevel(PiezometricHeads origin, LevelType levelType)
            {
                this.origin = origin;
                // The enum name (Pl1 to Pl4) is also the label text.
                Name = levelType.ToString();

                switch (levelType)
                {
                    case LevelType.Pl1:
                        getHeadLevel = heads => heads.HeadPl1;
                        headPlProperty =
                            PropertyInfoSupport.GetPropertyInfo<PiezometricHeads>(ph => ph.HeadPl1);
                        break;
                    case LevelType.Pl2:
                        getHeadLevel = heads => heads.HeadPl2;
                        headPlProperty =
                            PropertyInfoSupport.GetPropertyInfo<PiezometricHeads>(ph => ph.HeadPl2);
                        break;
                    case LevelType.Pl3:
                        getHeadLevel = heads => heads.HeadPl3;
                        headPlProperty =
                            PropertyInfoSupport.GetPropertyInfo<PiezometricHeads>(ph => ph.HeadPl3);
                        break;
                    case LevelType.Pl4:
                        getHeadLevel = heads => heads.HeadPl4;
                        headPlProperty =
                            PropertyInfoSupport.GetPropertyInfo<PiezometricHeads>(ph => ph.HeadPl4);
                        break;
                    default:
                        // Only the four declared level types are accepted.
                        throw new ArgumentOutOfRangeException(nameof(levelType));
                }
            }

            public enum LevelType
            {
                Pl1,
                Pl2,
                Pl3,
                Pl4
            }

            public double HeadLevelValue => getHeadLevel(origin);

            public string Name { get; }

            public bool IsVisible()
            {
                // A level is shown only when its property is visible for this heads object and its
                // value is set (not NaN).
                return headPlProperty.IsVisible(origin) && !double.IsNaN(HeadLevelValue);
            }
        }
    }
}
