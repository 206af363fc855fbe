/*
 * Reads only the layout version stored in an XML layout file, by deserializing the file at path
 * against the object's type name and property info array.
 */
namespace Quarovan.Standard.Forms.DExpress;

using DevExpress.Utils.Serializing;
using DevExpress.Utils.Serializing.Helpers;

internal class CustomXmlXtraSerializer : XmlXtraSerializer
{
    public string GetLayoutVersion(object obj, string path)
    {
        var info = Deserialize(path, obj.GetType().Name, CreateXtraObjectInfoArray(obj));
        return DeserializeHelper.GetLayoutVersion(info);
    }
}
