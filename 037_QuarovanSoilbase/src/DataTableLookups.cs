using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Quarovan.Soilbase
{
    /// <summary>
    /// Lookup tables made from the rows of a database table.
    /// </summary>
    public static class DataTableLookups
    {
        /// <summary>
        /// One entry per row, with the key and value the selectors give; a key met twice throws.
        /// </summary>
        public static IDictionary<TKey, TValue> TableToDictionary<TKey, TValue>(this DataTable table,
            Func<DataRow, TKey> keySelector, Func<DataRow, TValue> valueSelector)
        {
            return table.Rows.Cast<DataRow>().ToDictionary(keySelector, valueSelector);
        }
    }
}
