/*
 * Describes a shape that can be drawn in 3D, bound to a data object, hit-tested and dragged. Drag
 * callbacks receive the current projection, a 3D point and a displacement vector.
 */
using Quarovan.Mathematics;
using Quarovan.Standard.Forms;
using System.Collections.Generic;

namespace Quarovan.Geometry.Forms
{
    public interface IDrawingObject : IShape
    {
        string Name { get; set; }
        bool IsVisible { get; set; }
        bool HasBeenUpdated { get; set; }
        /// <summary>
        /// Read-only, so each drawing object decides for itself whether it may be dragged in result
        /// mode.
        /// </summary>
        bool IsDragableOnReslultMode { get; }
        void Draw3D(GraphicsInfo info);
        void SetDataObject(object aDataObject);
        object GetDataObject();
        /// <summary>
        /// Takes the whole set of objects being dragged together, not only this one.
        /// </summary>
        void UpdateDataDragDrop(Vector3D aVect3D, List<IDrawingObject> aDraggedObjects);
        void UpdateDataDragDrop(Point3D aBeginDragPoint, Vector3D vector);
        /// <summary>
        /// The last flag tells whether this object is dragged alone rather than as part of a group.
        /// </summary>
        void OnBeginDrag(IProjection projection, Point3D aBeginDragDropPoint, bool isIndividualDrag);
        void OnDragging(IProjection projection, Point3D aCurrentDragPoint, Vector3D aVect3D);
        void OnEndDrag(IProjection projection, Point3D aCurrentDragPoint, Vector3D aVect3D);
        bool CheckHitForSelection(IProjection projection, Point3D aHitPoint, double tolerance);
        double GetStandardSize(object aDraw3DInterface, Point3D aPoint3D);
        /// <summary>
        /// Writes its result back into the ref point instead of returning a new one.
        /// </summary>
        void GetScaled3DPoint(IProjection projection, Point3D aOrginalPoint, ref Point3D aPointTobeScaled);
        double GetScaledXPoint(IProjection projection, double aOrginalCordinate);
    }
}
