using System;
using System.Collections.Generic;
using System.Reflection;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// Helper for PublishSubscribe
    /// Event argument that is used for the EventPublisher and the 
    /// IPublisher implementations.
    /// </summary>
    public class PublishEventArgs: EventArgs
    {
        /// <summary>
        /// Constructs an empty PublishEventArgs
        /// </summary>
        public PublishEventArgs()
        {
        }

        /// <summary>
        /// Constructs a PublishEventArgs for a property
        /// </summary>
        /// <param name="properties">Name of the changed property</param>
        public PublishEventArgs(string[] properties) 
        {
            // A null array throws on the Length check below, unlike the object[] constructor,
            // which accepts null.
            Properties = properties;
            ImpactType = Impact.Computation;
            if (properties.Length > 0)
            {
                // Property holds only the first name; an empty array leaves it null, which
                // GetImpactType then treats as a class-level change.
                Property = (string)properties.GetValue(0);
            }
        }
        
        /// <summary>
        /// Constructs a PublishEventArgs for a collection of objects raised on a topic
        /// </summary>
        /// <param name="objects">The changed objects</param>
        /// <param name="topic">The topic where the event was generated</param>
        public PublishEventArgs(object[] objects, string topic) : this(objects)
        {
            Topic = topic;
        }

        /// <summary>
        /// Constructs a PublishEventArgs for a collection of objects
        /// </summary>
        /// <param name="objects">The changed objects</param>
        public PublishEventArgs(object[] objects)
        {
            // A null array leaves Objects null, overriding the empty-array default, so
            // GetPathProperties would then fail.
            Objects = objects;
            if (objects != null)
            {
                // Properties has one slot per object; non-string objects leave their slot null, so
                // e.g. {"A", 5} gives {"A", null}.
                Properties = new string[objects.Length];
                for (int i = 0; i < objects.Length; i++)
                {
                    if (objects[i] is string)
                    {
                        Properties.SetValue(objects[i], i);
                        // Property is set only when exactly one object is passed and it is a
                        // string; with two or more, Property stays null.
                        if (Properties.Length == 1)
                        {
                            Property = Properties[0];
                        }
                    }
                }
            }
            ImpactType = Impact.Computation;
        }

        /// <summary>
        /// Constructs a PublishEventArgs for a property
        /// </summary>
        /// <param name="property">Name of the changed property</param>
        /// <param name="impactType">What kind of change did occur?</param>
        public PublishEventArgs(string property, Impact impactType)
        {
            Property = property;
            Properties = new[] {property};
            ImpactType = impactType;
        }

        /// <summary>
        /// Constructs a PublishEventArgs for a collection of properties
        /// </summary>
        /// <remarks>Important, not all properties may be changed in the
        /// beforeChange event. Use e.ImpactType to check what has changed.</remarks>
        /// <param name="properties">Name of the changed property</param>
        /// <param name="impactType">What kind of change did occur?</param>
        public PublishEventArgs(object[] properties, Impact impactType)
        {
            Objects = properties;
            // Every element is converted with ToString, so a null element throws here; Property is
            // not set by this constructor.
            Properties = new string[Objects.Length];
            for (int i = 0; i < properties.Length; i++)
            {
                Properties[i] = properties[i].ToString();
            }
            ImpactType = impactType;
        }

        /// <summary>
        /// Constructs a PublishEventArgs for a property
        /// </summary>
        /// <param name="property">Name of the changed property</param>
        public PublishEventArgs(string property)
        {
            // Properties stays null here; callers reading Properties must handle that.
            Property = property;
            ImpactType = Impact.Computation;
        }

        /// <summary>
        /// Per-type cache of impacts, built once per sender type and shared by all instances; it is
        /// a plain Dictionary, accessed only while holding a lock on itself.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<string, Impact>> impactTable =
            new Dictionary<Type, Dictionary<string, Impact>>();
        /// <summary>
        /// The topic where this event was generated.
        /// </summary>
        public string Topic { get; private set; }

        /// <summary>
        /// Gets the properties that has changed.
        /// </summary>
        /// <Remarks> Making this a readonly (get only) property, to make sure
        /// the e.Property(everything).Changed is correct in all circumstances.
        /// The 'new' PublishEventArgs exist for the exclusive purpose to make this assertion possible.
        /// </Remarks>
        public string[] Properties { get;}

        /// <summary>
        /// The objects that have changed.
        /// </summary>
        public object[] Objects { get; set; } = new object[0];

        /// <summary>
        /// The first of the Properties that has changed.
        /// </summary>
        public string Property { get; }

        /// <summary>
        /// Type of change that was made to the property.
        /// </summary>
        public Impact ImpactType { get;  }

        /// <summary>
        /// Determine the the type of change for this property of 
        /// an instance of a class.
        /// </summary>
        /// <param name="sender">The originator of the property that changed</param>
        /// <returns>Type of change</returns>
        public Impact GetImpactType(object sender)
        {
            if (sender == null)
                return Impact.None;
            lock (impactTable)
            {
            // The first call for a type fills its whole table, so later calls only look up.
            if (!impactTable.ContainsKey(sender.GetType()))
            {
                impactTable[sender.GetType()] = new Dictionary<string, Impact>();
                // A type without ImpactAttribute treats all its properties as Computation.
                Impact classImpactType = Impact.Computation;
                if (sender.GetType().IsDefined(typeof(ImpactAttribute), true))
                {
                    classImpactType = ((ImpactAttribute)sender.GetType().GetCustomAttributes(typeof(ImpactAttribute), true)[0]).Impact;
                }

                // The empty key stores the class-level impact, used when no Property is named.
                impactTable[sender.GetType()][""] = classImpactType;
                foreach (PropertyInfo pi in sender.GetType().GetProperties())
                {
                    if (pi.IsDefined(typeof(ImpactAttribute), true))
                    {
                        // Only the first ImpactAttribute found, including inherited ones, is used.
                        impactTable[sender.GetType()][pi.Name] = ((ImpactAttribute)pi.GetCustomAttributes(typeof(ImpactAttribute), true)[0]).Impact;
                    }
                    else
                    {
                        impactTable[sender.GetType()][pi.Name] = classImpactType;
                    }
                }
            }

            if (Property == null) 
            {
                return impactTable[sender.GetType()][""];
            }
            // A Property name that is not a public property of the sender throws
            // KeyNotFoundException.
            return impactTable[sender.GetType()][Property];
            }
        }
        /// <summary>
        /// Gets a collection of all property names prefixed with a parent object's property name.
        /// </summary>
        /// <remarks>
        /// This method iterates over the internal <see cref="Objects"/> collection,
        /// prefixing each object's string representation with the specified <paramref name="parentProperty"/>.
        /// </remarks>
        /// <param name="parentProperty">The parent property name to prefix to each property/object in the collection.</param>
        /// <returns>
        /// A collection of strings, each representing a prefixed property name.
        /// </returns>
        public object[] GetPathProperties(string parentProperty)
        {
            var resultArray = new object[Objects.Length];
            for (int i = 0; i < Objects.Length; i++)
            {
                // Each object is joined with a dot, e.g. parent "Owner" and object "Name" give
                // "Owner.Name".
                resultArray[i] = parentProperty + '.' + Objects[i];
            }

            return resultArray;
        }
    }
}
