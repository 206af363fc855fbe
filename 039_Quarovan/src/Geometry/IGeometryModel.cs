/*
 * Declares what a geometry model offers: creating an object from points and a type, deleting
 * objects, handling dragging and its end, and renumbering.
 */
using System.Collections.Generic;
using Quarovan.Mathematics;


namespace Quarovan.Geometry
{
    /// <summary>
    /// The <see cref="IGeometryModel"/> interface.
    /// </summary>
    public interface IGeometryModel
    {
        void CreateGeometryObject(List<Point3D> points, object aObjectType);
        void DeleteGeometryObjects(List<object> aGeoDataObject);
        void DragDropEnd(object aSender);
        void OnDragging(object aSender);
        void RenumberGeometryObjects();
    }
}
