using Quarovan.Mathematics;
using System.Collections.Generic;

namespace Quarovan.Geotechnics
{
    public interface IGeometryModel
    {
        /// <summary>
        ///  Create a geometry object based on the 3D global points and the object type.
        /// </summary>
        /// <param name="points"> The points in 3D space. </param>
        /// <param name="aObjectType"> An object that specifies the type of the object </param>
        void CreateGeometryObject(List<Point3D> points, object aObjectType);

        /// <summary>
        /// Removes the given geometry objects from the model.
        /// </summary>
        void DeleteGeometryObjects(List<object> aGeoDataObject);
        void DragDropEnd(object aSender);
        void OnDragging(object aSender);

        /// <summary>
        /// Processes an object that is being created.
        /// </summary>
        /// <param name="TopPoint"> An object that is being created </param>
        /// <param name="aIs2dPoint"> flag to define if the clicked point is 2dPoint or 3d </param>
        /// <param name="aIsNearestToppoint"> flag to define if the nearest top point is used </param>
        void CreatingGeometryObject(ref object TopPoint, bool aIs2dPoint, bool aIsNearestToppoint);
        
        void RenumberGeometryObjects();
    }
}
