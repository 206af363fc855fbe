/*
 * Draws a water level as one straight 3D line from its first point to its last, with a text label
 * at the middle of that line. Geographic points are mapped so that their Y becomes the height
 * axis, and any intermediate points are ignored. Dragging leaves the data unchanged.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Geographic;
using Quarovan.Geometry.Forms;
using Quarovan.Mathematics;
using Quarovan.Standard.Forms;
using System.Linq;

namespace Quarovan.Geotechnics.Forms;

public class DrawingWaterLevel : DrawingObject
{
    private Color lineColor;
    private int lineDefaultThickness;

    private WaterLevel waterLevel;

    public DrawingWaterLevel()
    {
        Initialize();
    }

    public override void SetDataObject(object dataObject)
    {
        waterLevel = dataObject as WaterLevel;
    }

    public override object GetDataObject()
    {
        return waterLevel;
    }

    public override void UpdateDataDragDrop(Point3D beginDragPoint, Vector3D vector)
    {
        //nothing needs to be done
    }

    public override void Draw3D(GraphicsInfo info)
    {
        // An empty point list draws nothing; a single point gives a zero-length line.
        if (!waterLevel.Points.Any())
        {
            return;
        }

        // Sets the 3D drawing state ahead of the line, with a pen 2 wide in MediumAquamarine as
        // set by Initialize.
        DrawingSupport.SetIEPDraw3D(info.Graphics);
        DrawingSupport.ColorMaterial3D(Color.MediumAquamarine);
        DrawingSupport.Brush3D(Color.Black);
        DrawingSupport.Pen3D(DashStyle.Solid, lineDefaultThickness, lineColor);

        IGeographicPoint start = waterLevel.Points.First();
        IGeographicPoint end = waterLevel.Points.Last();

        Point3D point3D = GetPoint3D(start);
        var scaled = GetScaled3DPoint(info.Projection, point3D);
        Point3D start3D = scaled;
        scaled = GetScaled3DPoint(info.Projection, GetPoint3D(end));
        DrawingSupport.Line3D(start3D.X, start3D.Y, start3D.Z, scaled.X, scaled.Y, scaled.Z);
    }

    public override void DrawLabel(GraphicsInfo info)
    {
        if (!waterLevel.Points.Any())
        {
            return;
        }

        double x1 = waterLevel.Points.First().X;
        double x2 = waterLevel.Points.Last().X;
        // The label height comes from the last point's Y only, which is the height axis after
        // mapping; points (0, 5) and (10, 7) put the label at X 5, height 7.
        double x = waterLevel.Points.Last().Y;

        float connectionPointX1 = Convert.ToSingle((x1 + x2) * 0.5);
        float connectionPointZ = Convert.ToSingle(x);

        Point screen = info.Projection.ConvertToScreen(new Point2D(connectionPointX1, connectionPointZ));
        DrawingSupport.DrawLabelAtPoint(info, screen, waterLevel.ToString(), Brushes.DarkSlateGray, Brushes.White, Brushes.DarkSlateGray);
    }

    private void Initialize()
    {
        Layer = -99;
        lineDefaultThickness = 2;
        lineColor = Color.MediumAquamarine;
    }

    private Point3D GetPoint3D(IGeographicPoint point)
    {
        // Geographic Y is the height, so it goes into Z with depth 0.
        return new Point3D(point.X, 0, point.Y);
    }
}
