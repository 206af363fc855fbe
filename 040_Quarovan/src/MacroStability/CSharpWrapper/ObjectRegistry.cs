using System.Collections.Generic;
using System.Linq;

namespace Quarovan.MacroStability.CSharpWrapper
{
    /// <summary>
    /// Object that keeps track of all objects that are serialized.
    /// </summary>
    internal class ObjectRegistry
    {
        /// <summary>
        /// Keys use the objects' own equality. Two distinct objects that compare equal share one
        /// id.
        /// </summary>
        private readonly Dictionary<object, int> objects = new Dictionary<object, int>();

        private int currentId = 0;

        /// <summary>
        /// Gets identifier of object from registry by, if it is not already there it is added.
        /// </summary>
        /// <param name="object"> Object to be registered.</param>
        /// <returns>The id of the object.</returns>
        public int GetId(object @object)
        {
            AddsObjectToRegistryIfNotExistsInRegistry(@object);
            return objects[@object];
        }

        /// <summary>
        /// Gets the object from registry by identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>The object with the id that is given.</returns>
        public object GetObject(int id)
        {
            // A linear search over all entries. It throws when no object has the id.
            return (from x in objects where x.Value == id select x.Key).First();
        }

        private void AddsObjectToRegistryIfNotExistsInRegistry(object @object)
        {
            if (!IsObjectInRegistry(@object))
            {
                AddObjectToRegistry(@object);
            }
        }

        private bool IsObjectInRegistry(object @object)
        {
            return objects.ContainsKey(@object);
        }

        private void AddObjectToRegistry(object @object)
        {
            // Ids are handed out in order of first registration: 0, 1, 2 and so on. The same
            // object always gets the same id.
            objects.Add(@object, currentId);
            currentId++;
        }
    }
}
