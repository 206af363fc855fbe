/*
 * Base for bulk operations on the selected cells of a grid view. EvaluateForSelected sends each
 * selected double cell through the subclass's Evaluate and writes the result back.
 * DefaultForSelected proposes a starting value, and ToString gives the operation's symbol.
 */
using DevExpress.XtraGrid.Views.Grid;

namespace Quarovan.Standard.Forms.DExpress
{
    public abstract class GridOperation
    {
        public void EvaluateForSelected(GridView view, double modificationValue)
        {

            // Updates run between Delayed.BeginDelay and EndDelay, and the finally block makes
            // EndDelay run even when a write throws.
            Delayed.BeginDelay();
            try
            {
                foreach (var selectedCell in view.GetSelectedCells())
                {
                    var cellValue = view.GetRowCellValue(selectedCell.RowHandle, selectedCell.Column);
                    // Empty cells are treated as NaN, so an operation such as assignment can still
                    // fill them.
                    if (cellValue == null)
                    {
                        cellValue = double.NaN;
                    }

                    // Negative row handles are skipped, so only data rows change; cells holding
                    // anything other than a double are skipped too.
                    if (selectedCell.RowHandle < 0) continue;
                    if (cellValue is double)
                    {
                        view.SetRowCellValue(selectedCell.RowHandle, selectedCell.Column, Evaluate((double)cellValue, modificationValue));
                    }
                }
            }
            finally
            {
                Delayed.EndDelay();
            }
        }

        public abstract double DefaultForSelected(GridView view);

        public abstract override string ToString();

        protected abstract double Evaluate(double value, double modificationValue);
    }
}
