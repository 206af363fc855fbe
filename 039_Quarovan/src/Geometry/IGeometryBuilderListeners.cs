using System.Collections.Generic;


namespace Quarovan.Geometry
{
    /// <summary>
    /// The <see cref="IGeometryBuilderListeners"/> interface.
    /// </summary>
    public interface IGeometryBuilderListeners
    {
        /// <summary>
        /// Creates a new geometry object, returns whether the object was created.
        /// </summary>
        bool CreateGeometryObject(List<IGeometryObject> geometryList, IGeometryObject identifierObject);

        /// <summary>
        /// Deletes the geometry listener objects.
        /// </summary>
        void DeleteGeometryListenerObjects(List<IGeometryObject> aGeometryList);

        /// <summary>
        /// Updates the geometry objects.
        /// </summary>
        void UpdateGeometryObject(object aSender);

        /// <summary>
        /// Reassigns the model objects.
        /// </summary>
        void ReassignModelObjects(IGeometryObject aSender, IGeometryObject aReassignmentObject);

        /// <summary>
        /// Re-numbers the objects.
        /// </summary>
        void ReNumberObjects(System.Type aObjectType, ref long aStartIndex);

        /// <summary>
        /// Determines whether a geometry point is valid, returns whether the point is valid.
        /// </summary>
        bool IsGeometryPointValid(GeometryPoint pointToBeValidated, string property);

        /// <summary>
        /// Adds the point.
        /// </summary>
        bool AddPoint(GeometryPoint addedPoint, IGeometryObject hilightedObject);

        /// <summary>
        /// Updates the geometry bounds.
        /// </summary>
        void UpdateGeometryBounds();        
    }
}
