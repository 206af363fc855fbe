using System;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.IO;
using System.Xml;

namespace Quarovan.Stability
{
    /// <summary>
    /// Decides which surface line class to create while a SurfaceLine2 entry is read from XML.
    /// </summary>
    public class SurfaceLineInstanceFactory : IClassInstanceFactory
    {
        /// <summary>
        /// Check if an instance of this factory can create an instance of the passed type.
        /// </summary>
        /// <param name="type">System.Type which is checked</param>
        /// <returns>returns true if an instance of this factory can create an object of the passed Type</returns>
        public bool CanHandle(Type type)
        {
            return type == typeof(SurfaceLine2);
        }

        /// <summary>
        /// Returns a instance of an object for the given type. There is no more data when this method is called.
        /// </summary>
        /// <param name="type">type of the instance that needs be created</param>
        /// <param name="node">xmlNode of the DataStructures that will be read.</param>
        /// <returns>returns a new instance of typeClass</returns>
        public object CreateInstance(Type type, XmlNode node)
        {
            // The presence of this attribute marks data that has its own reading path. Its value
            // is not inspected.
            XmlAttribute attrForceOtherImplementation = node.Attributes[Quarovan.Standard.Reflection.StaticReflection.GetMemberName<SurfaceLine2>(x => x.GeometryMustIncludePoint_Xml)];
            
            // Returning null leaves creation to the reader's default handling.
            if (attrForceOtherImplementation != null)            
                return null;

            return new SurfaceLine();
        }
    }
}
