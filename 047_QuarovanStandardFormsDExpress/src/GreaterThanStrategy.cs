using System;
using System.Linq;
using DevExpress.XtraGrid.Views.Grid;
using Quarovan.Standard.Forms.Properties;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// A greater than strategy for editing a set of DevEx cells
    /// </summary>
    public class GreaterThanStrategy<T> : GridEditValueStrategy<T>
    {
        /// <summary>
        /// Calculates the currently selected cells for their minimum value
        /// </summary>
        public override T DefaultForSelected(GridView view)
        {
            // Every selected cell must box exactly a T or the cast throws. An empty selection
            // makes Min throw when T is a value type.
            var doubleCellValues = view.GetSelectedCells().Select(x => view.GetRowCellValue(x.RowHandle, x.Column)).Cast<T>().ToArray();
            return doubleCellValues.Min();
        }

        public override string ToString()
        {
            return ">";
        }

        protected override object Evaluate(object value, object modificationValue)
        {
            dynamic value1 = value;
            dynamic value2 = modificationValue;

            // Raising 3 to at least 5 gives 5. The Math.Max overload is chosen at run time from
            // the runtime types.
            return Math.Max(value1, value2);
        }
    }
}
