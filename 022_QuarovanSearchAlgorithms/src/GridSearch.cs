/*
 * Finds the lowest model value over a search area by evaluating full grids in three stages. The
 * first pass evaluates every combination of the dimensions' values. While the best sample sits on
 * the edge of a movable interval dimension, the window is shifted and the grid evaluated again, up
 * to MaxGridMoves times. Each refinement pass then narrows every dimension to three values around
 * the best point, or to that single value once its refinements are used up. All passes share a
 * cache of rounded inputs, and the best sample is handed from pass to pass, so only a strictly
 * lower value replaces it.
 */
using System;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    /// <summary>
    /// Grid search method that searches extrema by first "over-sampling" the search area
    /// finding an extreme value within the search area. This is followed by a maximum of
    /// MaxGridMoves reinitializations of the center sample.
    /// </summary>
    public class GridSearch : ExtremeSearchAlgorithm
    {
        /// <summary>
        /// This tolerance is used when comparing a best coordinate to a dimension's bounds or to
        /// its enumerated values.
        /// </summary>
        private const double Tolerance = 0.000001;
        /// <summary>
        /// Caps the progress callbacks per grid pass at about this many; the stride is computed in
        /// FindGridExtreme.
        /// </summary>
        private const int MaxProgressInvokations = 1000;
        /// <summary>
        /// Counts fresh evaluations in the current pass, while reusedCounter counts grid points
        /// skipped because they were already cached. Both are reset after each pass's textual
        /// report.
        /// </summary>
        private int counter;
        /// <summary>
        /// Holds the inputs already evaluated in the current FindExtreme call, keyed on values
        /// rounded to 9 decimals.
        /// </summary>
        private ArrayHashSet modelSamples = new ArrayHashSet();
        private int reusedCounter;

        public override ModelSample FindExtreme(SearchArea searchArea, GetModelValue myGetModelValue,
            DoProgress doProgress = null, DoTextualProgress doTextualProgress = null, DoBestResultProgress doBestResultProgress = null)
        {
            SetProgressDelegates(doProgress, doTextualProgress, doBestResultProgress);
            // Clearing here gives each call an empty cache, while grid points shared by later
            // moves or refinements within the call are still reused.
            modelSamples.Clear();
            // sort all the enumerators correctly
            foreach (var dimension in searchArea.Dimensions.Where(p => p.SearchValuesType == SearchValuesType.Enumerated))
            {
                // RefineGrid takes the neighbours of the best value by index. Sorted order makes
                // those the nearest smaller and larger values, so the half-gaps it builds are
                // non-negative.
                dimension.EnumeratedValues.Sort();
            }

            // Passing null lets the first non-NaN value become the best. If every value is NaN the
            // result stays null, the move and refine stages are skipped, and null is returned.
            var minSample = FindGridExtreme(searchArea, myGetModelValue, null);
            DoTextualProgress($"First search calculations: {counter} ({reusedCounter}), SF = {((minSample != null) ? minSample.ModelValue : double.NaN):F3}");
            counter = 0;
            reusedCounter = 0;

            // retrieve the appropriate minimum
            if (minSample != null)
            {
                var moves = 0;
                // Moves stop at MaxGridMoves even if the best sample is still on an edge. Each
                // pass receives the current best, so a move can only keep it or improve on it.
                while (moves < searchArea.MaxGridMoves && IsSampleOnEdge(searchArea, minSample.Input))
                {
                    // Only the dimension bounds shift; minSample.Input itself is left unchanged.
                    MoveSampleToCenter(searchArea, minSample.Input);
                    minSample = FindGridExtreme(searchArea, myGetModelValue, minSample);
                    moves++;
                    DoTextualProgress($"Moved grid calculations: {counter} ({reusedCounter}), SF = {minSample.ModelValue:F3}");
                    counter = 0;
                    reusedCounter = 0;
                }

                // refine, fixate
                var refinements = 0;
                // Refinement number r applies to a dimension only while its NumberOfRefinements
                // exceeds r, and the loop ends once no dimension has refinements left.
                while (CanRefine(searchArea, refinements))
                {
                    RefineGrid(searchArea, refinements, minSample.Input);
                    minSample = FindGridExtreme(searchArea, myGetModelValue, minSample);
                    refinements++;
                    DoTextualProgress($"Refined grid calculations: {counter} ({reusedCounter}), SF = {minSample.ModelValue:F3}");
                    counter = 0;
                    reusedCounter = 0;
                }
            }

            return minSample;
        }

        private ModelSample FindGridExtreme(SearchArea searchArea, GetModelValue getModelValue, ModelSample minSample)
        {
            var listList = new System.Collections.Generic.List<System.Collections.Generic.List<double>>();
            foreach (var dimension in searchArea.Dimensions)
            {
                listList.Add(new System.Collections.Generic.List<double>(dimension.GetValues()));
            }

            // The lists are kept in dimension order and expanded so each combination holds one
            // value per dimension. The count is the product of the list sizes; for example, 3, 4
            // and 5 values give 60 points.
            var finalCombinedResult = NumericListSupport.GetFullFactorialCombination(listList);

            int i = 0, j = 0;
            var k = finalCombinedResult.Count;
            // With 5000 points the stride l is 5, so DoProgress fires on every fifth point. With
            // fewer than 1000 points l is 0 and j >= l always holds, so it fires on each point.
            var l = k/MaxProgressInvokations;
            foreach (var gridValue in finalCombinedResult)
            {
                // checked makes a counter overflow throw OverflowException instead of wrapping
                // around.
                i = checked(i + 1);
                j = checked(j + 1);
                // Grid points that agree to 9 decimals share one cache entry. The model is called
                // with this rounded input, while the stored sample keeps the unrounded grid
                // values.
                var input = gridValue.Select(p => (double)Math.Round(p, 9)).ToArray();
                if (!modelSamples.Contains(input))
                {
                    var sample = new ModelSample(gridValue.ToArray());
                    sample.ModelValue = getModelValue(input, out sample.Data);
                    modelSamples.Add(input);
                    counter++;
                    // NaN results are counted and cached but never become the best. Ties keep the
                    // earlier sample because the comparison is strict.
                    if (!double.IsNaN(sample.ModelValue) && (minSample == null || sample.ModelValue < minSample.ModelValue))
                    {
                        minSample = sample;
                        DoBestResultProgress(sample.ModelValue, sample.Data);
                    }
                }
                else
                {
                    reusedCounter++;
                }

                // The i == k test ensures a final DoProgress(k, k) even when k is not a multiple
                // of the stride.
                if (j >= l || i == k)
                {
                    j = 0;
                    DoProgress(i, k);
                }
            }

            return minSample;
        }

        /// <summary>
        /// Checks only interval dimensions that are flagged Move and have more than two values. A
        /// sample within Tolerance of such a dimension's MinValue or MaxValue counts as on the
        /// edge, so enumerated dimensions and dimensions with two or fewer values never trigger a
        /// move.
        /// </summary>
        private bool IsSampleOnEdge(SearchArea searchArea, double[] sample)
        {
            for (var i = 0; i < searchArea.Dimensions.Count; i++)
            {
                if (searchArea.Dimensions[i].Move && searchArea.Dimensions[i].NumberOfValues > 2 &&
                    searchArea.Dimensions[i].SearchValuesType == SearchValuesType.Interval)
                {
                    if (searchArea.Dimensions[i].MinValue.AlmostEquals(sample[i], Tolerance) ||
                        searchArea.Dimensions[i].MaxValue.AlmostEquals(sample[i], Tolerance))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Shifts each matching dimension's window by one Interval toward the bound the sample
        /// touches, keeping its width. For example, MinValue 0, MaxValue 10 and Interval 2.5 with
        /// the sample at 10 becomes 2.5 to 12.5. The dimension filter is the same as in
        /// IsSampleOnEdge, so the two methods stay in step.
        /// </summary>
        private void MoveSampleToCenter(SearchArea searchArea, double[] sample)
        {
            for (var i = 0; i < searchArea.Dimensions.Count; i++)
            {
                var dimension = searchArea.Dimensions[i];
                if (dimension.Move && dimension.NumberOfValues > 2 &&
                    dimension.SearchValuesType == SearchValuesType.Interval)
                {
                    var interval = dimension.Interval;
                    if (dimension.MinValue.AlmostEquals(sample[i], Tolerance))
                    {
                        dimension.MinValue -= interval;
                        dimension.MaxValue -= interval;
                    }
                    else if (dimension.MaxValue.AlmostEquals(sample[i], Tolerance))
                    {
                        dimension.MinValue += interval;
                        dimension.MaxValue += interval;
                    }
                }
            }
        }

        private bool CanRefine(SearchArea searchArea, int refinements)
        {
            return searchArea.Dimensions.Any(p => p.NumberOfRefinements > refinements);
        }

        /// <summary>
        /// Rewrites every dimension around the best input. Dimensions with refinements left get
        /// three values centred on it, and the rest are pinned to that single value, so later
        /// passes vary only the dimensions still refining.
        /// </summary>
        private void RefineGrid(SearchArea searchArea, int refinements, double[] input)
        {
            // adjust the search area
            for (var i = 0; i < searchArea.Dimensions.Count; i++)
            {
                var dimension = searchArea.Dimensions[i];
                if (refinements < dimension.NumberOfRefinements)
                {
                    if (dimension.SearchValuesType == SearchValuesType.Interval)
                    {
                        // An interval dimension gets a window one Interval wide; for example, best
                        // 4 with Interval 2 gives MinValue 3, MaxValue 5 and three values.
                        var part = dimension.Interval/2.0;
                        dimension.MinValue = input[i] - part;
                        dimension.MaxValue = input[i] + part;
                        dimension.NumberOfValues = 3;
                    }
                    else
                    {
                        var index = NumericListSupport.GetIndex(dimension.EnumeratedValues, input[i], Tolerance);
                        if (index == -1 || dimension.EnumeratedValues.Count == 1)
                        {
                            // this case should not happen
                            dimension.EnumeratedValues.Clear();
                            dimension.EnumeratedValues.Add(input[i]);
                        }
                        else if (index == 0)
                        {
                            // min value
                            var part = (dimension.EnumeratedValues[1] - dimension.EnumeratedValues[0])/2.0;
                            // At the first value, the gap to the second value is used on both
                            // sides. With 1, 3, 7 and best 1 the new list is 0, 1, 2, which
                            // reaches below the old smallest value.
                            dimension.EnumeratedValues.Clear();
                            dimension.EnumeratedValues.Add(input[i] - part);
                            dimension.EnumeratedValues.Add(input[i]);
                            dimension.EnumeratedValues.Add(input[i] + part);
                        }
                        else if (index == dimension.EnumeratedValues.Count - 1)
                        {
                            // max value
                            var part = (dimension.EnumeratedValues[dimension.EnumeratedValues.Count - 1] -
                                        dimension.EnumeratedValues[dimension.EnumeratedValues.Count - 2])/2.0;
                            // At the last value, the gap to the value before it is used on both
                            // sides. With 1, 3, 7 and best 7 the half-gap is 2, giving 5, 7, 9.
                            dimension.EnumeratedValues.Clear();
                            dimension.EnumeratedValues.Add(input[i] - part);
                            dimension.EnumeratedValues.Add(input[i]);
                            dimension.EnumeratedValues.Add(input[i] + part);
                        }
                        else
                        {
                            // inner value
                            var partMin = (dimension.EnumeratedValues[index] - dimension.EnumeratedValues[index - 1])/2.0;
                            var partMax = (dimension.EnumeratedValues[index + 1] - dimension.EnumeratedValues[index])/2.0;
                            dimension.EnumeratedValues.Clear();
                            dimension.EnumeratedValues.Add(input[i] - partMin);
                            dimension.EnumeratedValues.Add(input[i]);
                            dimension.EnumeratedValues.Add(input[i] + partMax);
                        }
                    }
                }
                else
                {
                    // A dimension with no refinements left collapses to the best coordinate and
                    // stays fixed in all later passes.
                    if (dimension.SearchValuesType == SearchValuesType.Interval)
                    {
                        dimension.MinValue = input[i];
                        dimension.MaxValue = input[i];
                        dimension.NumberOfValues = 1;
                    }
                    else
                    {
                        dimension.EnumeratedValues.Clear();
                        dimension.EnumeratedValues.Add(input[i]);
                    }
                }
            }
        }
    }
}
