/*
 * Exposes one entry of a collection-valued member as a bindable property of its own, so the entry
 * can be read, written and labelled like an ordinary member. The member can be an "Item" indexer,
 * a list, an array or a dictionary. GetValue and SetValue test the storage kind in the same order:
 * indexer, then a source implementing IDictionaryValue, then IList, then array, then IDictionary.
 * Indexers and dictionaries are addressed by Key, and lists and arrays by keyIndex. An optional
 * keyProperty reaches one level further, into a property of a dictionary entry.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.Reflection
{
    public class DictionaryPropertyInfo : BindPropertyInfo
    {
        /// <summary>
        /// Shared by all instances and incremented on each construction, so successive instances
        /// are named "Property-1", "Property-2" and so on.
        /// </summary>
        private static int index;
        private readonly BindPropertyInfo dictionary;

        /// <summary>
        /// Position used for list and array members; it stays 0 when the three-argument constructor
        /// is used.
        /// </summary>
        private readonly int keyIndex;
        /// <summary>
        /// When set, the entry is an object, and this property of it is what gets read, written,
        /// typed and formatted; when null, the entry itself is used.
        /// </summary>
        private readonly BindPropertyInfo keyProperty;

        public DictionaryPropertyInfo( PropertyInfo propertyInfo, BindPropertyInfo keyProperty, int index, object key )
            : this( propertyInfo, keyProperty, key )
        {
            keyIndex = index;
        }

        public DictionaryPropertyInfo( PropertyInfo propertyInfo, BindPropertyInfo keyProperty, object key )
            : base( propertyInfo )
        {
            Name = "Property-" + ++index;
            // The bind info for the wrapped member is found by declaring type and name; its Name
            // and PropertyType decide every branch below.
            dictionary = PropertyInfoSupport.GetPropertyInfo( propertyInfo.DeclaringType, propertyInfo.Name );
            Key = key;
            this.keyProperty = keyProperty;
        }

        /// <summary>
        /// Resolution order: keyProperty's type; else an array's element type; else, for a
        /// non-generic type, the member's own type when it is "Item" and object otherwise; else the
        /// last generic argument, e.g. Dictionary&lt;string, double&gt; gives double and
        /// List&lt;int&gt; gives int.
        /// </summary>
        public override Type PropertyType =>

            keyProperty != null ? keyProperty.PropertyType : dictionary.PropertyType
                    .IsArray 
                ? dictionary.PropertyType.GetElementType() 
                : dictionary.PropertyType.GetGenericArguments().Length == 0
                    ? ( dictionary.Name == "Item" ? dictionary.PropertyType : typeof(object) )
                    : dictionary.PropertyType.GetGenericArguments()[
                        dictionary.PropertyType.GetGenericArguments().Length - 1];

        public override string Name { get; }

        public object Key { get; }

        public override object GetValue( object source, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture )
        {
            if(dictionary.Name == "Item")
            {
                // The indexer is called with Key as its single index argument.
                return dictionary.GetValue( source, new [] { Key } );
            }
            if (source is IDictionaryValue)
            {
                return ((IDictionaryValue)source).GetValue(Key);
            }
            if (typeof(IList).IsAssignableFrom(dictionary.PropertyType))
            {
                // An index outside the list, such as keyIndex 3 on a two-element list, reads as
                // double.NaN instead of throwing.
                if ( keyIndex < 0 ||
                     keyIndex >= ( (IList)dictionary.GetValue( source, null ) ).Count )
                {
                    return double.NaN;
                }
                return ((IList)dictionary.GetValue(source, null))[keyIndex];
            }
            if ( dictionary.PropertyType.IsArray )
            {
                if ( keyIndex < 0 ||
                     keyIndex >= ( (Array)dictionary.GetValue( source, null ) ).Length )
                {
                    return double.NaN;
                }
                return ((Array)dictionary.GetValue(source, null)).GetValue( keyIndex );
            }
            // The remaining case treats the member as an IDictionary; a missing Key reads as a
            // boxed int 0, not null.
            var dictionaryObject = (IDictionary)dictionary.GetValue( source, null );
            if ( dictionaryObject.Contains( Key ) )
            {
#pragma warning disable CA1416
                return keyProperty != null ? keyProperty.GetValue( dictionaryObject[Key], null ) : dictionaryObject[Key];
#pragma warning restore CA1416
            }

            return 0;
        }

        public override void SetValue( object source, object value, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture )
        {
            // Paired with AfterChange at the end of the method; both report the generated Name
            // rather than the wrapped member's name.
            DataEventPublisher.BeforeChange(source, Name);
            if( dictionary.Name == "Item" )
            {
                dictionary.SetValue( source, value, new [] { Key } );
            }
            else if (source is IDictionaryValue)
            {
                ((IDictionaryValue)source).SetValue(Key, value);
            }
            else if (typeof(IList).IsAssignableFrom(dictionary.PropertyType))
            {
                ((IList)dictionary.GetValue(source, null))[keyIndex] = value;
            }
            else if (dictionary.PropertyType.IsArray)
            {
                ((Array)dictionary.GetValue(source, null)).SetValue( value, keyIndex );
            }
            else
            {
                var dictionaryObject = (IDictionary)dictionary.GetValue(source, null);
                if (keyProperty != null)
                {
                    // The entry is read, changed and stored back; storing it back keeps the change
                    // when entries are value types, because the non-generic indexer returns a
                    // boxed copy.
                    var entry = dictionaryObject[Key];
                    keyProperty.SetValue(entry, value, null);
                    dictionaryObject[Key] = entry;
                }
                else
                {
                    dictionaryObject[Key] = value;
                }
            }
            DataEventPublisher.AfterChange(source, Name);
        }

        public override bool IsVisible( object source )
        {
            // A source implementing IVisibleEnabled answers by the wrapped member's name, so
            // entries of the same member get the same answer.
            return source is IVisibleEnabled ? ((IVisibleEnabled)source).IsVisible(dictionary.Name) : dictionary.IsVisible( source );
        }

        public override bool IsEnabled( object source )
        {
            if(source is IVisibleEnabled )
            {
                return ((IVisibleEnabled)source).IsEnabled( dictionary.Name );
            }
            // Enabled unless a ReadOnlyAttribute is present and differs from ReadOnlyAttribute.No,
            // so [ReadOnly(false)] still counts as enabled.
            return !Attribute.IsDefined( dictionary, typeof(ReadOnlyAttribute), true ) ||
                   Attribute.GetCustomAttribute( propertyInfo, typeof(ReadOnlyAttribute) ).Equals( ReadOnlyAttribute.No );
        }

        public override string GetLabel(object source)
        {
            // The label names the entry: a key implementing IName supplies its Name, and any other
            // key supplies its ToString text.
            return Key is IName ? ((IName)Key).Name : Key.ToString();
        }

        /// <summary>
        /// The label of the dictionary property itself, not of the entry.
        /// </summary>
        public string GetBaseLabel(object source)
        {
            return base.GetLabel(source);
        }

        public override string GetFormat( object source )
        {
            // Formatting follows the sub-property when one is set, since that is the value
            // GetValue returns.
            return keyProperty != null ? keyProperty.GetFormat( source ) : base.GetFormat( source );
        }
    }
}
