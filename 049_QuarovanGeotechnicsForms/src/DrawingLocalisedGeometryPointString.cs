/*
 * Draws inside/outside dike-side labels at the two ends of a localized geometry point string, on
 * top of the base label. The override runs only for a LocalizedGeometryPointString that has points
 * and non-blank text. It projects the first and last points to screen and places one "outside" and
 * one "inside" label there, choosing which end gets which from LeftDikeSideType.
 */
using Quarovan.Geometry.Forms;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Geotechnics.GeotechnicalGeometry;

namespace Quarovan.Geotechnics.Forms
{

    /// <summary>
    /// IGeometry point string class for drawing a localized geometry.
    /// </summary>
    public class DrawingLocalisedGeometryPointString : DrawingPointString
    {
        /// <summary>
        /// Draws label for the <see cref="LocalizedGeometryPointString"/> that is represented by this instace.
        /// </summary>
        /// <param name="info">
        /// The needed information for drawing.
        /// </param>
        public override void DrawLabel(GraphicsInfo info)
        {
            base.DrawLabel(info);
            // The base label is already drawn, so an early return here leaves only that label:
            // wrong data type, an empty point list, or blank ToString text.
            if (GetDataObject() is not LocalizedGeometryPointString localisedPointString
                || localisedPointString.Points.Count <= 0
                || string.IsNullOrWhiteSpace(localisedPointString.ToString()))
            {
                return;
            }

            var points = localisedPointString.Points;
            // With a single point, start and end project to the same screen point, and both labels
            // are drawn around it.
            var startPoint = info.Projection.ConvertToScreen(points[0].GetPointXz());
            var endPoint = info.Projection.ConvertToScreen(points[points.Count - 1].GetPointXz());

            var displayInsideDike = new DisplayItem(DikeSideType.Inside);
            var displayOutsideDike = new DisplayItem(DikeSideType.Outside);

            const int offsetTop = 10;
            const int offsetSide = 10;

            // Each side label gets a dark colour and a lighter shade of it, drawn with black text.
            var colorLeftDarkBlue = System.Drawing.Color.CornflowerBlue;
            var colorLeftLightBlue = DrawingSupport.GetLighterColor(colorLeftDarkBlue);
            var colorRightDarkBlue = System.Drawing.Color.ForestGreen;
            var colorRightLightBlue = DrawingSupport.GetLighterColor(colorRightDarkBlue);
            // Both labels are pushed 10 px down and 10 px inward from their end, e.g. a start at
            // (100, 50) gives (110, 60). TopLeft and TopRight anchoring keeps each label inside
            // the line's span.
            var startLabelpoint = new System.Drawing.Point(startPoint.X + offsetSide,
                startPoint.Y + offsetTop);

            var endLabelpoint = new System.Drawing.Point(endPoint.X - offsetSide,
                endPoint.Y + offsetTop);

            // The outside label always uses the blue pair and the inside label the green pair.
            // Only its end changes: the start when the left side is Outside, otherwise the end.
            if (localisedPointString.LeftDikeSideType == DikeSideType.Outside)
            {
                DrawingSupport.DrawLabelAtPoint(info, startLabelpoint, displayOutsideDike.ToString(),
                    new System.Drawing.SolidBrush(System.Drawing.Color.Black),
                    new System.Drawing.SolidBrush(colorLeftLightBlue),
                    new System.Drawing.SolidBrush(colorLeftDarkBlue),
                    System.Drawing.ContentAlignment.TopLeft);

                DrawingSupport.DrawLabelAtPoint(info, endLabelpoint, displayInsideDike.ToString(),
                    new System.Drawing.SolidBrush(System.Drawing.Color.Black),
                    new System.Drawing.SolidBrush(colorRightLightBlue),
                    new System.Drawing.SolidBrush(colorRightDarkBlue),
                    System.Drawing.ContentAlignment.TopRight);
            }
            else
            {
                DrawingSupport.DrawLabelAtPoint(info, endLabelpoint, displayOutsideDike.ToString(),
                    new System.Drawing.SolidBrush(System.Drawing.Color.Black),
                    new System.Drawing.SolidBrush(colorLeftLightBlue),
                    new System.Drawing.SolidBrush(colorLeftDarkBlue),
                    System.Drawing.ContentAlignment.TopRight);

                DrawingSupport.DrawLabelAtPoint(info, startLabelpoint, displayInsideDike.ToString(),
                    new System.Drawing.SolidBrush(System.Drawing.Color.Black),
                    new System.Drawing.SolidBrush(colorRightLightBlue),
                    new System.Drawing.SolidBrush(colorRightDarkBlue),
                    System.Drawing.ContentAlignment.TopLeft);
            }
        }
    }
}
