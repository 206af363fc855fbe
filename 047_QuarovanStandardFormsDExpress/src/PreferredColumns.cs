/*
 * Tracks a page of at most MaxVisibleColumns columns over a wider set and keeps one column record
 * per property. StartColumn moves by whole pages, and IsProvided reports whether paging forward or
 * back is possible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Extensions;

namespace Quarovan.Standard.Forms.DExpress
{
    public class PreferredColumns: IUsed, IProvided
    {
        public static int MaxVisibleColumns = 100;

        public int StartColumn = 0;
        public int AvailableColumns = 0;

        private List<PreferredPropertyColumns> columns = new List<PreferredPropertyColumns>();

        public PreferredPropertyColumns GetPropertyColumns(BindPropertyInfo propertyInfo)
        {
            // A record is looked up with == on the property info and created on first request,
            // with fixed columns marked always visible.
            PreferredPropertyColumns owner = columns.FirstOrDefault(p => p.PropertyInfo == propertyInfo);
            if (owner == null)
            {
                owner = new PreferredPropertyColumns() {PropertyInfo = propertyInfo};
                owner.AlwaysVisible = propertyInfo.IsFixedColumn();
                columns.Add(owner);
            }
            return owner;
        }

        public void MovedNext()
        {
            // There is no upper bound here; IsProvided stops further moves instead. With 250
            // columns available, StartColumn goes 0, 100, 200, and then MoveNext is no longer
            // offered because 300 < 250 fails.
            StartColumn += MaxVisibleColumns;
        }

        public void MovePrevious()
        {
            StartColumn -= MaxVisibleColumns;
            // Clamped so that a page back from 50 lands on 0 rather than -50.
            StartColumn = Math.Max(0, StartColumn);
        }

        public bool ExceedsVisibleColumns()
        {
            return AvailableColumns > MaxVisibleColumns;
        }

        public bool IsUsed(string property)
        {
            return AvailableColumns > MaxVisibleColumns;
        }

        public bool IsProvided(string property)
        {
            switch (property)
            {
                case "MoveNext":
                    return StartColumn + MaxVisibleColumns < AvailableColumns;
                case "MovePrevious":
                    return StartColumn > 0;
                default:
                    return true;
            }
        }
    }

    public class PreferredPropertyColumns
    {
        public BindPropertyInfo PropertyInfo;
        public int AvailableColumns = 0;
        public int StartColumn = 0;
        public bool AlwaysVisible = false;

    }
}
