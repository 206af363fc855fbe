using System.Collections.Generic;
using Quarovan.Standard.IO.Xml;

namespace Quarovan.Standard.IO
{
    /// <summary></summary>
    public class FieldPropertyMap
    {
        /// <summary></summary>
        public List<FieldDefinition> Definitions { get; } = new List<FieldDefinition>();

        /// <summary>
        /// Built once on first use. Later changes to Definitions are not seen by the lookups.
        /// </summary>
        private Dictionary<string, FieldDefinition> definitionsLookup;

        /// <summary>
        /// Creates a field property map from an xml
        /// </summary>
        /// <param name="xml">xml representation of field property map</param>
        /// <returns>the field property map</returns>
        public static FieldPropertyMap CreateFromXml(string xml)
        {
            var xmlDeserializer = new XmlDeserializer();

            return
                (FieldPropertyMap)
                xmlDeserializer.XmlDeserializeFromString(xml, typeof(FieldPropertyMap));
        }

        /// <summary>
        /// Returns a fielddefinition, belonging to a property name
        /// </summary>
        /// <param name="propertyName">property name</param>
        /// <returns>field definition</returns>
        public FieldDefinition GetFieldDefinition(string propertyName)
        {
            InitializeLookup();
            return definitionsLookup.ContainsKey(propertyName) ? definitionsLookup[propertyName] : null;
            
        }

        /// <summary></summary>
        /// <returns></returns>
        public FieldDefinition GetKey()
        {
            InitializeLookup();
            // With several key definitions the result depends on dictionary order, and with none
            // it is null.
            foreach (var fieldDefinition in definitionsLookup.Values)
            {
                if (fieldDefinition.IsKey) return fieldDefinition;
            }
            
            return null;
        }

        /// <summary>
        /// When two definitions share a Name, the last one wins.
        /// </summary>
        private void InitializeLookup()
        {
            if (definitionsLookup == null)
            {
                definitionsLookup = new Dictionary<string, FieldDefinition>();
                foreach (var definition in Definitions)
                {
                    definitionsLookup[definition.Name] = definition;
                }
            }
        }
    }
}
