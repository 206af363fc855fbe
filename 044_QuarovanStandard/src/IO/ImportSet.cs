using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.IO
{
    /// <summary>
    /// Defines a set of imports, based on an xml file
    /// </summary>
    [XmlNoKey]
    public partial class ImportSet : ImportSetBase<ImportItem>
    {
    }
}
