/*
 * Wraps an IName so that it displays by its Name and compares equal through the wrapped object's
 * own Equals. GetNamedObjects wraps each name of a sequence into a new list, keeping the order.
 * Two wrappers are equal exactly when their wrapped values are.
 */
using System;
using System.Collections.Generic;

namespace Quarovan.Standard
{
    internal class NamedObject : IEquatable<NamedObject>
    {
        private IName value;
        public NamedObject(IName name)
        {
            value = name;
        }
        public IName Value
        {
            get { return value; }
        }

        public static List<NamedObject> GetNamedObjects(IEnumerable<IName> names)
        {
            var namedObjects = new List<NamedObject>();
            foreach (IName name in names)
            {
                namedObjects.Add(new NamedObject(name));
            }
            return namedObjects;
        }

        public override string ToString()
        {
            return value.Name;
        }

        #region IEquatable<NamedObject> Members

        public bool Equals(NamedObject other)
        {
            return this.Value.Equals(other.Value);
        }

        #endregion
    }


}
