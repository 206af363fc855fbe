using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Event when shape is changed (moved, resized, created, deleted).
    /// </summary>
    public class ShapeEventArgs : System.EventArgs
    {
        /// <summary>
        /// Create new event.
        /// </summary>
        /// <param name="shape">Changed shape</param>
        /// <param name="action">Action on the shape</param>
        public ShapeEventArgs(IShape shape, ShapeAction action)            
        {
            this.Shape = shape;
            this.Action = action;
        }

        /// <summary>
        /// Create new event for Create action.
        /// </summary>
        /// <param name="shape">Changed shape</param>
        /// <param name="action">Action on the shape</param>   
        /// <param name="worldPoint">Point on the shape in world coordinates</param>  
        public ShapeEventArgs(IShape shape, ShapeAction action, PointF worldPoint)
        {
            this.Shape = shape;
            this.Action = action;
            this.Point = worldPoint;
        }

        /// <summary>
        /// Shape that changed.
        /// </summary>
        public IShape Shape { get; }

        /// <summary>
        /// Action on the shape
        /// </summary>
        public ShapeAction Action { get; }

        /// <summary>
        /// Point on the shape in world coordinates
        /// </summary>
        public PointF Point { get; }
    }

    /// <summary>
    /// Event when shapes are changed (shown, hidden).
    /// </summary>
    public class ShapesEventArgs : System.EventArgs
    {
        /// <summary>
        /// Creates new event
        /// </summary>
        /// <param name="shapes">Changed shapes.</param>
        public ShapesEventArgs(IShape[] shapes)
        {
            this.Shapes = shapes;
        }

        /// <summary>
        /// Creates new event with coordinate system and point
        /// </summary>
        /// <param name="mousePosition">Mouse position in client ocrdinates</param>
        /// <param name="coordinateSystem">Coordinate system.</param>
        /// <param name="shapes">Changed shapes.</param>
        public ShapesEventArgs(Point mousePosition, Projection coordinateSystem, IShape[] shapes)
        {
            this.Shapes = shapes;
            this.MousePosition = mousePosition;
            this.Projection = coordinateSystem;
        }

        /// <summary>
        /// Changed shapes.
        /// </summary>
        public IShape[] Shapes { get; }

        /// <summary>
        /// Mouse position
        /// </summary>
        public Point MousePosition { get; }

        /// <summary>
        /// Coordinate system.
        /// </summary>
        public Projection Projection { get; }
    }

    /// <summary>
    /// Shape comparer to sort shapes in SpatialEditor
    /// </summary>
    public class ShapeComparer : IComparer<IShape>
    {
        /// <summary>
        /// Coordinate system
        /// </summary>
        public IProjection CoordinateSystem { get; set; }

        /// <summary>
        /// Hovered shapes
        /// </summary>
        public List<IShape> HoveredShapes { get; set; }

        /// <summary>
        /// Selected shapes
        /// </summary>
        public List<IShape> SelectedShapes { get; set; }

        /// <summary>
        /// Compare two objects
        /// </summary>
        /// <param name="x">Shape 1</param>
        /// <param name="y">Shape 2</param>
        /// <returns></returns>
        public int Compare(IShape x, IShape y)
        {
            // Layers sort in descending order, so a shape with a higher Layer comes first;
            // swapping the sign reverses the drawing and hit order of every layer.
            int result = -x.Layer.CompareTo(y.Layer);
            if (result == 0)
            {
                // The layer is the same, compare sizes
                var sizeX = x.GetExtents(this.CoordinateSystem)?.Width * x.GetExtents(this.CoordinateSystem)?.Height ?? 0;
                var sizeY = y.GetExtents(this.CoordinateSystem)?.Width * y.GetExtents(this.CoordinateSystem)?.Height ?? 0;
                // Larger shapes come first within a layer, so a small shape placed later is not
                // covered by a larger one that spans it.
                result = -sizeX.CompareTo(sizeY);
            }
            // A null HoveredShapes skips this step and leaves the result as it is; an empty list
            // never decides the order.
            if (result == 0 && this.HoveredShapes != null)
            {
                // The size is the same, compare hovering
                var hoveredX = this.HoveredShapes.Contains(x);
                var hoveredY = this.HoveredShapes.Contains(y);
                // False sorts before true, so hovered shapes come after unhovered ones of the same
                // layer and size.
                result = hoveredX.CompareTo(hoveredY);
            }
            if (result == 0 && this.SelectedShapes != null)
            {
                // Not hovering, compare selection
                var selectedX = this.SelectedShapes.Contains(x);
                var selectedY = this.SelectedShapes.Contains(y);
                // Selected shapes come after unselected ones, but only when the layer, size and
                // hover state are all tied.
                result = selectedX.CompareTo(selectedY);
            }
            if (result == 0)
            {
                // Compare hashcode to define some stable order
                result = x.GetHashCode().CompareTo(y.GetHashCode());
            }
            return result;
        }
    }
}
