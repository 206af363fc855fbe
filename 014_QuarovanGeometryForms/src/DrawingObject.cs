using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Quarovan.Mathematics;
using Quarovan.Standard.Forms;

namespace Quarovan.Geometry.Forms;

/// <summary>
/// Base class representing a drawing object or element on the spatial editor.
/// </summary>
public class DrawingObject : IDrawingObject, IShape
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DrawingObject"/> class.
    /// </summary>
    public DrawingObject()
    {
        this.IsVisible = true;
        this.Layer = 0;
        this.Selected = false;
        this.HasBeenUpdated = false;
        this.Name = null;
    }

    public bool IsVisible
    {
        get;
        set;
    }

    /// <summary>
    /// Returns whether this instance can be selected for resizing.
    /// </summary>
    public virtual bool CanResize => false;

    public virtual bool Selected
    {
        get;
        set;
    }

    /// <summary>Gets the tool tip.</summary>
    /// <value>The tool tip.</value>
    public string ToolTip => this.Name;

    /// <summary>Gets or sets the name.</summary>
    /// <value>The name.</value>
    public string Name { get; set; }

    public bool HasBeenUpdated
    {
        get;
        set;
    }

    /// <summary>
    /// No setter, so this stays false unless a subclass overrides it.
    /// </summary>
    public virtual bool IsDragableOnReslultMode { get; }

    public virtual int Layer { get; set; }

    /// <summary>
    /// Gets or sets the data object.
    /// </summary>
    /// <value>The data object.</value>
    public object DataObject
    {
        get => GetDataObject();
        set => SetDataObject(value);
    }

    /// <summary>
    /// Gets the scaled 3d point. This is used when projecting a one dimensional coordinate into
    /// a (x,z) plane in a 3D spatial editor.
    /// </summary>
    /// <param name="projection"></param>
    /// <param name="aOrginalPoint">This method is used to transform a one dimensional coordinate
    /// onto a 3D spatial editor.</param>
    /// <returns></returns>
    public Point3D GetScaled3DPoint(IProjection projection, Point3D aOrginalPoint)
    {
        // Projects the X/Z plane to screen and stores screen Y in Z, with Y always 0. Every
        // drawing object relies on this layout.
        var worldPoint = projection.ConvertToScreen(aOrginalPoint.GetPointXZ());
        return new Point3D(worldPoint.X, 0, worldPoint.Y);
    }

    /// <summary>
    /// Gets the screen point.
    /// </summary>
    /// <param name="projection"></param>
    /// <param name="orginalPoint"></param>
    /// <returns></returns>
    public Point3D GetScreenPoint(IProjection projection, Point2D orginalPoint)
    {
        var worldPoint = projection.ConvertToScreen(orginalPoint);
        return new Point3D(worldPoint.X, 0, worldPoint.Y);
    }

    public Point3D GetScreenPoint(IProjection projection, Point3D orginalPoint)
    {
        var worldPoint = projection.ConvertToScreen(orginalPoint.GetPointXZ());
        return new Point3D(worldPoint.X, 0, worldPoint.Y);
    }

    public Point3D GetScreenPoint(IProjection projection, double x, double z)
    {
        var point = projection.ConvertToScreen(new Point2D(x, z));
        return new Point3D(point.X, 0, point.Y);
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>
    /// A string that represents the current object.
    /// </returns>
    public override string ToString()
    {
        // Falls back to the type name when GetDataObject returns null, which is the base behaviour.
        var dataObject = DataObject;
        if (dataObject == null)
        {
            return base.ToString();
        }

        var name = dataObject.ToString();
        foreach (var attribute in dataObject.GetType().GetCustomAttributes(false))
        {
            if (attribute is DescriptionAttribute descriptionAttribute)
            {
                // Each Description attribute is prepended, so the last attribute found ends up
                // first.
                name = descriptionAttribute.Description + " " + name;
            }
        }

        return name;
    }

    /// <summary>
    /// Draws the specified draw info.
    /// </summary>
    /// <param name="info">DrawInfo interface.</param>
    public virtual void Draw3D(GraphicsInfo info)
    {
    }

    /// <summary>
    /// Sets the data object.
    /// </summary>
    /// <param name="aDataObject"></param>
    public virtual void SetDataObject(object aDataObject)
    {
    }

    /// <summary>
    /// Gets the data object.
    /// </summary>
    /// <returns></returns>
    public virtual object GetDataObject()
    {
        return null;
    }

    /// <summary>
    /// Updates the data drag drop.
    /// </summary>
    /// <param name="aVect3D"></param>
    /// <param name="aDraggedObjects"></param>
    public virtual void UpdateDataDragDrop(Vector3D aVect3D, List<IDrawingObject> aDraggedObjects)
    {
    }

    public virtual void UpdateDataDragDrop(Point3D aBeginDragPoint, Vector3D vector)
    {
    }

    /// <summary>
    /// This method is called when the use begins to drag the item.
    /// </summary>
    public virtual void OnBeginDrag(IProjection projection, Point3D aBeginDragDropPoint, bool isIndividualDrag)
    {
    }

    /// <summary>
    /// Gets cardinal direction.
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public virtual CardinalDirection GetCardinalDirectionOnEdgeContainingPoint(System.Drawing.Point point)
    {
        return CardinalDirection.None;
    }

    /// <summary>Called when [dragging].</summary>
    /// <param name="projection"></param>
    /// <param name="aCurrentDragPoint">A current drag point.</param>
    /// <param name="aVect3D">A vect3 d.</param>
    public virtual void OnDragging(IProjection projection, Point3D aCurrentDragPoint, Vector3D aVect3D)
    {
    }

    /// <summary>Called when [end drag].</summary>
    /// <param name="projection"></param>
    /// <param name="aCurrentDragPoint">A current drag point.</param>
    /// <param name="aVect3D">A vect3 d.</param>
    public virtual void OnEndDrag(IProjection projection, Point3D aCurrentDragPoint, Vector3D aVect3D)
    {
    }

    public virtual bool CheckHitForSelection(IProjection projection, Point3D point, double tolerance)
    {
        // Only GeometryObject data can be hit through this path. Any other data is never selected
        // here.
        return this.GetDataObject() is GeometryObject geometryObject && geometryObject.ContainsPoint(point, tolerance);
    }

    /// <summary>
    /// Gets the size of the standard.
    /// </summary>
    /// <param name="aDraw3DInterface">A draw3 d interface.</param>
    /// <param name="aPoint3D">A point3 d.</param>
    /// <returns></returns>
    public virtual double GetStandardSize(object aDraw3DInterface, Point3D aPoint3D)
    {
        return DrawingSupport.GetStandardSize(aDraw3DInterface, aPoint3D.X, aPoint3D.Y, aPoint3D.Z);
    }

    /// <summary>
    /// Same projection as the returning overload, written through the ref parameter instead.
    /// </summary>
    public void GetScaled3DPoint(IProjection projection, Point3D aOrginalPoint, ref Point3D aPointTobeScaled)
    {
        var worldPoint = projection.ConvertToScreen(aOrginalPoint.GetPointXZ());
        aPointTobeScaled = new Point3D(worldPoint.X, 0, worldPoint.Y);
    }

    /// <summary>
    /// Get a scaled X point (the (x,z) projection maps a one dimensional coordinate to
    /// (x,z) system).
    /// </summary>
    /// <param name="projection"></param>
    /// <param name="aOrginalCordinate"></param>
    /// <returns></returns>
    public double GetScaledXPoint(IProjection projection, double aOrginalCordinate)
    {
        // Z is fixed at 0, so only the X result is meaningful.
        var point = projection.ConvertToScreen(new Point2D(aOrginalCordinate, 0));
        return point.X;
    }

    public virtual bool ContainsPoint(IProjection projection, System.Drawing.Point point)
    {
        var worldPoint = projection.ConvertToWorld(point);
        var point3D = new Point3D(worldPoint.X, 0, worldPoint.Y);
        // A 3-pixel tolerance converted into world units. Only the width is used as the tolerance.
        var size = projection.ConvertToWorld(new Size(3, 3));
        return CheckHitForSelection(projection, point3D, size.Width);
    }

    public virtual Rectangle? GetExtents(IProjection projection)
    {
        if (this.GetDataObject() is GeometryObject geometryObject)
        {
            var geometryData = geometryObject.GetGeometryBounds();

            if (geometryData != null)
            {
                // A 2% margin on each side. Example: a width of 100 adds 2 at both the left and
                // the right.
                var distanceX =
                    0.02 * Math.Abs(geometryData.Right - geometryData.Left);

                var distanceZ =
                    0.02 * Math.Abs(geometryData.Top - geometryData.Bottom);

                var leftTop = new Point2D(geometryData.Left - distanceX, geometryData.Top + distanceZ);

                var rightBottom = new Point2D(geometryData.Right + distanceX, geometryData.Bottom - distanceZ);

                var screenPointLeftTop = projection.ConvertToScreen(leftTop);

                var screenPointRightBottom = projection.ConvertToScreen(rightBottom);

                // The width and height are not made absolute, so a projection that flips an axis
                // gives a negative size.
                return new Rectangle(screenPointLeftTop.X,
                                     screenPointLeftTop.Y,
                                     screenPointRightBottom.X - screenPointLeftTop.X,
                                     screenPointRightBottom.Y - screenPointLeftTop.Y);
            }
        }

        return null;
    }

    public virtual void Draw(GraphicsInfo info)
    {
        Draw3D(info);
    }

    public virtual void DrawLabel(GraphicsInfo info)
    {
    }

    /// <summary>
    /// Each move step updates the model first and then runs the OnDragging hook, with world Y
    /// mapped into Z.
    /// </summary>
    public virtual void Move(IProjection projection, Point2D startPosition, SizeF worldSize)
    {
        var beginPoint = new Point3D(startPosition.X, 0, startPosition.Y);
        var vector = new Vector3D(worldSize.Width, 0, worldSize.Height);
        UpdateDataDragDrop(beginPoint, vector);
        OnDragging(projection, beginPoint, vector);
    }

    public virtual void BeginMove(IProjection projection, Point2D startPosition)
    {
        var beginPoint = new Point3D(startPosition.X, 0, startPosition.Y);
        OnBeginDrag(projection, beginPoint, true);
    }

    public virtual void EndMove(IProjection projection, Point2D startPosition, SizeF worldSize)
    {
        var beginPoint = new Point3D(startPosition.X, 0, startPosition.Y);
        var vector = new Vector3D(worldSize.Width, 0, worldSize.Height);
        // The vector handed to OnEndDrag is the total offset from startPosition; overrides that
        // move data at this point apply it as such.
        OnEndDrag(projection, beginPoint, vector);
    }

    public virtual bool AllowDrop(object data)
    {
        return false;
    }

    public virtual void Drop(object data)
    {
    }

    public virtual IEnumerable<object> DataItemAt(System.Drawing.Point point, Projection projection)
    {
        return null;
    }

    /// <summary>
    /// A selected state takes precedence over hovered.
    /// </summary>
    protected virtual int GetThickness(GraphicsInfo info)
    {
        if (info.Selected)
        {
            return 3;
        }

        if (info.Hovered)
        {
            return 2;
        }

        return 1;
    }
}
