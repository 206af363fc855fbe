using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Quarovan.Standard.IO.DtoAssembler
{
    /// <summary>
    /// Turns a domain object into an XML element (a data transfer object) and back: each public
    /// read/write property of a simple type is an attribute, named after the property unless a
    /// mapping gives another name (not those marked XmlIgnore, nor those whose accessor fails for
    /// want of an object they depend on, as a layer's on its profile). Derived assemblers add what
    /// the plain properties do not hold.
    /// </summary>
    public class DtoAssembler<T> where T : new()
    {
        private readonly Dictionary<string, string> mappings = new Dictionary<string, string>();

        /// <param name="elementName">The name of the element</param>
        /// <param name="elementNamespace">Its namespace</param>
        /// <param name="schema">The XSD that defines the element (read here)</param>
        public DtoAssembler(string elementName, string elementNamespace, Stream schema)
        {
            ElementName = elementName;
            ElementNamespace = elementNamespace;
            if (schema != null)
            {
                using (var reader = new StreamReader(schema))
                {
                    Schema = reader.ReadToEnd();
                }
            }
        }

        public string ElementName { get; }

        public string ElementNamespace { get; }

        /// <summary>
        /// The text of the XSD that defines the element.
        /// </summary>
        public string Schema { get; }

        /// <summary>
        /// Writes (and reads) the property under the given attribute name.
        /// </summary>
        public void AddOrUpdateMapping(string propertyName, string attributeName)
        {
            mappings[propertyName] = attributeName;
        }

        /// <summary>
        /// A new domain object with the properties that the element has attributes for.
        /// </summary>
        public virtual T CreateDomainObject(XElement dtoObj)
        {
            var result = new T();
            foreach (var property in GetMappedProperties())
            {
                var attribute = dtoObj.Attribute(GetAttributeName(property));
                if (attribute != null)
                {
                    try
                    {
                        property.SetValue(result, DtoHelperServices.ConvertFromXml(attribute.Value, property.PropertyType), null);
                    }
                    catch (TargetInvocationException)
                    {
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// An element with an attribute for each property that has a value.
        /// </summary>
        public virtual XElement CreateDataTransferObject(T domainObj)
        {
            XNamespace ns = ElementNamespace;
            var result = new XElement(ns + ElementName);
            foreach (var property in GetMappedProperties())
            {
                object value;
                try
                {
                    value = property.GetValue(domainObj, null);
                }
                catch (TargetInvocationException)
                {
                    continue;
                }
                if (value != null)
                {
                    result.Add(new XAttribute(GetAttributeName(property), value));
                }
            }
            return result;
        }

        private string GetAttributeName(PropertyInfo property)
        {
            string name;
            return mappings.TryGetValue(property.Name, out name) ? name : property.Name;
        }

        private static IEnumerable<PropertyInfo> GetMappedProperties()
        {
            return typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                            .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 &&
                                        p.GetGetMethod() != null && p.GetSetMethod() != null &&
                                        !p.IsDefined(typeof(XmlIgnoreAttribute), true) &&
                                        DtoHelperServices.IsSimpleType(p.PropertyType));
        }
    }
}
