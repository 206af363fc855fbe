/*
 * Rebuilds an object graph from XML: the document is loaded from a file or a string, and
 * ReadObject walks it recursively from the root element with the requested type. Elements with an
 * "id" are remembered so that later "ref" elements resolve to the same instance. Every object
 * created is collected and handed to XmlHandler.HandleObjects once the whole graph is read. Simple
 * values are parsed by Parse. Type names in "type" attributes are resolved by FindType through a
 * static cache shared by all instances under a lock. The per-document fields are reset on each
 * call, so one instance reads one document at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.IO.Xml
{
    /// <summary>
    /// Reads XML written by XmlSerializer back into objects. Renamed classes, properties and enum
    /// values are found through XmlOldName; properties that no longer exist are passed to the
    /// registered XML handlers (upgraders). No data events are published while reading.
    /// </summary>
    public class XmlDeserializer
    {
        /// <summary>
        /// Maps id attribute to object for resolving refs; a ref whose id has not been read yet
        /// finds nothing.
        /// </summary>
        private readonly Dictionary<string, object> objects = new Dictionary<string, object>();
        /// <summary>
        /// Every non-simple object read, including arrays and the objects given to upgraders, in
        /// creation order.
        /// </summary>
        private readonly List<object> allObjects = new List<object>();
        private readonly XmlRegistration registration = new XmlRegistration();
        private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        /// <summary>
        /// Passed to XmlStringParser with each simple value; null when reading from a string.
        /// </summary>
        private string directoryName;

        public object XmlDeserialize(string fileName, Type type)
        {
            var document = new XmlDocument();
            document.Load(fileName);
            // The same directory the serializer used, so relative file and directory paths resolve
            // against the file's location.
            directoryName = Path.GetDirectoryName(Path.GetFullPath(fileName));
            return Deserialize(document, type);
        }

        public T XmlDeserialize<T>(string fileName)
        {
            return (T)XmlDeserialize(fileName, typeof(T));
        }

        public object XmlDeserializeFromString(string xml, Type type)
        {
            var document = new XmlDocument();
            document.LoadXml(xml);
            directoryName = null;
            return Deserialize(document, type);
        }

        public T XmlDeserializeFromString<T>(string xml)
        {
            return (T)XmlDeserializeFromString(xml, typeof(T));
        }

        private object Deserialize(XmlDocument document, Type type)
        {
            // Ids from a previous document must not resolve in this one.
            objects.Clear();
            allObjects.Clear();
            object result = null;
            var root = document.DocumentElement;
            // Handlers learn the writer's FileVersion before any property is read; a missing
            // attribute gives the empty string.
            XmlHandler.Initialize(root.GetAttribute(XmlSerializer.VersionAttribute));
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                result = ReadObject(root, type, null);
                // Runs after the whole graph exists, so upgraders see fully read objects; it is
                // still inside the no-events block.
                XmlHandler.HandleObjects(allObjects.ToArray());
            });
            return result;
        }

        private object ReadObject(XmlElement element, Type declaredType, object existing)
        {
            // A reference returns the earlier instance and is not added to allObjects again; an
            // unknown id yields null rather than an error.
            if (element.HasAttribute(XmlSerializer.RefAttribute))
            {
                object referenced;
                return objects.TryGetValue(element.GetAttribute(XmlSerializer.RefAttribute), out referenced) ? referenced : null;
            }

            // The written type wins over the declared one, e.g. a subclass in a base-typed
            // property; an unresolvable name falls back to the declared type.
            var type = element.HasAttribute(XmlSerializer.TypeAttribute) ? FindType(element.GetAttribute(XmlSerializer.TypeAttribute)) ?? declaredType : declaredType;
            if (XmlSerializer.IsSimple(type))
            {
                // A missing value attribute reaches Parse as the empty string.
                return Parse(type, element.GetAttribute(XmlSerializer.ValueAttribute));
            }

            object obj;
            if (type.IsArray)
            {
                var elementType = type.GetElementType();
                var items = ReadItems(element, elementType);
                var array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                obj = array;
            }
            else
            {
                // A compatible existing object, such as the list held by a getter-only property,
                // is filled in place instead of replaced; non-public constructors are allowed.
                obj = existing != null && type.IsInstanceOfType(existing) ? existing : Activator.CreateInstance(type, true);
            }

            // Registered before its properties are read, so refs inside its own children already
            // resolve to it.
            if (element.HasAttribute(XmlSerializer.IdAttribute))
            {
                objects[element.GetAttribute(XmlSerializer.IdAttribute)] = obj;
            }
            allObjects.Add(obj);
            // An array's items were read before it was created, so nothing is left to do.
            if (type.IsArray)
            {
                return obj;
            }

            // Only an element with Item children is read as a list; one without them, like an
            // empty list, keeps any existing items and goes on to property reading.
            if (obj is IList && element.ChildNodes.OfType<XmlElement>().Any(e => e.Name == XmlSerializer.ItemElement))
            {
                var list = (IList)obj;
                list.Clear();
                foreach (var item in ReadItems(element, GetItemType(type)))
                {
                    list.Add(item);
                }
                return obj;
            }

            // Maps names found in the XML, including former names, to current property names;
            // unmapped names are used as they are.
            var names = registration.GetPropertyNames(type);
            foreach (XmlAttribute attribute in element.Attributes)
            {
                // Reverses the EncodeLocalName the serializer applied to property names.
                var name = XmlConvert.DecodeName(attribute.Name);
                if (name == XmlSerializer.TypeAttribute || name == XmlSerializer.IdAttribute || name == XmlSerializer.VersionAttribute)
                {
                    continue;
                }
                var property = GetProperty(type, names, name);
                // A property that exists but has no setter ignores its attribute.
                if (property != null && property.CanWrite)
                {
                    SetValue(obj, property, Parse(property.PropertyType, attribute.Value));
                }
                else if (property == null && XmlHandler.CanHandle(type, name))
                {
                    // The upgrader may say what type the removed property had; otherwise the text
                    // is passed on as a string.
                    var formerType = XmlHandler.GetFormerPropertyType(obj, name) ?? typeof(string);
                    XmlHandler.SetPropertyValue(obj, name, Parse(formerType, attribute.Value));
                }
            }

            foreach (var child in element.ChildNodes.OfType<XmlElement>())
            {
                var name = XmlConvert.DecodeName(child.Name);
                var property = GetProperty(type, names, name);
                if (property == null)
                {
                    // Unknown children without a handler are skipped silently.
                    if (XmlHandler.CanHandle(type, name))
                    {
                        var formerType = XmlHandler.GetFormerPropertyType(obj, name) ?? typeof(object);
                        XmlHandler.SetPropertyValue(obj, name, ReadObject(child, formerType, null));
                    }
                    continue;
                }
                var current = property.CanRead ? property.GetValue(obj, null) : null;
                // Only a current list that is not an array is passed in, so getter-only lists are
                // filled in place.
                var value = ReadObject(child, property.PropertyType, current is IList && !property.PropertyType.IsArray ? current : null);
                // A list filled in place comes back as the same instance and needs no set.
                if (property.CanWrite && property.GetSetMethod() != null && !ReferenceEquals(value, current))
                {
                    SetValue(obj, property, value);
                }
            }
            return obj;
        }

        private List<object> ReadItems(XmlElement element, Type itemType)
        {
            return element.ChildNodes.OfType<XmlElement>()
                          .Where(e => e.Name == XmlSerializer.ItemElement)
                          .Select(e => ReadObject(e, itemType, null))
                          .ToList();
        }

        private static Type GetItemType(Type listType)
        {
            // The type itself is included because an interface's GetInterfaces does not list
            // itself: IList<int> gives int, a List<string> gives string, a non-generic list gives
            // object.
            var listInterface = listType.GetInterfaces().Concat(new[] { listType })
                                        .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>));
            return listInterface != null ? listInterface.GetGenericArguments()[0] : typeof(object);
        }

        private static PropertyInfo GetProperty(Type type, Dictionary<string, string> names, string name)
        {
            string propertyName;
            if (!names.TryGetValue(name, out propertyName))
            {
                propertyName = name;
            }
            // Indexers are excluded, so only one plain property of a name matches.
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(p => p.Name == propertyName && p.GetIndexParameters().Length == 0);
        }

        private static void SetValue(object obj, PropertyInfo property, object value)
        {
            // Null for a non-nullable value type leaves the property unchanged.
            if (value == null && property.PropertyType.IsValueType && Nullable.GetUnderlyingType(property.PropertyType) == null)
            {
                return;
            }
            property.SetValue(obj, value, null);
        }

        private object Parse(Type type, string text)
        {
            // int? is parsed as int.
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
            {
                return ParseEnum(type, text);
            }
            return XmlStringParser.Parse(type, text, directoryName);
        }

        /// <summary>
        /// An enum value by name, also by a former name (XmlOldName on the field).
        /// </summary>
        private static object ParseEnum(Type type, string text)
        {
            // Accepts a current name or a flags combination such as "A, B" where every part is a
            // current name.
            if (Enum.GetNames(type).Contains(text) || text.Split(',').All(t => Enum.GetNames(type).Contains(t.Trim())))
            {
                return Enum.Parse(type, text);
            }
            // A former name must match the text exactly and maps to a single value.
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var oldName = (XmlOldNameAttribute)Attribute.GetCustomAttribute(field, typeof(XmlOldNameAttribute));
                if (oldName != null && oldName.OldNames.Contains(text))
                {
                    return field.GetValue(null);
                }
            }
            // Last resort ignores case; Enum.Parse throws when nothing matches.
            return Enum.Parse(type, text, true);
        }

        /// <summary>
        /// The type by full name (with or without assembly), XmlObjectType name or former name.
        /// </summary>
        internal static Type FindType(string name)
        {
            // The cache is static and shared across instances and threads.
            lock (typeCache)
            {
                Type type;
                if (typeCache.TryGetValue(name, out type))
                {
                    return type;
                }
                // Handles assembly-qualified names, which is how the serializer writes types
                // outside the core library.
                type = Type.GetType(name, false);
                // Drops the assembly part: "A.B, Lib" becomes "A.B".
                var fullName = name.Split(',')[0].Trim();
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                if (type == null)
                {
                    type = assemblies.Select(a => a.GetType(fullName, false)).FirstOrDefault(t => t != null);
                }
                if (type == null)
                {
                    // Dynamic assemblies are skipped; a type matches when its XmlObjectType name
                    // or one of its former names equals the full name.
                    foreach (var candidate in assemblies.Where(a => !a.IsDynamic).SelectMany(GetTypes))
                    {
                        var objectType = (XmlObjectType)Attribute.GetCustomAttribute(candidate, typeof(XmlObjectType), false);
                        var oldName = (XmlOldNameAttribute)Attribute.GetCustomAttribute(candidate, typeof(XmlOldNameAttribute), false);
                        if ((objectType != null && objectType.ObjectType == fullName) || (oldName != null && oldName.OldNames.Contains(fullName)))
                        {
                            type = candidate;
                            break;
                        }
                    }
                }
                // Failed lookups are cached too, so the same text returns null again without
                // searching.
                typeCache[name] = type;
                return type;
            }
        }

        private static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                // Types that did load from a partly loadable assembly are still searched.
                return exception.Types.Where(t => t != null);
            }
        }
    }
}
