/*
 * Applies an assignment or arithmetic operation to every selected cell of a DevExpress grid view.
 * Each strategy gives its operator symbol through ToString, a per-cell Evaluate and a suggested
 * operand through DefaultForSelected. EvaluateForSelected reads each selected cell, evaluates it
 * and writes the result back.
 */
using System.Linq;

using DevExpress.XtraGrid.Views.Grid;

namespace Quarovan.Standard.Forms.DExpress {
    public abstract class GridEditValueStrategy<T> {

        public abstract override string ToString();

        protected abstract object Evaluate(object value, object modificationValue);


        /// <summary>
        /// EndDelay runs in finally, so it still pairs with BeginDelay when Evaluate or
        /// SetRowCellValue throws. TU is not tied to T, and the operand's type is checked only when
        /// the operator binds at runtime.
        /// </summary>
        public void EvaluateForSelected<TU>(GridView view, TU modificationValue) {
            Delayed.BeginDelay();
            try {
                foreach (var cell in view.GetSelectedCells()) {
                    var value = view.GetRowCellValue(cell.RowHandle, cell.Column);

                    view.SetRowCellValue(cell.RowHandle, cell.Column,
                        Evaluate(value, modificationValue));
                }
            } finally {
                Delayed.EndDelay();
            }
        }

        /// <summary>
        /// default(T) is returned, for example 0 for double.
        /// </summary>
        public virtual T DefaultForSelected(GridView view) {
            return default!;
        }

        public static readonly GridEditValueStrategy<T>[] Strategies = new GridEditValueStrategy<T>[] {
            new AssignStrategy<T>(),
            new PlusStrategy<T>(),
            new MinusStrategy<T>(),
            new MultiplyStrategy<T>(),
            new DivideStrategy<T>(),
            new LessThanStrategy<T>(),
            new GreaterThanStrategy<T>()
        };
    }

    public class AssignStrategy<T> : GridEditValueStrategy<T> {

        public override string ToString() {
            return "=";
        }

        protected override object Evaluate(object value, object modificationValue) {
            return modificationValue;
        }

        /// <summary>
        /// If all the selected cells hold one value, that value is offered. Otherwise default(T) is
        /// used. The cast to T throws if a non-null cell value is not of type T.
        /// </summary>
        public override T DefaultForSelected(GridView view) {
            var distinct =
                view.GetSelectedCells().Select(
                        x => view.GetRowCellValue(x.RowHandle, x.Column))
                    .Distinct().Select(x => x == null ? default! : (T)x).ToArray();
            // Example: cells 2.5 and 2.5 leave one distinct value, so 2.5 is offered; 2.5 and 3
            // leave two, so default(T) is returned.
            return distinct.Length == 1 ? distinct[0] : default!;
        }
    }

    public class PlusStrategy<T> : GridEditValueStrategy<T> {

        public override string ToString() {
            return "+";
        }

        protected override object Evaluate(object value, object modificationValue) {
            // The operator binds at runtime from the actual types, so a double cell plus an int
            // operand gives a double; types without + throw RuntimeBinderException.
            return ((dynamic)value) + modificationValue;
        }
    }

    public class MinusStrategy<T> : GridEditValueStrategy<T> {

        public override string ToString() {
            return "-";
        }

        protected override object Evaluate(object value, object modificationValue) {
            return ((dynamic)value) - modificationValue;
        }
    }

    public class MultiplyStrategy<T> : GridEditValueStrategy<T> {

        public override T DefaultForSelected(GridView view) {
            // The int 1 is converted to T at runtime, giving 1.0 for double.
            return (dynamic)1;
        }

        public override string ToString() {
            return "*";
        }

        protected override object Evaluate(object value, object modificationValue) {
            return ((dynamic)value) * modificationValue;
        }
    }

    public class DivideStrategy<T> : GridEditValueStrategy<T> {

        public override T DefaultForSelected(GridView view) {
            return (dynamic)1;
        }


        public override string ToString() {
            return "/";
        }

        protected override object Evaluate(object value, object modificationValue) {
            // Two int values give integer division, so 7 / 2 is 3, and an int divisor of zero
            // throws DivideByZeroException.
            return ((dynamic)value) / modificationValue;
        }
    }
}
