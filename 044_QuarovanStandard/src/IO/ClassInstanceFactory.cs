namespace Quarovan.Standard.IO
{
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Global registry of creators used while reading XML; factories are asked in registration
    /// order and the first that can handle the type wins.
    /// </summary>
    public static class ClassInstanceFactory
    {
        private static readonly List<IClassInstanceFactory> factories = new List<IClassInstanceFactory>();

        /// <summary>
        /// Shared static state: readers set the current node before asking for an instance, and it
        /// stays until it is replaced.
        /// </summary>
        private static XmlNode node;

        /// <summary>
        /// Register the factory to use, to get a class instance of the specific type
        /// </summary>
        /// <param name="factory"></param>
        public static void Register(IClassInstanceFactory factory)
        {
            factories.Add(factory);
        }

        /// <summary>
        /// Create a instance of the given type
        /// </summary>
        /// <param name="type">The type to create an instance from</param>
        /// <returns>An instance or null if no class factory can create the given type</returns>
        public static object CreateInstance(System.Type type)
        {
            // ask all the registered factory instances if an reader is possible
            foreach (var factory in factories)
            {
                if (factory.CanHandle(type))
                {
                    return factory.CreateInstance(type, node);
                }
            }
            return null;
        }

        public static void SetCurrentXmlInformation(XmlNode xmlCurrentNode)
        {
            node = xmlCurrentNode;
        }

        public static void Clear()
        {
            factories.Clear();
        }
    }
}
