/*
 * Records, for the properties of one source object, which DataSourceSystemType supplied each
 * value. The record has two forms that are rebuilt lazily from each other: the values dictionary
 * and the Modifications string. The getter rebuilds the string when it is empty, and Initialize
 * parses it back into the dictionary when the dictionary is empty. Each change is bracketed by
 * DataEventPublisher BeforeChange and AfterChange calls for Modifications.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard
{
    [XmlNoKey]
    public class DataSourceInfo 
    {
        private readonly Dictionary<string, DataSourceSystemType> values = new Dictionary<string, DataSourceSystemType>();
        /// <summary>
        /// Empty means the text must be rebuilt from values on the next read.
        /// </summary>
        private string modifications = "";

        public DataSourceInfo()
        {
            Source = null;
        }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; set; }

        /// <summary>
        /// Gets or sets the modifications.
        /// </summary>
        /// <value>
        /// The modifications.
        /// </value>
        public string Modifications
        {
            get
            {
                // Builds the property names joined by ';', then ':', then the enum names in the
                // same key order. For example, Depth as Csv and Name as User gives
                // Depth;Name:Csv;User. With no entries the text stays empty.
                if (modifications.Equals(""))
                {
                    StringBuilder names = new StringBuilder();
                    string separator = "";
                    foreach (string property in values.Keys)
                    {
                        names.Append(separator);
                        names.Append(property);
                        separator = ";";
                    }
                    separator = ":";
                    foreach (string property in values.Keys)
                    {
                        names.Append(separator);
                        names.Append(values[property]);
                        separator = ";";
                    }
                    modifications = names.ToString();
                }
                return modifications;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "Modifications");
                // Clearing the dictionary makes the next AddChangedProperty or GetSource parse the
                // new text through Initialize.
                modifications = value;
                values.Clear();
                DataEventPublisher.AfterChange(this, "Modifications");
            }
        }

        /// <summary>
        /// Adds the changed property.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="sourceType">Type of the source.</param>
        public void AddChangedProperty(string property, DataSourceSystemType sourceType)
        {
            // Parsing the stored text first keeps its entries; otherwise the new entry alone would
            // replace them when the string is rebuilt.
            if (values.Count == 0)
                Initialize();
            DataEventPublisher.BeforeChange(this, "Modifications");
            values[property] = sourceType;
            // Forces the getter to rebuild the text so that it includes the new or overwritten
            // entry.
            modifications = "";
            DataEventPublisher.AfterChange(this, "Modifications");
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns></returns>
        public DataSourceSystemType GetSource(string property)
        {
            if (values.Count == 0) Initialize();
            if (!values.ContainsKey(property))
                return DataSourceSystemType.None;
            return values[property];
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
             values.Clear();
            // Expects the getter's format: one ':' with at least as many type names as property
            // names. Enum.Parse throws ArgumentException for a name that is not a
            // DataSourceSystemType member.
            if (modifications.Equals("")) return;
            string[] parts = modifications.Split(':');
            string[] properties = parts[0].Split(';');
            string[] types = parts[1].Split(';');

            for (int i = 0; i < properties.Length; i++)
                    values[properties[i]] = (DataSourceSystemType)Enum.Parse(typeof(DataSourceSystemType), types[i]);
        }
    }
}
