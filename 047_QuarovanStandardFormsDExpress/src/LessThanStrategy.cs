using System;
using DevExpress.XtraGrid.Views.Grid;
using System.Linq;
using Quarovan.Standard.Forms.Properties;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// A less than strategy for editing a set of DevEx cells
    /// </summary>
    public class LessThanStrategy<T>: GridEditValueStrategy<T>
    {
        /// <summary>
        /// Calculates the currently selected cells for their maximum value
        /// </summary>
        public override T DefaultForSelected(GridView view)
        {
            // Cast<T> unboxes each cell value, so every selected cell must hold exactly a T; a
            // null or differently typed cell throws InvalidCastException. With no selection, Max
            // throws for value types T.
            var doubleCellValues = view.GetSelectedCells().Select(x => view.GetRowCellValue(x.RowHandle, x.Column)).Cast<T>().ToArray();
            return doubleCellValues.Max();
        }

        public override string ToString()
        {
            return "<";
        }

        protected override object Evaluate(object value, object modificationValue)
        {
            dynamic value1 = value;
            dynamic value2 = modificationValue;

            // Dynamic dispatch picks the Math.Min overload at run time, so T must be a numeric
            // type Math supports. Capping 12 at 10 gives 10.
            return Math.Min(value1, value2);
        }
    }
}
