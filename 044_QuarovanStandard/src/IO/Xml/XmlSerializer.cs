using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.IO.Xml
{
    /// <summary>
    /// Writes an object graph to XML. An object is an element named after the property holding it,
    /// with its class in the "type" attribute; simple property values are attributes, other
    /// objects and lists are child elements. An object met a second time is written as a
    /// reference ("ref") to the "id" of its first occurrence, unless its class is XmlNoKey.
    /// Properties need a public getter and setter (lists only a getter); XmlIgnore leaves a
    /// property out, XmlOmit leaves out the given value, XmlOrder orders the properties.
    /// XmlDeserializer reads the result back.
    /// </summary>
    public class XmlSerializer : IDisposable
    {
        internal const string TypeAttribute = "type";
        internal const string IdAttribute = "id";
        internal const string RefAttribute = "ref";
        internal const string ItemElement = "Item";
        internal const string ValueAttribute = "value";
        internal const string VersionAttribute = "FileVersion";

        private readonly Dictionary<object, string> ids = new Dictionary<object, string>(new ReferenceEqualityComparer<object>());
        private readonly XmlRegistration registration = new XmlRegistration();
        private string directoryName;

        /// <summary>
        /// Writes the object to the file; file and directory paths in it are stored relative to
        /// the file's directory.
        /// </summary>
        public void Serialize(object obj, string fileName)
        {
            directoryName = Path.GetDirectoryName(Path.GetFullPath(fileName));
            var document = CreateDocument(obj);
            using (var writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
            {
                document.Save(writer);
            }
        }

        public string SerializeToString(object obj)
        {
            directoryName = null;
            var document = CreateDocument(obj);
            var builder = new StringBuilder();
            using (var writer = XmlWriter.Create(builder, new XmlWriterSettings { Indent = true }))
            {
                document.Save(writer);
            }
            return builder.ToString();
        }

        public void Dispose()
        {
            ids.Clear();
        }

        private XmlDocument CreateDocument(object obj)
        {
            ids.Clear();
            var document = new XmlDocument();
            var root = WriteObject(document, GetElementName(obj.GetType()), obj);
            root.SetAttribute(VersionAttribute, obj.GetType().Assembly.GetName().Version.ToString());
            document.AppendChild(root);
            return document;
        }

        internal static string GetElementName(Type type)
        {
            var objectType = (XmlObjectType)Attribute.GetCustomAttribute(type, typeof(XmlObjectType), false);
            var name = objectType != null && !string.IsNullOrEmpty(objectType.ObjectType) ? objectType.ObjectType : type.Name;
            return XmlConvert.EncodeLocalName(name);
        }

        private XmlElement WriteObject(XmlDocument document, string elementName, object obj)
        {
            var element = document.CreateElement(elementName);
            var type = obj.GetType();
            element.SetAttribute(TypeAttribute, GetTypeName(type));

            if (IsSimple(type))
            {
                element.SetAttribute(ValueAttribute, GetText(obj));
                return element;
            }

            if (!type.IsValueType && !type.IsDefined(typeof(XmlNoKeyAttribute), true))
            {
                string id;
                if (ids.TryGetValue(obj, out id))
                {
                    element.SetAttribute(RefAttribute, id);
                    return element;
                }
                id = (ids.Count + 1).ToString();
                ids[obj] = id;
                element.SetAttribute(IdAttribute, id);
            }

            if (obj is IList && !HasSerializableProperties(type))
            {
                WriteItems(document, element, (IList)obj);
                return element;
            }

            foreach (var property in GetProperties(type, registration))
            {
                var value = property.GetValue(obj, null);
                var omit = (XmlOmitAttribute)Attribute.GetCustomAttribute(property, typeof(XmlOmitAttribute), true);
                if (value == null || (omit != null && omit.Omits(value)))
                {
                    continue;
                }
                if (IsSimple(property.PropertyType) && IsSimple(value.GetType()))
                {
                    element.SetAttribute(XmlConvert.EncodeLocalName(property.Name), GetText(value));
                }
                else
                {
                    element.AppendChild(WriteObject(document, XmlConvert.EncodeLocalName(property.Name), value));
                }
            }
            return element;
        }

        private void WriteItems(XmlDocument document, XmlElement element, IList list)
        {
            foreach (var item in list)
            {
                if (item != null)
                {
                    element.AppendChild(WriteObject(document, ItemElement, item));
                }
            }
        }

        private string GetText(object value)
        {
            return value is Enum ? value.ToString() : XmlStringParser.GetText(value, directoryName);
        }

        internal static string GetTypeName(Type type)
        {
            return type.Assembly == typeof(object).Assembly ? type.FullName : type.FullName + ", " + type.Assembly.GetName().Name;
        }

        /// <summary>
        /// Types written as one text value.
        /// </summary>
        internal static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
                   type == typeof(DateTime) || type == typeof(Color) || type == typeof(Point) || type == typeof(Size) ||
                   typeof(FileSystemInfo).IsAssignableFrom(type);
        }

        private static bool HasSerializableProperties(Type type)
        {
            // Lists are written as their items; a list class of the program's own with extra
            // settable properties is written as an object.
            return type.Assembly != typeof(List<>).Assembly && type.GetProperties().Any(p => p.CanWrite && p.GetIndexParameters().Length == 0 && p.DeclaringType.Assembly != typeof(List<>).Assembly && IsSerialized(p));
        }

        /// <summary>
        /// The properties written for a type, in XmlOrder (then declaration) order.
        /// </summary>
        internal static IEnumerable<PropertyInfo> GetProperties(Type type, XmlRegistration registration)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                       .Where(IsSerialized)
                       .GroupBy(p => p.Name).Select(g => g.First())
                       .Select((p, i) => new { p, i })
                       .OrderBy(x => registration.GetPropertyOrder(x.p)).ThenBy(x => x.i)
                       .Select(x => x.p);
        }

        private static bool IsSerialized(PropertyInfo property)
        {
            if (!property.CanRead || property.GetIndexParameters().Length > 0 ||
                property.IsDefined(typeof(System.Xml.Serialization.XmlIgnoreAttribute), true) ||
                property.GetGetMethod() == null || typeof(Delegate).IsAssignableFrom(property.PropertyType))
            {
                // Delegates (such as a list's add and delete handlers) are behaviour, not data.
                return false;
            }
            if (property.CanWrite && property.GetSetMethod() != null)
            {
                return true;
            }
            // A list without setter is filled in place when read.
            var type = property.PropertyType;
            return (typeof(IList).IsAssignableFrom(type) || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>)) && !type.IsArray;
        }
    }
}
