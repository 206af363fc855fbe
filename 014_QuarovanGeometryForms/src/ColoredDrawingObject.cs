/*
 * Holds a normal fill and stroke color for a drawing element and turns them into the current 3D
 * drawing state on each call to UpdateCurrentColor. The shorter overloads fill in their missing
 * arguments and end in the five-argument one. That overload picks the fill through
 * SpatialEditorColors.CurrentColor and hands it to setCurrentColor.
 */
using Quarovan.Standard.Forms;

namespace Quarovan.Geometry.Forms;

public class ColoredDrawingObject : DrawingObject
{
    public ColoredDrawingObject(System.Drawing.Color fillColor, System.Drawing.Color strokeColor)
    {
        NormalFillColor = fillColor;

        NormalStrokeColor = strokeColor;
    }

    protected System.Drawing.Color NormalFillColor { get; }

    protected System.Drawing.Color NormalStrokeColor { get; }

    protected System.Drawing.Color UpdateCurrentColor(GraphicsInfo info, bool draggingElement)
    {
        // With one flag, the element being dragged also counts as anything being dragged.
        return UpdateCurrentColor(info, draggingElement, draggingElement);
    }

    protected System.Drawing.Color UpdateCurrentColor(GraphicsInfo info, bool draggingElement,
                                                      bool draggingAnything)
    {
        return this.UpdateCurrentColor(info, draggingElement, draggingAnything, this.NormalFillColor,
                                       this.NormalStrokeColor);
    }

    protected System.Drawing.Color UpdateCurrentColor(GraphicsInfo info, bool draggingElement,
                                                      bool draggingAnything, System.Drawing.Color normalFillColor,
                                                      System.Drawing.Color normalStrokeColor)
    {
        var fillColor = SpatialEditorColors.CurrentColor(info, draggingElement, draggingAnything, normalFillColor);
        // Only the fill is adjusted for the drag state, the stroke color passes through unchanged,
        // and the fill is returned so callers can reuse it.
        this.setCurrentColor(info, fillColor, normalStrokeColor);
        return fillColor;
    }

    protected void setCurrentColor(GraphicsInfo info, System.Drawing.Color fillColor,
                                   System.Drawing.Color strokeColor)
    {
        DrawingSupport.ColorMaterial3D(fillColor);
        DrawingSupport.Brush3D(fillColor);
        DrawingSupport.Pen3D(System.Drawing.Drawing2D.DashStyle.Solid, this.GetThickness(info), strokeColor);
    }
}
