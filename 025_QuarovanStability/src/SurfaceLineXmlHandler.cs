/*
 * Reads XML data for Location and DikeLocation types, including subclasses, and claims their
 * Surfaceline and SchematizedSurfaceLine properties. HandleObject takes an old-style
 * BaseSurfaceLine value, converts it to the new form with OldSurfaceLineToNewConverter, and
 * assigns it to the matching property. The remaining interface members do nothing.
 */
using System;
using Quarovan.DeltaModel;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Converter;
using Quarovan.Geotechnics.WaternetCreator;
using Quarovan.Standard.IO.Xml;
using Quarovan.Standard.Reflection;

namespace Quarovan.Stability
{
    public class SurfaceLineXmlHandler : IXmlHandler
    {

        public void SetVersion(string version) { }
        public bool CanHandle(Type type)
        {
            // A null type is rejected rather than dereferenced.
            return type != null
                && (type == typeof(Location) || type.IsSubclassOf(typeof(Location)) || type == typeof(DikeLocation) || type.IsSubclassOf(typeof(DikeLocation)));
        }

        public bool CanHandle(Type type, string property)
        {
            if (CanHandle(type))
            {
                // Either property name is accepted for either handled type.
                return property == StaticReflection.GetMemberName<Location>(x => x.Surfaceline)
                       || property == StaticReflection.GetMemberName<DikeLocation>(x => x.SchematizedSurfaceLine);
            }
            return false;
        }

        public void Handle(object target, string property, object value, object[] objects)
        {
        }

        public void HandleObject(object target, object value)
        {
            // Values that are not a BaseSurfaceLine are ignored, and so are targets that match
            // neither type.
            BaseSurfaceLine oldSurfaceline = value as BaseSurfaceLine;
                
            if (oldSurfaceline != null)
            {
                if (target is Location)
                {
                    ((Location)target).Surfaceline = new OldSurfaceLineToNewConverter().Convert(oldSurfaceline);

                }
                else if (target is DikeLocation)
                {
                    ((DikeLocation)target).SchematizedSurfaceLine = new OldSurfaceLineToNewConverter().Convert(oldSurfaceline);
                }

            }
        }

        public Type GetFormerPropertyType(Type type, string property)
        {
            // Returns null for every property.
            return null;
        }

        public void Upgrade(object[] targets)
        {
        }
    }
}
