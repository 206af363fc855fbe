/*
 * Draws a GeometryCurve as a black straight line between its head and end points, labels it with
 * its name at the midpoint, and lets the user drag it. Draw3D stores the two projected endpoints
 * in a list that ContainsPoint uses for hit tests. During a drag, UpdateDataDragDrop moves each
 * enabled endpoint through DrawingPoint. OnEndDrag applies the final move with events suppressed
 * and then raises one change notification for the line.
 */
using System;
using System.Collections.Generic;
using Quarovan.Mathematics;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geometry.Forms;

public class DrawingLine : DrawingObject
{
    /// <summary>
    /// Property names are resolved once from lambda expressions and used to look up bind info for
    /// the head and end point properties of GeometryCurve.
    /// </summary>
    private static readonly string HeadPointPropertyName = StaticReflection.GetMemberName<GeometryCurve>(x => x.HeadPoint);
    private static readonly string EndPointPropertyName = StaticReflection.GetMemberName<GeometryCurve>(x => x.EndPoint);

    private readonly BindPropertyInfo endPointProperty = PropertyInfoSupport.GetPropertyInfo(
        typeof(GeometryCurve),
        EndPointPropertyName);

    private readonly BindPropertyInfo headPointProperty = PropertyInfoSupport.GetPropertyInfo(
        typeof(GeometryCurve),
        HeadPointPropertyName);

    private GeometryCurve dataLine;

    /// <summary>
    /// Holds the screen positions of the head and end points from the last Draw3D, as (screen X,
    /// screen Y). The list stays empty until a draw finds both points.
    /// </summary>
    private readonly List<Point2D> points = new();

    public DrawingLine()
    {
        Layer = -10;
    }

    /// <summary>
    /// Extra width added to the selection-dependent thickness. It defaults to 0; a value of 2 on a
    /// selected line gives a pen width of 5.
    /// </summary>
    public int LineWidth
    {
        get;
        set;
    }

    /// <summary>
    /// Sets the data object.
    /// </summary>
    /// <param name="aDataObject"></param>
    public override void SetDataObject(object aDataObject)
    {
        this.dataLine = (GeometryCurve)aDataObject;
    }

    /// <summary>
    /// Gets the data object.
    /// </summary>
    /// <returns></returns>
    public override object GetDataObject()
    {
        return this.dataLine;
    }

    /// <summary>
    /// This method is called when the use begins to drag the item.
    /// </summary>
    public override void OnBeginDrag(IProjection projection, Point3D aBeginDragDropPoint, bool isIndividualDrag)
    {
        DrawingPoint.BeginMovePoints();
    }

    public override void OnEndDrag(IProjection projection, Point3D aCurrentDragPoint, Vector3D aVect3D)
    {
        // Both endpoint moves run with events suppressed, so listeners get a single
        // AfterObjectChange for the whole line instead of one event per point.
        DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                                                         {
                                                             DrawingPoint.Move(dataLine.HeadPoint, aVect3D,
                                                                               aCurrentDragPoint);

                                                             DrawingPoint.Move(dataLine.EndPoint, aVect3D,
                                                                               aCurrentDragPoint);
                                                         });

        DataEventPublisher.AfterObjectChange(this.dataLine);
    }

    public override void UpdateDataDragDrop(Point3D beginDragPoint, Vector3D vector)
    {
        // An endpoint whose bound property is not enabled for this line stays put while the rest
        // of the line moves.
        if (this.headPointProperty.IsEnabled(this.dataLine))
        {
            DrawingPoint.Move(this.dataLine.HeadPoint, vector, beginDragPoint);
        }

        if (this.endPointProperty.IsEnabled(this.dataLine))
        {
            DrawingPoint.Move(this.dataLine.EndPoint, vector, beginDragPoint);
        }
    }

    public override bool ContainsPoint(IProjection projection, System.Drawing.Point point)
    {
        var p = new Point2D(point.X, point.Y);
        // A hit needs both cached endpoints and a point within the 5 passed to
        // Routines2D.DoesPointExistInLine of the segment between them.
        return points.Count == 2 && Routines2D.DoesPointExistInLine(points[0],
                                                                    points[1], p, 5);
    }

    public override void Draw3D(GraphicsInfo info)
    {
        if (this.dataLine.HeadPoint != null && this.dataLine.EndPoint != null)
        {
            DrawingSupport.ColorMaterial3D(System.Drawing.Color.Black);
            DrawingSupport.Brush3D(System.Drawing.Color.Black);
            DrawingSupport.Pen3D(System.Drawing.Drawing2D.DashStyle.Solid, this.LineWidth + this.GetThickness(info),
                                     System.Drawing.Color.Black);

            var headPoint = new Point3D();
            var endPoint = new Point3D();

            // Clearing first leaves exactly the two current endpoints after every draw that finds
            // both points.
            points.Clear();

            // GetScaled3DPoint stores screen X in X and screen Y in Z, which is why the line is
            // drawn from the X and Z components.
            this.GetScaled3DPoint(info.Projection, dataLine.HeadPoint.GetPoint3D(), ref headPoint);

            this.GetScaled3DPoint(info.Projection, dataLine.EndPoint.GetPoint3D(), ref endPoint);

            points.Add(new Point2D(headPoint.X, headPoint.Z));
            points.Add(new Point2D(endPoint.X, endPoint.Z));

            info.Graphics.DrawLine(new System.Drawing.Pen(System.Drawing.Color.Black,
                                                          this.LineWidth + this.GetThickness(info)),
                                   new System.Drawing.PointF((float)headPoint.X, (float)headPoint.Z),
                                   new System.Drawing.PointF((float)endPoint.X, (float)endPoint.Z));
        }
    }

    public override void DrawLabel(GraphicsInfo info)
    {
        // Like Draw3D, a line missing either point gets no label.
        if (this.dataLine.HeadPoint == null || this.dataLine.EndPoint == null)
        {
            return;
        }

        var headPoint = new Point3D();
        var endPoint = new Point3D();
        this.GetScaled3DPoint(info.Projection, dataLine.HeadPoint.GetPoint3D(), ref headPoint);

        this.GetScaled3DPoint(info.Projection, dataLine.EndPoint.GetPoint3D(), ref endPoint);
        // Convert.ToInt32 rounds halves to the nearest even integer. For example, X values 10 and
        // 15 give 12.5, which becomes 12.
        var centerPoint = new System.Drawing.Point(Convert.ToInt32((headPoint.X + endPoint.X) / 2),
                                                   Convert.ToInt32((headPoint.Z + endPoint.Z) / 2));

        var name = this.dataLine.Name;
        DrawingSupport.DrawLabelAtPoint(info, centerPoint, name, System.Drawing.Brushes.Black,
                                            System.Drawing.Brushes.White,
                                            System.Drawing.Brushes.Black);
    }
}
