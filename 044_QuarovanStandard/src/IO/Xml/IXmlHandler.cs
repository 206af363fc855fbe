using System;
namespace Quarovan.Standard.IO.Xml;

public interface IXmlHandler
{
    /// <summary>
    /// Optionally set the xml format version with which the file that will be read is written.
    /// If not set, IXmlHandler implementation should use its default.
    /// </summary>
    /// <param name="version"></param>
    void SetVersion(string version);

    /// <summary>
    /// Asks if the handler can handle the given type.
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    bool CanHandle(Type type);

    /// <summary>
    /// Returns wheter the handler can handle the given property.
    /// </summary>
    /// <param name="type"></param>
    /// <param name="property"></param>
    /// <returns></returns>
    bool CanHandle(Type type, string property);

    /// <summary>
    /// Returns the former type of the given property.
    /// </summary>
    /// <param name="type"></param>
    /// <param name="property"></param>
    /// <returns></returns>
    Type GetFormerPropertyType(Type type, string property);

    /// <summary>
    /// Handles an actual property value by assigning it to an actual target.
    /// </summary>
    /// <param name="target">The project object</param>
    /// <param name="property">The tag of the node</param>
    /// <param name="value">The deserialized object of the node</param>
    /// <param name="objects">The array of read objects; might be
    ///     required if the objects needs to be altered.</param>
    void Handle(object target, string property, object value, object[] objects);

    /// <summary>
    /// This takes a whole deserialized object, where Handle takes a single named property.
    /// </summary>
    void HandleObject(object target, object value);

    /// <summary>Upgrades the given target to the latest project version.</summary>
    /// <param name="target">The target; might be an int.</param>
    void Upgrade(object[] target);
}
