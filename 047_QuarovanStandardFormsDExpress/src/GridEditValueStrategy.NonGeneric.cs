using System.Linq;
using DevExpress.XtraGrid.Views.Grid;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// <see cref="GridEditValueStrategy"/> defines how cell values in a grid are modified when
    /// applying the strategy to selected cells.
    /// </summary>
    public abstract class GridEditValueStrategy
    {
        /// <summary>
        /// All strategies that can be applied to a <see cref="GridView"/>
        /// </summary>
        public static readonly GridEditValueStrategy[] Strategies = new GridEditValueStrategy[]
                                                                      {
                                                                      new AssignStrategy(),
                                                                      new PlusStrategy(), new MinusStrategy(),
                                                                      new MultiplyStrategy(), new DivideStrategy(),
                                                                      new LessThanStrategy(), new GreaterThanStrategy()
                                                                      };

        /// <summary>
        /// Returns the default value for the selected grid cells for each of the 
        /// strategies.
        /// </summary>
        /// <param name="view">
        /// The <see cref="GridView"/> containing the cell values. 
        /// All selected cell values should have the same value, otherwise null
        /// is returned.
        /// </param>
        /// <returns>
        /// A default value that should be applied on a selected range of values.
        /// Returns null if all values within the selection are not the same.
        /// </returns>
        public abstract double? DefaultForSelected(GridView view);

        /// <summary>
        /// Returns a string representation of this strategy. This representation will
        /// serve as basis for a graphical visualisation for this strategy.
        /// </summary>
        public abstract override string ToString();

        /// <summary>
        /// Calculates the new cell value from an existing <see cref="value"/> and
        /// user provided <see cref="modificationValue"/>.
        /// </summary>
        /// <param name="value">
        /// The value stored in a selected grid cell.
        /// </param>
        /// <param name="modificationValue">
        /// The value as entered by the user.
        /// </param>
        /// <returns>
        /// The new calculated value.
        /// </returns>
        protected abstract double Evaluate(double value, double modificationValue);

        /// <summary>
        /// Protected, so instances come only from the subclasses, such as those listed in
        /// Strategies.
        /// </summary>
        protected GridEditValueStrategy()
        {
        }

        /// <summary>
        /// Applies the strategy on each of the selected grid cells. The <see cref="modificationValue"/> is stored into the 
        /// <see cref="GridView.FocusedValue"/> property. 
        /// </summary>
        /// <param name="view">
        /// The <see cref="GridView"/> containing the cell values.
        /// </param>
        /// <param name="modificationValue">
        /// The value as entered by the user, which should be used to calculate the appropriate values within the grid.
        /// </param>
        public void EvaluateForSelected(GridView view, double modificationValue)
        {
            // The matching EndDelay sits in the finally block, so every BeginDelay is paired with
            // one EndDelay, even when a cell throws.
            Quarovan.Standard.Delayed.BeginDelay();
            try
            {
                // Cells are changed one at a time as the loop reaches them. If a later cell
                // throws, the earlier cells keep their new values; nothing is rolled back.
                foreach (var cell in view.GetSelectedCells())
                {
                    // The value is read per cell through its row handle and column, so a selection
                    // spanning several columns is handled cell by cell.
                    var currentValue = view.GetRowCellValue(cell.RowHandle, cell.Column);
                    // The type check is on the boxed value, so only cells holding a double pass.
                    // Other numeric types such as int or decimal fail it too.
                    if (currentValue is double)
                    {
                        view.SetRowCellValue(cell.RowHandle, cell.Column
                            , Evaluate((double)currentValue, modificationValue));
                    }
                    else
                    {
                        // Throwing here stops the whole loop rather than skipping the cell. A null
                        // or non-double cell therefore ends the operation partway through the
                        // selection.
                        throw new System.NotImplementedException("Cannot apply strategy on non double-typed cells.");
                    }
                }
            }
            finally
            {
                // Runs on success and on the exception above, keeping the Begin/End calls
                // balanced.
                Quarovan.Standard.Delayed.EndDelay();
            }
        }
    }

    /// <summary>
    /// Always evaluates to the original value.
    /// </summary>
    public class AssignStrategy : GridEditValueStrategy
    {
        /// <summary>
        /// This single character is what ToString returns, and it forms the basis of the strategy's
        /// visual representation.
        /// </summary>
        private const string AssignRepresentation = "=";

        /// <summary>
        /// Default for this strategy is equal to the value of all values in the
        /// selected <see cref="GridCell"/>s.
        /// </summary>
        /// <param name="view">
        /// The <see cref="GridView"/> containing the cell values. 
        /// All selected cell values should have the same value, otherwise null
        /// is returned.
        /// </param>
        /// <returns>
        /// Returns a default value for this strategy.
        /// Returns null if the default value is not applicable.
        /// </returns>
        public override double? DefaultForSelected(GridView view)
        {
            // Distinct runs on the boxed cell values before the cast, so equal doubles collapse
            // into one entry. An empty selection leaves the array empty and indexing it throws; an
            // empty cell gives null, and a non-double cell makes the cast throw
            // InvalidCastException.
            var values = view.GetSelectedCells().Select(x => view.GetRowCellValue(x.RowHandle, x.Column)).Distinct().Cast<double?>().ToArray();
            if (values.Length > 1)
            {
                return null;
            }
            // Reached with exactly one distinct value, so the whole selection shares it. For cells
            // 4, 4, 4 the default is 4; for 4, 4, 5 it is null.
            return values[0];
        }

        /// <summary>
        /// Simply returns the <see cref="AssignRepresentation"/>.
        /// </summary>
        public override string ToString()
        {
            return AssignRepresentation;
        }

        /// <summary>
        /// Always returns the original <see cref="modificationValue"/>.
        /// </summary>
        /// <param name="value">
        /// The value stored in a selected grid cell.
        /// This value is ignored by this method implementation.
        /// </param>
        /// <param name="modificationValue">
        /// The value as entered by the user.
        /// </param>
        /// <returns>
        /// This method returns the <see cref="modificationValue"/>
        /// </returns>
        protected override double Evaluate(double value, double modificationValue)
        {
            // The current cell value is ignored, so every selected cell receives the same user
            // value.
            return modificationValue;
        }
    }

    /// <summary>
    /// Calculates a new value by adding the <see cref="modificationValue"/>
    /// onto the original <see cref="value"/>.
    /// </summary>
    public class PlusStrategy : GridEditValueStrategy
    {
        private const string PlusRepresentation = "+";

        /// <summary>
        /// Returns a default value of '0'.
        /// </summary>
        /// <param name="view">
        /// The <see cref="GridView"/> containing the cell values.
        /// </param>
        public override double? DefaultForSelected(GridView view)
        {
            // Zero is the neutral value for addition, so applying the default leaves every cell
            // unchanged.
            return 0;
        }

        /// <summary>
        /// Simply returns the <see cref="PlusRepresentation"/>.
        /// </summary>
        public override string ToString()
        {
            return PlusRepresentation;
        }

        /// <summary>
        /// Calculates a new value by adding the <see cref="modificationValue"/>
        /// onto the original <see cref="value"/>.
        /// </summary>
        /// <param name="value">
        /// The value stored in a selected grid cell.
        /// </param>
        /// <param name="modificationValue">
        /// The value as entered by the user.
        /// </param>
        /// <returns>
        /// The <see cref="value"/> plus <see cref="modificationValue"/>.
        /// </returns>
        protected override double Evaluate(double value, double modificationValue)
        {
            return value + modificationValue;
        }
    }

    /// <summary>
    /// Calculates a new value by subtracting the <see cref="modificationValue"/>
    /// from the original <see cref="value"/>.
    /// </summary>
    public class MinusStrategy : GridEditValueStrategy
    {
        private const string MinusRepresentation = "-";
        /// <summary>
        /// Returns a default value of '0'.
        /// </summary>
        /// <param name="view">
        /// The <see cref="GridView"/> containing the cell values.
        /// </param>
        public override double? DefaultForSelected(GridView view)
        {
            // Zero is the neutral value for subtraction, so applying the default leaves every cell
            // unchanged.
            return 0;
        }
 
        /// <summary>
        /// Simply returns the <see cref="MinusRepresentation"/>.
        /// </summary>
        public override string ToString()
        {
            return MinusRepresentation;
        }

        /// <summary>
        /// Calculates a new value by subtracting the <see cref="modificationValue"/>
        /// from the original <see cref="value"/>.
        /// </summary>
        /// <param name="value">
        /// The value stored in a selected grid cell.
        /// </param>
        /// <param name="modificationValue">
        /// The value as entered by the user.
        /// </param>
        /// <returns>
        /// The <see cref="value"/> minus <see cref="modificationValue"/>.
        /// </returns>
        protected override double Evaluate(double value, double modificationValue)
        {
            // The user value is subtracted from the cell, not the reverse. A cell of 10 with a
            // user value of 3 becomes 7.
            return value - modificationValue;
        }
    }

    /// <summary>
    /// Calculates a new value by multiplying the <see cref="modificationValue"/>
    /// with the original <see cref="value"/>.
    /// </summary>
    public class MultiplyStrategy : GridEditValueStrategy
    {
        private const string MultiplyRepresentation = "*";

        /// <summary>
        /// Returns a default value of '1'.
        /// </summary>
        /// <param name="view">
        /// The <see cref="GridView"/> containing the cell values.
        /// </param>
        public override double? DefaultForSelected(GridView view)
        {
            // One is the neutral value for multiplication, so applying the default leaves every
            // cell unchanged.
            return 1;
        }

        /// <summary>
        /// Simply returns the <see cref="MultiplyRepresentation"/>.
        /// </summary>
        public override string ToString()
        {
            return MultiplyRepresentation;
        }

        /// <summary>
        /// Calculates a new value by multiplying the <see cref="modificationValue"/>
        /// with the original <see cref="value"/>.
        /// </summary>
        /// <param name="value">
        /// The value stored in a selected grid cell.
        /// </param>
        /// <param name="modificationValue">
        /// The value as entered by the user.
        /// </param>
        /// <returns>
        /// The <see cref="value"/> times <see cref="modificationValue"/>.
        /// </returns>
        protected override double Evaluate(double value, double modificationValue)
        {
            return value * modificationValue;
        }
    }

    /// <summary>
    /// Calculates a new value by dividing the original <see cref="value"/> by 
    /// the <see cref="modificationValue"/>.
    /// </summary>
    public class DivideStrategy : GridEditValueStrategy
    {
        private const string DivideRepresentation = "/";

        /// <summary>
        /// Returns a default value of '1'.
        /// </summary>
        /// <param name="view">
        /// The <see cref="GridView"/> containing the cell values.
        /// </param>
        public override double? DefaultForSelected(GridView view)
        {
            // One is the neutral value for division, so applying the default leaves every cell
            // unchanged.
            return 1;
        }

        /// <summary>
        /// Simply returns the <see cref="DivideRepresentation"/>.
        /// </summary>
        public override string ToString()
        {
            return DivideRepresentation;
        }

        /// <summary>
        /// Calculates a new value by dividing the original <see cref="value"/> by 
        /// the <see cref="modificationValue"/>.
        /// </summary>
        /// <param name="value">
        /// The value stored in a selected grid cell.
        /// </param>
        /// <param name="modificationValue">
        /// The value as entered by the user.
        /// </param>
        /// <returns>
        /// The <see cref="value"/> divided by the <see cref="modificationValue"/>.
        /// </returns>
        protected override double Evaluate(double value, double modificationValue)
        {
            // Double division never throws. Dividing by 0 gives positive or negative infinity, and
            // 0 / 0 gives NaN, which is then written into the cell.
            return value / modificationValue;
        }
    }

    /// <summary>
    /// Calculates a new value by assigning at most the <see cref="modificationValue"/>
    /// to the original <see cref="value"/>.
    /// </summary>
    public class LessThanStrategy : GridEditValueStrategy
    {
        private const string LessThanRepresentation = "<";

        /// <summary>
        /// Returns the maximum value over all selected cells.
        /// </summary>
        /// <param name="view">
        /// The <see cref="GridView"/> containing the cell values.
        /// </param>
        public override double? DefaultForSelected(GridView view)
        {
            // Unlike the Assign default, this has no null result. An empty selection makes Max
            // throw InvalidOperationException, and a non-double cell makes the cast throw.
            var values = view.GetSelectedCells().Select(x => view.GetRowCellValue(x.RowHandle, x.Column)).Cast<double>().ToArray();  
            // The largest current value is the cap that leaves every cell unchanged. For 3, 7 and
            // 5 the default is 7, and applying it keeps all three.
            return values.Max();
        }

        /// <summary>
        /// Simply returns the <see cref="LessThanRepresentation"/>.
        /// </summary>
        public override string ToString()
        {
            return LessThanRepresentation;
        }

        /// <summary>
        /// Calculates a new value by assigning at most the <see cref="modificationValue"/>
        /// to the original <see cref="value"/>.
        /// </summary>
        /// <param name="value">
        /// The value stored in a selected grid cell.
        /// </param>
        /// <param name="modificationValue">
        /// The value as entered by the user.
        /// </param>
        /// <returns>
        /// The minimum value of <see cref="value"/> and <see cref="modificationValue"/>.
        /// </returns>
        protected override double Evaluate(double value, double modificationValue)
        {
            // Caps the cell at the user value. A cell of 9 with a cap of 7 becomes 7, and a cell
            // of 5 stays 5. If either argument is NaN, the result is NaN.
            return System.Math.Min(value, modificationValue);
        }
    }

    /// <summary>
    /// Calculates a new value by assigning at least the <see cref="modificationValue"/>
    /// to the original <see cref="value"/>.
    /// </summary>
    public class GreaterThanStrategy : GridEditValueStrategy
    {
        private const string GreaterThanRepresentation = ">";

        /// <summary>
        /// Returns the minimum value over all selected cells.
        /// </summary>
        /// <param name="view">
        /// The <see cref="GridView"/> containing the cell values.
        /// </param>
        public override double? DefaultForSelected(GridView view)
        {
            // An empty selection makes Min throw InvalidOperationException, and a non-double cell
            // makes the cast throw, the same as the maximum default.
            var values = view.GetSelectedCells().Select(x => view.GetRowCellValue(x.RowHandle, x.Column)).Cast<double>().ToArray();
            // The smallest current value is the floor that leaves every cell unchanged. For 3, 7
            // and 5 the default is 3.
            return values.Min();
        }

        /// <summary>
        /// Simply returns the <see cref="GreaterThanRepresentation"/>.
        /// </summary>
        public override string ToString()
        {
            return GreaterThanRepresentation;
        }

        /// <summary>
        /// Calculates a new value by assigning at least the <see cref="modificationValue"/>
        /// to the original <see cref="value"/>.
        /// </summary>
        /// <param name="value">
        /// The value stored in a selected grid cell.
        /// </param>
        /// <param name="modificationValue">
        /// The value as entered by the user.
        /// </param>
        /// <returns>
        /// The maximum value of <see cref="value"/> and <see cref="modificationValue"/>.
        /// </returns>
        protected override double Evaluate(double value, double modificationValue)
        {
            // Raises the cell to at least the user value. A cell of 2 with a floor of 3 becomes 3,
            // and a cell of 5 stays 5. If either argument is NaN, the result is NaN.
            return System.Math.Max(value, modificationValue);
        }
    }
}
