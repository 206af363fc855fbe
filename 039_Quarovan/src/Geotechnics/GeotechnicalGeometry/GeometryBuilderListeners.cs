using System;
using System.Collections.Generic;
using Quarovan.Geometry;

namespace Quarovan.Geotechnics.GeotechnicalGeometry
{
    /// <summary>
    /// Distinguishes stability geometry from geotechnics geometry; the numeric values are explicit
    /// and are part of the enum.
    /// </summary>
    public enum GeometryType
    {
        /// <summary>
        /// The Stability geometry type
        /// </summary>
        Stability = 0,
        /// <summary>
        /// The Geotechnics geometry type
        /// </summary>
        GeoTechnics = 1
    }

    /// <summary>
    /// Specifies the type of geometry item
    /// </summary>
    public enum BasicGeometryType
    {
        /// <summary>
        /// GeometryNone type
        /// </summary>
        None = 0,
        /// <summary>
        /// GeometryPoint type
        /// </summary>
        GeometryPoint = 1,
        /// <summary>
        /// GeometryCurve type
        /// </summary>
        GeometryCurve = 2,
        /// <summary>
        /// GeometrySurface type
        /// </summary>
        GeometrySurface = 3
    }

    public interface IGeometryBuilderListeners
    {
        bool CreateGeometryObject(List<IGeometryObject> geometryList, IGeometryObject identifierObject);

        void DeleteGeometryListenerObjects(List<IGeometryObject> aGeometryList);

        void UpdateGeometryObject(object aSender);

        void ReassignModelObjects(IGeometryObject aSender, IGeometryObject aReassignmentObject);

        /// <summary>
        /// aStartIndex is passed by reference, so numbering can continue across successive calls
        /// for different object types.
        /// </summary>
        void ReNumberObjects(Type aObjectType, ref long aStartIndex);

        /// <summary>
        /// Returns whether the point is acceptable for the named property.
        /// </summary>
        bool IsGeometryPointValid(GeometryPoint pointToBeValidated, string property);

        /// <summary>
        /// Returns whether the point was added; hilightedObject is the object currently highlighted
        /// when the point is added.
        /// </summary>
        bool AddPoint(GeometryPoint addedPoint, IGeometryObject hilightedObject);

        /// <summary>
        /// Asks listeners to recompute the overall geometry extent.
        /// </summary>
        void UpdateGeometryBounds();
    }
}
