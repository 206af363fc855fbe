/*
 * Wraps any object so it can be displayed by name and compared by the wrapped value. ToString
 * gives an empty string for null, the Name of an IName, and otherwise the value's own ToString.
 * GetNamedObjects wraps a sequence in its original order.
 */
namespace Quarovan.Probabilistic.Calculation {
    using Quarovan.Standard;
    using System;
    using System.Collections.Generic;

    public class NamedObject : IEquatable<NamedObject> {
        public NamedObject(object name) {
            Value = name;
        }

        public object Value { get; private set; }

        public static List<NamedObject> GetNamedObjects(IEnumerable<Object> names) {
            List<NamedObject> objects = new List<NamedObject>();

            foreach(Object name in names) {
                objects.Add(new NamedObject(name));
            }

            return objects;
        }

        public override string ToString() {
            if(Value == null)
                return string.Empty;

            IName nameObject = Value as IName;
            if(nameObject != null)
                return nameObject.Name;

            return Value.ToString();
        }

        public bool Equals(NamedObject other) {
            // Value.Equals is called directly, so both this Value and other must be non-null.
            return Value.Equals(other.Value);
        }


    }
}
