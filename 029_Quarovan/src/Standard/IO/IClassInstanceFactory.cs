using System;
using System.Xml;

namespace Quarovan.Standard.IO
{
    /// <summary>
    /// Definition of a factory creating class instances from Xml nodes.
    /// </summary>
    internal interface IClassInstanceFactory
    {
        bool CanHandle(Type type);

        object CreateInstance(Type type, XmlNode node);
    }
}
