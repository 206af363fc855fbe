/*
 * CanHandle tests a Type, and CreateInstance builds an instance from an XmlNode.
 */
using System;
using System.Xml;

namespace Quarovan.Standard.IO;

public interface IClassInstanceFactory
{
    bool CanHandle(Type type);
    object CreateInstance(Type type, XmlNode node);
}
