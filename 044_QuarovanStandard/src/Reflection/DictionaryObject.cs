/*
 * Named values are kept in a Hashtable keyed by property name, and the IPropertyObject queries are
 * answered from it: a name exists only once set, every property reports enabled and visible, and
 * type and choices come from the stored value.
 */
using System;
using System.Collections;
using System.Globalization;
using Quarovan.Standard.Language;

namespace Quarovan.Standard.Reflection
{
    public class DictionaryObject : IPropertyObject
    {
        readonly Hashtable properties = new Hashtable();
        public DictionaryObject()
        {}

        /// <summary>
        /// Reading an unset name gives null; setting null still adds the key, so HasProperty turns
        /// true.
        /// </summary>
        public virtual object this[string property]
        {
            get
            {
                return properties[property];
            }
            set
            {
                properties[property] = value;
            }
        }

        #region IProperyObject Members

        public virtual string GetText(string property, CultureInfo culture)
        {
            return LanguageSupport.GetText(property, culture);
        }

        public virtual string GetFormat(string property)
        {
            return null;
        }

        public virtual string[] GetProperties()
        {
            ArrayList l = new ArrayList(properties.Keys);
            // Order follows the Hashtable and is not defined; the cast needs every key to be a
            // string, which the string indexer ensures.
            return (string[])l.ToArray(typeof(string));
        }

        public virtual bool HasProperty(string property)
        {
            return properties.ContainsKey(property);
        }

        public virtual bool IsEnabled(string property)
        {
            return true;
        }

        public virtual bool IsVisible(string property)
        {
            return true;
        }

        public virtual bool IsColumnVisible(string listProperty, string columnProperty)
        {
            return true;
        }
        /// <summary>
        /// A null or unset value gives null here.
        /// </summary>
        public virtual Type GetType(string property)
        {
            if (properties[property] != null)
                return properties[property].GetType();
            return null;
        }

        public virtual object[] GetChoices(string property)
        {
            // The current value is the only choice, so an unset name yields one null element.
            return new object[] { properties[property] };
        }

        public virtual int GetActiveTabIndex(string property, ref int currentNewIndex)
        {
            currentNewIndex = 0;
            return 0;
        }

        #endregion

        #region IActionObject Members

        public virtual void Execute(string method)
        {
        }

        #endregion
    }
}
