using System.Collections;
using System.Collections.Generic;

namespace Quarovan.Standard.IO
{
    /// <summary>
    /// Collects references found during imports (a property of a subject that refers to the
    /// object with a key) and sets them once all objects have been imported.
    /// </summary>
    public class ImportRegistration
    {
        private readonly List<RegisteredItem> registeredItems = new List<RegisteredItem>();

        public IDataFactory Factory { get; set; }

        public IList<RegisteredItem> RegisteredItems => registeredItems;

        public void Register(object subject, string propertyName, string key)
        {
            registeredItems.Add(new RegisteredItem(subject, propertyName, key));
        }

        /// <summary>
        /// Looks up each registered key in the factory and sets it on (or, for a list property,
        /// adds it to) the subject. A class factory may skip items (ShouldRegister).
        /// </summary>
        public void PopulateRegisteredItems()
        {
            foreach (var item in registeredItems)
            {
                var classFactory = Factory as IClassFactory;
                if (classFactory != null && !classFactory.ShouldRegister(item))
                {
                    continue;
                }
                var property = item.Subject.GetType().GetProperty(item.PropertyName);
                if (property == null)
                {
                    continue;
                }
                var current = property.GetValue(item.Subject, null) as IList;
                if (current != null && property.PropertyType.IsGenericType)
                {
                    var elementType = property.PropertyType.GetGenericArguments()[0];
                    var value = Factory.GetExistingObject(item.Key, elementType, null);
                    if (value != null)
                    {
                        current.Add(value);
                    }
                }
                else
                {
                    var value = Factory.GetExistingObject(item.Key, property.PropertyType, null);
                    if (value != null)
                    {
                        property.SetValue(item.Subject, value, null);
                    }
                }
            }
            registeredItems.Clear();
        }
    }
}
