/*
 * Copies one source geometry into a target object and reports which geometry type it handles.
 */
using DotSpatial.Topology;

namespace Quarovan.Standard.Maps
{
    public interface IShapeImporter
    {
        void ImportShapeGeometry(IBasicGeometry geometry, object target);
        AbstractShapeFileImporter.GeometryTypes GeometryType { get; }
    }
}
