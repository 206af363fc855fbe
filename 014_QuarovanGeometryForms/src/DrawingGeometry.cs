/*
 * Draws the left, right and bottom boundaries of a GeometryData as black lines with hatched strips
 * on their outer side, and lets the user drag each boundary. Draw3D caches where each boundary
 * lands on screen, and ContainsPoint and OnBeginDrag compare the pointer against those cached
 * values. OnBeginDrag records the grabbed boundaries and their starting values, and
 * UpdateDataDragDrop writes moves straight into the data. OnEndDrag then wraps the net change in
 * BeforeChange/AfterChange notifications.
 */
using System;
using Quarovan.Mathematics;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using HatchBrush = System.Drawing.Drawing2D.HatchBrush;
using HatchStyle = System.Drawing.Drawing2D.HatchStyle;

namespace Quarovan.Geometry.Forms;

public class DrawingGeometry : DrawingObject
{
    /// <summary>
    /// These are screen coordinates of the bottom line and of the left and right lines, set by each
    /// Draw3D. Until the first draw they are 0, so hit tests compare against the screen origin.
    /// </summary>
    private int bottom;
    private bool draggingBottom;
    private bool draggingLeft;
    private bool draggingRight;
    private GeometryData geometryData;
    private int left;
    private int right;

    /// <summary>
    /// Boundary values captured at drag start and briefly restored in OnEndDrag, so the change
    /// notification sees the pre-drag state.
    /// </summary>
    private double oldLeft;
    private double oldRight;
    private double oldBottom;

    public DrawingGeometry()
    {
        this.Layer = -5;
    }

    public override void SetDataObject(object dataObject)
    {
        this.geometryData = (GeometryData)dataObject;
    }

    public override object GetDataObject()
    {
        return this.geometryData;
    }

    public override bool ContainsPoint(IProjection projection, System.Drawing.Point screenPoint)
    {
        // A hit is a point near either vertical boundary or the bottom line, within the 3 passed
        // to Routines2D.AreEqual. Only one coordinate is compared per boundary.
        return Routines2D.AreEqual(this.left, screenPoint.X, 3) || Routines2D.AreEqual(this.right, screenPoint.X, 3) ||
               Routines2D.AreEqual(this.bottom, screenPoint.Y, 3);
    }

    public override void OnBeginDrag(IProjection projection, Point3D beginDragDropPoint, bool isIndividualDrag)
    {
        this.draggingLeft = false;
        this.draggingRight = false;
        this.draggingBottom = false;

        var screenPoint = projection.ConvertToScreen(beginDragDropPoint.GetPointXZ());
        // Left is tested first, so when both sides lie within range of the pointer only the left
        // one is dragged.
        if (Routines2D.AreEqual(this.left, screenPoint.X, 3))
        {
            this.draggingLeft = true;
            oldLeft = this.geometryData.Left;
        }
        else if (Routines2D.AreEqual(this.right, screenPoint.X, 3))
        {
            this.draggingRight = true;
            oldRight = this.geometryData.Right;
        }

        // The bottom test is independent of the side tests, so grabbing a corner drags a side and
        // the bottom together.
        if (Routines2D.AreEqual(this.bottom, screenPoint.Y, 3))
        {
            this.draggingBottom = true;
            oldBottom = this.geometryData.Bottom;
        }
    }

    public override void UpdateDataDragDrop(Point3D beginDragPoint, Vector3D vector)
    {
        if (this.draggingLeft)
        {
            // The vector's X moves a side and its Z moves the bottom, each rounded to 3 decimals
            // before being added. For example, an X of 0.1234 adds 0.123.
            this.geometryData.Left += Math.Round(vector.X, 3);
        }
        else if (this.draggingRight)
        {
            this.geometryData.Right += Math.Round(vector.X, 3);
        }

        if (this.draggingBottom)
        {
            this.geometryData.Bottom += Math.Round(vector.Z, 3);
        }
    }

