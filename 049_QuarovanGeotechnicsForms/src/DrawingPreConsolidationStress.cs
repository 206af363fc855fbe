using System.Drawing;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Mathematics;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geotechnics.Forms
{
    /// <summary>
    /// Base class for displaying <see cref="PreConsolidationStress"/> as a drawable
    /// point in the <see cref="VerticalSoilProfileView.GeometryView"/>.
    /// </summary>
    /// <seealso cref="Quarovan.Geometry.Forms.DrawingPoint" />
    public class DrawingPreConsolidationStress : DrawingPoint
    {
        private PreConsolidationStress dataPoint;
        /// <summary>
        /// The property is looked up by name, so a rename of StressValue must be made here too.
        /// </summary>
        private readonly BindPropertyInfo stressProperty = PropertyInfoSupport.GetPropertyInfo(typeof(PreConsolidationStress), "StressValue");

        /// <summary>
        /// Creates a new instance of the <see cref="DrawingPreConsolidationStress"/> class,
        /// which is used to display a pre-consolidation stress in the <see cref="VerticalSoilProfileView.GeometryView"/>.
        /// </summary>
        public DrawingPreConsolidationStress()
        {
            // Drawing layer for the stress points among the other drawing objects.
            Layer = -18;
        }

        /// <summary>
        /// Sets the data object.
        /// </summary>
        /// <param name="aDataObject">The data object.</param>
        public override void SetDataObject(object aDataObject)
        {
            // The cast throws on an object that is not a PreConsolidationStress.
            dataPoint = (PreConsolidationStress) aDataObject;
            base.SetDataObject(aDataObject);
        }

        /// <summary>
        /// Gets the extents.
        /// </summary>
        /// <param name="projection">The projection.</param>
        /// <returns></returns>
        public override Rectangle? GetExtents(IProjection projection)
        {
            // A point without an object or with an unset X or Z has no extents, so it adds nothing
            // to zoom-to-fit.
            if (dataPoint == null ||
                double.IsNaN(dataPoint.X) || double.IsNaN(dataPoint.Z))
            {
                return null;
            }

            return base.GetExtents(projection);
        }

        /// <summary>
        /// Draws the PreConsolidationStress as a point in 3d space.
        /// </summary>
        /// <param name="info">
        /// The <see cref="GraphicsInfo"/> which contains drawing resources.
        /// </param>
        public override void Draw3D(GraphicsInfo info)
        {
            // Points with an unset X or Z are not drawn, and the stored point position is then
            // left unchanged.
            if (!double.IsNaN(dataPoint.X) && !double.IsNaN(dataPoint.Z))
            {
                var col = Color.White;
                DrawingSupport.ColorMaterial3D(col);
                var scaledPoint = new Point3D();
                GetScaled3DPoint(info.Projection, dataPoint.GetPoint3D(), ref scaledPoint);
                // Selected and hovered points get a larger marker (12 against 10); selection shows
                // aqua.
                if (info.Selected)
                {
                    DrawingSupport.DrawPointSelector(info.Graphics, scaledPoint.X, scaledPoint.Z, 12, 8, Color.Aqua, col);
                }
                else if (info.Hovered)
                {
                    DrawingSupport.DrawPointSelector(info.Graphics, scaledPoint.X, scaledPoint.Z, 12, 8, Color.Black, col);
                }
                else
                {
                    DrawingSupport.DrawPointSelector(info.Graphics, scaledPoint.X, scaledPoint.Z, 10, 8, Color.Black, col);
                }
                // The drawn screen position is stored in the base point for later use.
                point = new Point2D(scaledPoint.X, scaledPoint.Z);
            }
        }

        /// <summary>
        /// Draws the label of the PreConsolidationStress associated to this drawing point.
        /// </summary>
        /// <param name="info">
        /// The <see cref="GraphicsInfo"/> which contains drawing resources.
        /// </param>
        public override void DrawLabel(GraphicsInfo info)
        {
            // No label for a point with an unset X or Z, as in drawing.
            if (double.IsNaN(dataPoint.X) || double.IsNaN(dataPoint.Z))
            {
                return;
            }

            var point = info.Projection.ConvertToScreen(dataPoint.GetPointXz());
            // The label sits 20 px right of and 20 px above the point, joined by a thin leader
            // line.
            var offset = 20;

            var offsetPoint = new System.Drawing.Point(point.X + offset, point.Y - offset);
            info.Graphics.DrawLine(new Pen(Brushes.DarkSlateGray, 1), point, offsetPoint);

            var label = GetLabelText();
            DrawingSupport.DrawLabelAtPoint(info, offsetPoint, label,
                Brushes.Black,
                Brushes.LemonChiffon,
                Brushes.DarkSlateGray);
        }

        private string GetLabelText()
        {
            // The value is in user units and formatted with the property's own format, unit and
            // label.
            var value = (double) stressProperty.GetUserValue(dataPoint);
            var unit = stressProperty.GetUnitString(dataPoint);
            var format = stressProperty.GetFormatForValue(value, dataPoint);
            var valueString = value.ToString(format);
            var label = stressProperty.GetLabel(dataPoint);

            return $"{label}: {valueString} {unit}";
        }
    }
}
