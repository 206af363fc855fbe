using System.Collections.Generic;
using System.Drawing;
using Quarovan.Mathematics;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Interface for different shapes in drawing
    /// </summary>
    public interface IShape
    {
        /// <summary>
        /// Gets and sets the data object.
        /// </summary>
        object DataObject { get; set; }

        /// <summary>
        /// Gets the layer.
        /// </summary>
        int Layer { get; }

        /// <summary>
        /// Check for containing given point
        /// </summary>
        /// <param name="projection"> The projection </param>
        /// <param name="point"> point in screen coordinates</param>
        /// <returns>True if this object is located at given point</returns>
        bool ContainsPoint(IProjection projection, Point point);
        /// <summary>
        /// Moves this object
        /// </summary>
        /// <param name="projection"> The projection </param>
        /// <param name="startPosition">position in world units where the move starts</param>
        /// <param name="worldSize">moving object size in world units</param>
        void Move(IProjection projection, Point2D startPosition, SizeF worldSize);
        /// <summary>
        /// Begin the move action.
        /// </summary>
        /// <param name="projection"> The projection </param>
        /// <param name="startPosition">The start position</param>
        void BeginMove(IProjection projection, Point2D startPosition);

        /// <summary>
        /// Method to get the <see cref="CardinalDirection"/> on the edge containing this point.
        /// </summary>
        /// <param name="point">the point to check</param>
        /// <returns>the <see cref="CardinalDirection"/></returns>
        CardinalDirection GetCardinalDirectionOnEdgeContainingPoint(Point point);
        /// <summary>
        /// Finalize the move action.
        /// </summary>
        /// <param name="projection"> The projection </param>
        /// <param name="startPosition">The start position</param>
        /// <param name="worldSize">The world size</param>
        void EndMove(IProjection projection, Point2D startPosition, SizeF worldSize);
        /// <summary>
        /// Check whether the dropObject allow to be dropped here
        /// </summary>
        /// <param name="data">the object to drop</param>
        /// <returns></returns>
        bool AllowDrop(object data);
        /// <summary>
        /// Handling a drop event
        /// </summary>
        /// <param name="data">the object to drop</param>
        void Drop(object data);
        /// <summary>
        /// Draw graphics
        /// </summary>
        /// <param name="info">The <see cref="GraphicsInfo"/></param>
        void Draw(GraphicsInfo info);
        /// <summary>
        /// Draw the label
        /// </summary>
        /// <param name="info">The <see cref="GraphicsInfo"/></param>
        void DrawLabel(GraphicsInfo info);
        /// <summary>
        /// Gets the extends of the shape
        /// </summary>
        /// <param name="projection">The <see cref="IProjection"/></param>
        /// <returns>the extends</returns>
        Rectangle? GetExtents(IProjection projection);

        /// <summary>
        /// Gets the data items at the point.
        /// </summary>
        /// <param name="point"> The mouse point </param>
        /// <param name="projection"> The projection </param>
        /// <returns>The data items at the point</returns>
        public IEnumerable<object> DataItemAt(Point point, Projection projection);
    }
}