    public override void OnEndDrag(IProjection projection, Point3D aCurrentDragPoint, Vector3D aVect3D)
    {
        if (this.draggingLeft)
        {
            // The data already holds the dragged value, so the saved value is restored silently
            // and BeforeChange is raised against it. The final value is then written silently
            // before AfterChange, and listeners see one change from the pre-drag value to the
            // post-drag value. The right and bottom blocks repeat this.
            var lastChosenValue = this.geometryData.Left;

            DataEventPublisher.InvokeWithoutPublishingEvents(() => { this.geometryData.Left = oldLeft; });

            DataEventPublisher.BeforeChange(this.geometryData, nameof(this.geometryData.Left));
            DataEventPublisher.InvokeWithoutPublishingEvents(() => { this.geometryData.Left = lastChosenValue; });
            DataEventPublisher.AfterChange(this.geometryData, nameof(this.geometryData.Left));
        }

        if (this.draggingRight)
        {
            var lastChosenValue = this.geometryData.Right;

            DataEventPublisher.InvokeWithoutPublishingEvents(() => { this.geometryData.Right = oldRight; });

            DataEventPublisher.BeforeChange(this.geometryData, nameof(this.geometryData.Right));
            DataEventPublisher.InvokeWithoutPublishingEvents(() => { this.geometryData.Right = lastChosenValue; });
            DataEventPublisher.AfterChange(this.geometryData, nameof(this.geometryData.Right));
        }

        if (this.draggingBottom)
        {
            var lastChosenValue = this.geometryData.Bottom;

            DataEventPublisher.InvokeWithoutPublishingEvents(() => { this.geometryData.Bottom = oldBottom; });

            DataEventPublisher.BeforeChange(this.geometryData, nameof(this.geometryData.Bottom));
            DataEventPublisher.InvokeWithoutPublishingEvents(() => { this.geometryData.Bottom = lastChosenValue; });
            DataEventPublisher.AfterChange(this.geometryData, nameof(this.geometryData.Bottom));
        }
    }

    public override void Draw3D(GraphicsInfo info)
    {
        var graphics = info.Graphics;
        var projection = info.Projection;
        var color = System.Drawing.Color.Black;
        var editLinePen = new System.Drawing.Pen(color, this.GetThickness(info));
        var p1 = new Point2D(this.geometryData.Left, this.geometryData.Bottom);
        var pointLeft = projection.ConvertToScreen(p1);
        var p2 = new Point2D(this.geometryData.Right, this.geometryData.Bottom);
        var pointRight = projection.ConvertToScreen(p2);

        // Both projected points share Bottom, so the left point's screen Y stands for the bottom
        // line.
        this.left = pointLeft.X;
        this.right = pointRight.X;
        this.bottom = pointLeft.Y;
        // Alpha 70 of 255 makes the hatch strips see-through.
        var boundaryColor = System.Drawing.Color.FromArgb(70, 0, 0, 0);
        var fillColor = System.Drawing.Color.FromArgb(70, 255, 255, 255);
        var bounds = new HatchBrush(HatchStyle.Percent05, boundaryColor, fillColor);
        // A side is drawn only when its screen X falls inside the visible clip. Its line runs from
        // the bottom up to the clip's top edge, with a hatched strip 20 units wide outside it, so
        // a left line at x = 100 gets a strip over x 80 to 100.
        if (pointLeft.X >= graphics.VisibleClipBounds.Left && pointLeft.X <= graphics.VisibleClipBounds.Right)
        {
            var boundaryEndLeft =
                new System.Drawing.PointF(pointLeft.X, graphics.VisibleClipBounds.Top);
            graphics.DrawLine(editLinePen, pointLeft, boundaryEndLeft);
            var boundaryLeft = new[]
                               {
                                   pointLeft, boundaryEndLeft,
                                   new System.Drawing.PointF(boundaryEndLeft.X - 20, boundaryEndLeft.Y),
                                   new System.Drawing.PointF(pointLeft.X - 20, pointLeft.Y)
                               };
            graphics.FillPolygon(bounds, boundaryLeft);
        }

        if (pointRight.X >= graphics.VisibleClipBounds.Left && pointRight.X <= graphics.VisibleClipBounds.Right)
        {
            var boundaryEndRight = new System.Drawing.PointF(pointRight.X, graphics.VisibleClipBounds.Top);
            graphics.DrawLine(editLinePen, pointRight, boundaryEndRight);
            var boundaryRight = new[]
                                {
                                    pointRight, boundaryEndRight,
                                    new System.Drawing.PointF(boundaryEndRight.X + 20, boundaryEndRight.Y),
                                    new System.Drawing.PointF(pointRight.X + 20, pointRight.Y)
                                };
            graphics.FillPolygon(bounds, boundaryRight);
        }

        // The bottom line is drawn when its screen Y lies inside the visible clip. Its strip is 20
        // units deep below the line and reaches 20 units past each side, so it meets the side
        // strips at the corners.
        if (pointRight.Y >= graphics.VisibleClipBounds.Top && pointRight.Y <= graphics.VisibleClipBounds.Bottom)
        {
            graphics.DrawLine(editLinePen, pointLeft, pointRight);
            var boundaryBottom = new[]
                                 {
                                     new System.Drawing.PointF(pointLeft.X - 20, pointLeft.Y),
                                     new System.Drawing.PointF(pointRight.X + 20, pointRight.Y),
                                     new System.Drawing.PointF(pointRight.X + 20, pointRight.Y + 20),
                                     new System.Drawing.PointF(pointLeft.X - 20, pointLeft.Y + 20)
                                 };
            graphics.FillPolygon(bounds, boundaryBottom);
        }
    }

    /// <summary>
    /// No label is drawn for these boundaries.
    /// </summary>
    public override void DrawLabel(GraphicsInfo info)
    {
    }
}
