/*
 * Six grid operations, each giving a one-character symbol through ToString, a binary Evaluate that
 * combines a cell value with a modification value, and a default modification value for the
 * selected cells. The arithmetic defaults are identity values, 0 for plus and minus and 1 for
 * multiply and divide, so Evaluate(v, default) returns v. The comparison operations clamp:
 * LessThan keeps the smaller of the two values and defaults to the largest selected value,
 * GreaterThan keeps the larger and defaults to the smallest, so with the default every selected
 * cell is unchanged.
 */
using System.Linq;
using DevExpress.XtraGrid.Views.Grid;

namespace Quarovan.Standard.Forms.DExpress
{
    public class PlusOperation : GridOperation
    {
        private const string PlusRepresentation = "+";

        public override double DefaultForSelected(GridView view)
        {
            return 0.0;
        }

        public override string ToString()
        {
            return PlusRepresentation;
        }

        protected override double Evaluate(double value, double modificationValue)
        {
            return value + modificationValue;
        }
    }

    public class MinusOperation : GridOperation
    {
        private const string MinusRepresentation = "-";

        public override double DefaultForSelected(GridView view)
        {
            return 0.0;
        }

        public override string ToString()
        {
            return MinusRepresentation;
        }

        protected override double Evaluate(double value, double modificationValue)
        {
            return value - modificationValue;
        }
    }

    public class MultiplyOperation : GridOperation
    {
        private const string MultiplyRepresentation = "*";

        public override double DefaultForSelected(GridView view)
        {
            return 1.0;
        }

        public override string ToString()
        {
            return MultiplyRepresentation;
        }

        protected override double Evaluate(double value, double modificationValue)
        {
            return value*modificationValue;
        }
    }

    public class DivideOperation : GridOperation
    {
        private const string DivideRepresentation = "/";

        public override double DefaultForSelected(GridView view)
        {
            return 1.0;
        }

        public override string ToString()
        {
            return DivideRepresentation;
        }

        /// <summary>
        /// With a zero modificationValue, double division gives positive or negative infinity, or
        /// NaN for 0/0, and does not throw.
        /// </summary>
        protected override double Evaluate(double value, double modificationValue)
        {
            return value/modificationValue;
        }
    }

    public class LessThanOperation : GridOperation
    {
        private const string LessThanRepresentation = "<";

        public override double DefaultForSelected(GridView view)
        {
            // Cast<double> unboxes each cell value, so a cell holding an int or null throws; Max
            // throws InvalidOperationException when no cell is selected.
            double[] values = view.GetSelectedCells().Select(x => view.GetRowCellValue(x.RowHandle, x.Column)).Cast<double>().ToArray();
            return values.Max();
        }

        public override string ToString()
        {
            return LessThanRepresentation;
        }

        /// <summary>
        /// Caps value at modificationValue: selected cells 3, 7 and 5 evaluated with 4 give 3, 4
        /// and 4, while the default 7 leaves them as they are.
        /// </summary>
        protected override double Evaluate(double value, double modificationValue)
        {
            return System.Math.Min(value, modificationValue);
        }
    }

    public class GreaterThanOperation : GridOperation
    {
        private const string GreaterThanRepresentation = ">";

        public override double DefaultForSelected(GridView view)
        {
            // Same reading of the selection as in LessThan, but taking the minimum: for cells 3, 7
            // and 5 the default is 3.
            double[] values = view.GetSelectedCells().Select(x => view.GetRowCellValue(x.RowHandle, x.Column)).Cast<double>().ToArray();
            return values.Min();
        }

        public override string ToString()
        {
            return GreaterThanRepresentation;
        }

        /// <summary>
        /// Raises value to at least modificationValue: cells 3, 7 and 5 evaluated with 6 give 6, 7
        /// and 6.
        /// </summary>
        protected override double Evaluate(double value, double modificationValue)
        {
            return System.Math.Max(value, modificationValue);
        }
    }
}
