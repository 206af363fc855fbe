/*
 * Caches XML metadata read by reflection: the declared order of each property and, per type, a map
 * from XML element or attribute names to member names. Each cache is filled on first request and
 * reused afterwards, so attributes are read once per property or type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.IO.Xml
{
    public class XmlRegistration
    {
        readonly Dictionary<PropertyInfo, int> order = new Dictionary<PropertyInfo, int>();
        readonly Dictionary<Type, Dictionary<string, string>> objectPropertyNames = new Dictionary<Type, Dictionary<string, string>>();

        public int GetPropertyOrder(PropertyInfo propertyInfo)
        {
            // A null property gets 1000 and is not cached; a property without XmlOrderAttribute
            // gets 0.
            if (propertyInfo == null) return 1000;

            if (!order.ContainsKey(propertyInfo))
            {
                var attribute = propertyInfo.GetAttribute<XmlOrderAttribute>();
                if (attribute!=null) 
                    order[propertyInfo] = attribute.Order;
                else
                    order[propertyInfo] = 0;
            }
            return order[propertyInfo];
        }

        public Dictionary<string, string> GetPropertyNames(Type type)
        {
            if (!objectPropertyNames.ContainsKey(type))
            {
                var names = new Dictionary<string, string>();
                // The map is stored in the cache before it is filled, so the same instance is
                // returned on every later call.
                objectPropertyNames[type] = names;
                // Only public members are scanned. A member carrying several of these attributes
                // is reachable under each of their names, and a name seen twice keeps the member
                // found last.
                var members = type.GetMembers();
                foreach (var memberInfo in members)
                {
                    if (memberInfo.IsDefined(typeof(XmlArrayAttribute), false))
                    {
                        var attribute = (XmlArrayAttribute)memberInfo.GetCustomAttributes(typeof(XmlArrayAttribute), false)[0];
                        names[attribute.ElementName] = memberInfo.Name;
                    }
                    if (memberInfo.IsDefined(typeof(XmlElementAttribute), false))
                    {
                        var attribute = (XmlElementAttribute)memberInfo.GetCustomAttributes(typeof(XmlElementAttribute),false)[0];
                        names[attribute.ElementName] = memberInfo.Name;
                    }
                    if (memberInfo.IsDefined(typeof(XmlAttributeAttribute), false))
                    {
                        var attribute = (XmlAttributeAttribute)memberInfo.GetCustomAttributes(typeof(XmlAttributeAttribute), false)[0];
                        names[attribute.AttributeName] = memberInfo.Name;
                    }

                    if (memberInfo.IsDefined(typeof(XmlOldNameAttribute)))
                    {
                        var attribute = (XmlOldNameAttribute)memberInfo.GetCustomAttribute(typeof(XmlOldNameAttribute));
                        // Every old name maps to the member's current name, so elements written
                        // under an old name still resolve to it.
                        foreach(var oldName in attribute.OldNames)
                            names[oldName] = memberInfo.Name;
                    }
                }
            }
            return objectPropertyNames[type];
        }
    }

}
