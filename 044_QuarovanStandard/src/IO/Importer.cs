using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Quarovan.Standard.Logging;

namespace Quarovan.Standard.IO
{
    /// <summary>
    /// Base of the importers: reads FileName and creates or fills objects of Type through
    /// Factory, mapping columns to properties with PropertyMaps. Problems are collected in
    /// ErrorMessages.
    /// </summary>
    public abstract class Importer
    {
        protected Importer()
        {
        }

        protected Importer(string fileName, Type type, IDataFactory factory, FieldPropertyMap propertyMaps)
        {
            FileName = fileName;
            Type = type;
            Factory = factory;
            PropertyMaps = propertyMaps;
        }

        public string FileName { get; set; }

        public Type Type { get; set; }

        public IDataFactory Factory { get; set; }

        public FieldPropertyMap PropertyMaps { get; set; }

        /// <summary>
        /// The field definitions the importer maps (the same map as PropertyMaps).
        /// </summary>
        public FieldPropertyMap FieldDefinition
        {
            get { return PropertyMaps; }
            set { PropertyMaps = value; }
        }

        /// <summary>
        /// When set, references to other objects are resolved after all imports (see
        /// ImportRegistration); otherwise they are looked up at once.
        /// </summary>
        public ImportRegistration Registration { get; set; }

        public List<LogMessage> ErrorMessages { get; } = new List<LogMessage>();

        public abstract void Import();

        /// <summary>
        /// Gets the object with the given key from the factory, creating it when needed.
        /// </summary>
        protected object Create(string id)
        {
            return Factory.GetObject(id, Type, null);
        }

        protected List<FieldDefinition> GetFieldDefinitions()
        {
            return PropertyMaps != null ? PropertyMaps.Definitions : new List<FieldDefinition>();
        }

        /// <summary>
        /// The field marked as key, or null when there is none.
        /// </summary>
        protected FieldDefinition GetKeyDefinition()
        {
            return PropertyMaps != null ? PropertyMaps.GetKey() : null;
        }

        /// <summary>
        /// Sets the property the field maps to. Text is converted to the property type (numbers
        /// in invariant culture); a text for a property of a class type is the key of the object
        /// to refer to.
        /// </summary>
        protected void SetField(FieldDefinition field, object item, object value)
        {
            var property = field.PropertyInfo ?? item.GetType().GetProperty(field.PropertyName);
            if (property == null)
            {
                ErrorMessages.Add(new LogMessage(LogMessageType.Error, item, "Unknown property " + field.PropertyName));
                return;
            }

            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            var text = value as string;
            if (text == null || type == typeof(string) || type == typeof(object))
            {
                property.SetValue(item, value, null);
            }
            else if (type.IsEnum)
            {
                property.SetValue(item, Enum.Parse(type, text.Trim(), true), null);
            }
            else if (type == typeof(bool))
            {
                var trimmed = text.Trim();
                property.SetValue(item, trimmed == "1" || trimmed.Equals("true", StringComparison.OrdinalIgnoreCase), null);
            }
            else if (type.IsPrimitive || type == typeof(decimal) || type == typeof(DateTime))
            {
                property.SetValue(item, Convert.ChangeType(text.Trim(), type, CultureInfo.InvariantCulture), null);
            }
            else if (Registration != null)
            {
                Registration.Register(item, property.Name, text);
            }
            else
            {
                property.SetValue(item, Factory.GetExistingObject(text, type, null), null);
            }
        }
    }
}
