/*
 * Holds a list of import items of type T that is created once and exposed directly, so callers
 * change its contents rather than replace it; ImportSet fixes T to ImportItem.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.IO
{
    [XmlNoKey]
    public class ImportSetBase<T> where T : ImportItem
    {
        private readonly List<T> importItems = new List<T>();

        [ReadOnly(true)]
        public List<T> ImportItems
        {
            get
            {
                return importItems;
            }
        }
    }

    public partial class ImportSet : ImportSetBase<ImportItem>
    {
    }
}
