/*
 * Upgrades loaded StabilityDikeLocationInfo objects by filling their empty surface lines from
 * their stability model. CanHandle accepts only that type, and the per-property overload accepts
 * nothing. The property and object handlers and SetVersion do nothing, so all the work is in
 * Upgrade.
 */
using Quarovan.DeltaModel;
using Quarovan.Geometry;
using Quarovan.Standard.IO.Xml;

namespace Quarovan.Stability
{
    public class StabilityDikeLocationXmlHandler : IXmlHandler
    {
        public bool CanHandle(System.Type type, string property)
        {
            return false;
        }

        public bool CanHandle(System.Type type)
        {
            return type == typeof(StabilityDikeLocationInfo);
        }

        public System.Type GetFormerPropertyType(System.Type type, string property)
        {
            return null;
        }

        public void Handle(object target, string property, object value, object[] objects)
        {
        }

        public void HandleObject(object target, object value)
        {
        }

        public void SetVersion(string version)
        {
        }

        public void Upgrade(object[] target)
        {
            foreach (var o in target)
            {
                if (o is StabilityDikeLocationInfo)
                {
                    StabilityDikeLocationInfo location = (StabilityDikeLocationInfo)o;

                    // Both fills need the model's SurfaceLine2. A surface line that already has
                    // points is kept, so only lines with zero points are replaced: the schematized
                    // one by the model's SurfaceLine2 and the plain one by its Geometry.
                    if (location.StabilityModel != null && location.StabilityModel.SurfaceLine2 != null)
                    {
                        if (location.SchematizedSurfaceLine.Geometry.Points.Count == 0)
                        {
                            location.SchematizedSurfaceLine = location.StabilityModel.SurfaceLine2;
                        }

                        if (location.SurfaceLine.Points.Count == 0)
                        {
                            location.SurfaceLine = location.StabilityModel.SurfaceLine2.Geometry;
                        }
                    }
                }
            }
        }
    }
}
