using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.IO
{
    /// <summary>
    /// Defines a set of imports, based on an xml file
    /// </summary>
    [XmlNoKey]
    public class ImportSet : ImportSetBase<ImportItem>
    {
    }
}
