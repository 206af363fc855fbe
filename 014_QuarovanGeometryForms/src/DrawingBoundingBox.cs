/*
 * Projects a world-space rectangle to the screen and reports that screen rectangle as its extents.
 * It also traces the rectangle's four edges with a Transparent pen whose width follows
 * GetThickness. GetScreenRectangle does the projection and is shared by Draw3D and GetExtents.
 */
using System;
using System.Drawing;
using Quarovan.Mathematics;
using Quarovan.Standard.Forms;

namespace Quarovan.Geometry.Forms;

/// <summary>
/// Draws a rectangle representing a bounding box.
/// </summary>
public class DrawingBoundingBox : DrawingObject
{
    private Rectangle dataObject;

    /// <summary>
    /// Sets the data object.
    /// </summary>
    /// <param name="aDataObject"></param>
    public override void SetDataObject(object aDataObject)
    {
        // Only a boxed Rectangle is accepted: any other type throws InvalidCastException, and null
        // throws NullReferenceException on unboxing.
        this.dataObject = (Rectangle)aDataObject;
    }

    /// <summary>
    /// Gets the data object.
    /// </summary>
    /// <returns></returns>
    public override object GetDataObject()
    {
        return this.dataObject;
    }

    /// <summary>
    /// Draw the rectangle.
    /// </summary>
    public override void Draw3D(GraphicsInfo info)
    {
        var screenRectangle = this.GetScreenRectangle(info.Projection);

        // Corners run clockwise from top-left, so the four DrawLine calls close the outline back
        // at p1.
        var p1 = new System.Drawing.Point(screenRectangle.Left, screenRectangle.Top);
        var p2 = new System.Drawing.Point(screenRectangle.Right, screenRectangle.Top);
        var p3 = new System.Drawing.Point(screenRectangle.Right, screenRectangle.Bottom);
        var p4 = new System.Drawing.Point(screenRectangle.Left, screenRectangle.Bottom);

        var color = System.Drawing.Color.Transparent;
        info.Graphics.DrawLine(new System.Drawing.Pen(color, this.GetThickness(info)), p1, p2);
        info.Graphics.DrawLine(new System.Drawing.Pen(color, this.GetThickness(info)), p2, p3);
        info.Graphics.DrawLine(new System.Drawing.Pen(color, this.GetThickness(info)), p3, p4);
        info.Graphics.DrawLine(new System.Drawing.Pen(color, this.GetThickness(info)), p4, p1);
    }

    /// <inheritdoc />
    public override Rectangle? GetExtents(IProjection projection)
    {
        return GetScreenRectangle(projection);
    }

    private Rectangle GetScreenRectangle(IProjection projection)
    {
        // The second corner sits Height below Top in world coordinates, so world Z is taken to
        // increase upward.
        var pointOne = new Point2D(this.dataObject.Left, this.dataObject.Top);
        var pointTwo = new Point2D(this.dataObject.Right, this.dataObject.Top - this.dataObject.Height);
        var screenOne = projection.ConvertToScreen(pointOne);
        var screenTwo = projection.ConvertToScreen(pointTwo);
        // The rectangle is anchored at the projected left-top corner, and its size is the absolute
        // screen distance between the two corners. For example, corners at (10, 20) and (60, 80)
        // give a 50 by 60 rectangle at (10, 20).
        var width = Math.Abs(screenOne.X - screenTwo.X);
        var height = Math.Abs(screenOne.Y - screenTwo.Y);
        var screenRectangle = new Rectangle(screenOne, new System.Drawing.Size(width, height));
        return screenRectangle;
    }
}
