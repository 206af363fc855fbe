/*
 * Renders a water basin over a cross-section and lets it be picked and dragged. The body fill
 * follows the basin's surface line between its start and end points, and when a setup exists a
 * band is drawn first so the body paints over it. Each drawing pass writes the screen left, right
 * and top of what it drew into shared fields, and ContainsPoint uses them as the hit area, so
 * hit-testing reflects the most recent draw. Dragging shifts the water level.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Forms;
using Math = System.Math;

namespace Quarovan.Geotechnics.Forms;

public class DrawingWaterBasin : DrawingObject
{
    /// <summary>
    /// Assigned only through SetDataObject; every drawing and drag method reads it without a null
    /// check, so it must be set before any of them run.
    /// </summary>
    private WaterBasin waterBasin;

    /// <summary>
    /// Screen X of the last drawn left edge, -1 until a draw has run; with right and top it forms
    /// the hit area used by ContainsPoint.
    /// </summary>
    private int left = -1;

    private int right = -1;

    private int top = -1;

    public DrawingWaterBasin()
    {
        Layer = 20;
    }

    /// <summary>
    /// Sets the <paramref name="DataObject" />.
    /// </summary>
    /// <param name="DataObject">The data object.</param>
    public override void SetDataObject(object DataObject)
    {
        waterBasin = (WaterBasin)DataObject;
        Layer = 20;
    }

    /// <summary>
    /// Gets data object.
    /// </summary>
    public override object GetDataObject()
    {
        return waterBasin;
    }

    /// <summary>
    ///        Opdracht om te kijken of het punt in dit aangeklikte object zit.
    ///        </summary>
    /// <param name="projection"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public override bool ContainsPoint(IProjection projection, Point point)
    {
        // Hit area is a thin horizontal strip: X between the drawn edges inclusive, Y less than 3
        // pixels from the top row, so top 100 accepts Y 98 to 102.
        return point.X >= left && point.X <= right && Math.Abs(point.Y - top) < 3;
    }

    public override void UpdateDataDragDrop(Point3D beginDragPoint, Vector3D vector)
    {
        // Only the vertical part of the drag moves the level; horizontal movement is ignored.
        waterBasin.WaterLevel += vector.Z;
    }

    public override void Draw3D(GraphicsInfo info)
    {
        // Setup is drawn first so the body fill overlaps it; both passes rewrite left, right and
        // top, so the body's values are the ones kept when both draw.
        if (waterBasin.HasSetup)
        {
            DrawSetup(info);
        }
        DrawBody(info);
    }

    public override void DrawLabel(GraphicsInfo info)
    {
        GeometryPoint geometryPoint = waterBasin.StartPoint;
        GeometryPoint geometryPoint2 = waterBasin.EndPoint;
        if (geometryPoint != null && geometryPoint2 != null)
        {
            Point3D primary = new();
            Point3D secondary = new();
            GetScaled3DPoint(info.Projection, geometryPoint.GetPoint3D(), ref primary);
            GetScaled3DPoint(info.Projection, geometryPoint2.GetPoint3D(), ref secondary);
            Point screen = info.Projection.ConvertToScreen(new Point2D((primary.X + secondary.X) / 2.0, primary.Z));
            DrawingSupport.DrawLabelAtPoint(info, screen, "Water level",
                Brushes.CornflowerBlue, Brushes.White, Brushes.CornflowerBlue);
        }
    }

    private void DrawBody(GraphicsInfo info)
    {
        // Without a water level there is nothing to clip against, so nothing is drawn and the hit
        // fields are left as they were.
        if (double.IsNaN(waterBasin.WaterLevel))
        {
            return;
        }

        GeometryPoint startPoint = waterBasin.StartPoint;

        GeometryPoint endPoint = waterBasin.EndPoint;
        top = -1;

        if (startPoint != null && endPoint != null)
        {
            List<System.Drawing.Point> list = new();
            Point screen = info.Projection.ConvertToScreen(startPoint.GetPointXz());

            list.Add(screen);
            top = screen.Y;
            left = screen.X;

            int bottom = top;

            bool isInside = false;
            bool waterLevelReached = false;

            // Collects surface points from the first at or past the start X until the first beyond
            // the end X that is at or above the water level. Points past the end that stay below
            // the level are kept, so the outline follows the bed until it rises out of the water.
            // With start X 3, end X 12, level 0 and points at X 5, 10, 15 (Z -1) and 20 (Z 1), it
            // keeps 5, 10 and 15, and 20 ends the collection.
            for (int i = 0; i < waterBasin.SurfaceLine.Points.Count; i++)
            {
                GeometryPoint geometryPoint = waterBasin.SurfaceLine.Points[i];
                if (!waterLevelReached && geometryPoint.X >= startPoint.X)
                {
                    isInside = true;
                }
                if (geometryPoint.X > endPoint.X && geometryPoint.Z >= waterBasin.WaterLevel)
                {
                    isInside = false;
                    waterLevelReached = true;
                }
                if (isInside)
                {
                    screen = info.Projection.ConvertToScreen(geometryPoint.GetPointXz());
                    list.Add(screen);
                    bottom = Math.Max(bottom, screen.Y);
                }
            }
            screen = info.Projection.ConvertToScreen(endPoint.GetPointXz());

            list.Add(screen);
            right = screen.X;
            // A gradient needs two distinct rows, so a polygon with no point below the start row
            // is not filled; otherwise the colour blends from SurfaceColor to DeepColor.
            if (top != bottom)
            {
                Brush brush = new LinearGradientBrush(new System.Drawing.Point(0, top), new System.Drawing.Point(0, bottom), waterBasin.SurfaceColor, waterBasin.DeepColor);
                info.Graphics.FillPolygon(brush, list.ToArray());
            }
        }
    }

    private void DrawSetup(GraphicsInfo info)
    {
        GeometryPoint startPoint = waterBasin.StartPoint;

        GeometryPoint setupPoint = waterBasin.SetupPoint;

        List<System.Drawing.Point> list = new();
        top = -1;

        if (startPoint != null && setupPoint != null)
        {
            List<System.Drawing.Point> list2 = new();
            Point screen = info.Projection.ConvertToScreen(startPoint.GetPointXz());

            top = screen.Y;
            left = screen.X;

            int bottom = top;

            for (int i = 0; i < waterBasin.SurfaceLine.Points.Count; i++)
            {
                GeometryPoint geometryPoint = waterBasin.SurfaceLine.Points[i];
                if (geometryPoint.X >= startPoint.X && geometryPoint.X <= setupPoint.X)
                {
                    screen = info.Projection.ConvertToScreen(geometryPoint.GetPointXz());
                    list2.Add(screen);
                    bottom = Math.Max(bottom, screen.Y);
                }
            }

            screen = info.Projection.ConvertToScreen(setupPoint.GetPointXz());
            list2.Add(screen);
            // Inserting each point at the front builds a reversed copy shifted SetupWidth pixels
            // left, and appending it closes the band: for points A, B, C the polygon is A, B, C,
            // C', B', A'.
            for (int j = 0; j < list2.Count; j++)
            {
                list.Insert(0, new System.Drawing.Point(list2[j].X - waterBasin.SetupWidth, list2[j].Y));
            }
            list2.AddRange(list);

            right = screen.X;
            Brush brush = new SolidBrush(waterBasin.SurfaceColor);

            info.Graphics.FillPolygon(brush, list2.ToArray());
        }
    }
}
