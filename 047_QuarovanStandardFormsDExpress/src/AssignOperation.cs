/*
 * Assignment as a grid operation: every selected double cell is overwritten with the modification
 * value, and the proposed default is the one value the selection already shares.
 */
using System.Linq;
using DevExpress.XtraGrid.Views.Grid;

namespace Quarovan.Standard.Forms.DExpress
{
    public class AssignOperation : GridOperation
    {
        private const string AssignRepresentation = "=";

        public override double DefaultForSelected(GridView view)
        {
            var selectedValues = view.GetSelectedCells()
                .Where(x => view.GetRowCellValue(x.RowHandle, x.Column) != null)
                .Select(x => view.GetRowCellValue(x.RowHandle, x.Column))
                .Distinct()
                .Cast<double>()
                .ToArray();

            // For cells holding 2.0, 2.0 and null, the distinct non-null set is {2.0}, so 2.0 is
            // proposed; 2.0 with 3.0, or no values at all, give NaN.
            if (selectedValues.Length == 0 || selectedValues.Length > 1)
            {
                return double.NaN;
            }
            return selectedValues[0];
        }

        public override string ToString()
        {
            return AssignRepresentation;
        }

        protected override double Evaluate(double value, double modificationValue)
        {
            return modificationValue;
        }
    }
}
