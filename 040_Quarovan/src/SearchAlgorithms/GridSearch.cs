/*
 * Minimizes a model over a grid of candidate inputs, where every combination of each dimension's
 * values is evaluated and the lowest non-NaN model value wins. FindExtreme first runs one full
 * grid. While the best point lies on the edge of a movable interval dimension, it shifts that
 * dimension's range and searches again, up to MaxGridMoves times. It then narrows the grid around
 * the best point for as many passes as the largest NumberOfRefinements. The SearchArea's
 * dimensions are changed in place, and modelSamples remembers every evaluated input across passes,
 * so a point shared between grids is computed only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    /// <summary>
    /// PGridSearch is an implementaion of a grid-search as an optermization method
    /// to search extreme values in a numerical 2D-model with input parameters and 
    /// an output parameter
    /// </summary>
    public class GridSearch : ExtremeSearchAlgorithm
    {
        /// <summary>
        /// Rounded input vectors already evaluated during the current FindExtreme call. The set is
        /// cleared only at the start of that call, so moved and refined grids skip points that
        /// earlier passes computed.
        /// </summary>
        private readonly ArrayHashSet modelSamples = new ArrayHashSet();
        /// <summary>
        /// Absolute tolerance used when matching a best input against a dimension's bounds or
        /// enumerated values.
        /// </summary>
        private const double Tolerance = 0.000001;
        /// <summary>
        /// Upper bound on DoProgress calls per grid pass, used to compute the reporting step.
        /// </summary>
        private const int MaxProgressInvokations = 1000;

        //statistics
        private int counter;
        /// <summary>
        /// counter counts model evaluations and reusedCounter counts skipped grid points in the
        /// current pass; both are reported and reset after each pass.
        /// </summary>
        private int reusedCounter;

        public override ModelSample FindExtreme(SearchArea searchArea, GetModelValue myGetModelValue, DoProgress doProgress = null, DoTextualProgress doTextualProgress = null, DoBestResultProgress doBestResultProgress = null)
        {
            SetProgressDelegates(doProgress, doTextualProgress, doBestResultProgress); 
          

            // Start each search with an empty cache so results from a previous call with another
            // model are never reused.
            modelSamples.Clear();
            foreach (var searchDimension in searchArea.Dimensions.Where(p => p.SearchValuesType == SearchValuesType.Enumerated))
            {
                // Enumerated values are sorted in place so that RefineGrid can take the neighbours
                // by index as the nearest lower and higher values.
                searchDimension.EnumeratedValues.Sort();
            }

            // The first pass has no prior best. It returns null when every model value is NaN, and
            // then no moves or refinements are tried.
            ModelSample minSample = FindGridExtreme(searchArea, myGetModelValue, null);

            DoTextualProgress(ProgressType.Detailed, string.Format("First search calculations: {0} ({1}), SF = {2:F3}", counter, reusedCounter, minSample != null ? minSample.ModelValue : double.NaN));
            counter = 0;
            reusedCounter = 0;
                
            if (minSample != null) {
                // Each move shifts the grid by one Interval toward the edge the best point
                // touched. The loop stops once the best point is interior on all movable
                // dimensions or MaxGridMoves is reached.
                for (int i = 0; i < searchArea.MaxGridMoves && IsSampleOnEdge(searchArea, minSample.Input); i++) {
                    MoveSampleToCenter(searchArea, minSample.Input);
                    // Passing the current best in means a moved grid can only replace it with a
                    // strictly lower value.
                    minSample = FindGridExtreme(searchArea, myGetModelValue, minSample);

                    DoTextualProgress(ProgressType.Detailed, string.Format("Moved grid calculations: {0} ({1}), SF = {2:F3}", counter, reusedCounter, minSample.ModelValue));
                    counter = 0;
                    reusedCounter = 0;
                }

                // Runs once per refinement level. With NumberOfRefinements of 0, 2 and 1 across
                // dimensions, two passes run, and each dimension drops to a single fixed value
                // once its own count is used up.
                for (int refinements = 0; CanRefine(searchArea, refinements); refinements++) {
                    RefineGrid(searchArea, refinements, minSample.Input);
                    minSample = FindGridExtreme(searchArea, myGetModelValue, minSample);

                    DoTextualProgress(ProgressType.Detailed, string.Format("Refined grid calculations: {0} ({1}), SF = {2:F3}", counter, reusedCounter, minSample.ModelValue));
                    counter = 0;
                    reusedCounter = 0;
                }
            }

            return minSample;
        }

        /// <summary>
        /// Evaluates every grid point not seen before and returns the lowest-valued sample,
        /// starting from the minSample passed in. Points already in modelSamples are skipped; they
        /// were compared against the running best in an earlier pass, whose result arrives here as
        /// minSample.
        /// </summary>
        private ModelSample FindGridExtreme(SearchArea searchArea, GetModelValue getModelValue, ModelSample minSample)
        {
            var sourceLists = new List<List<double>>();
            foreach (var t in searchArea.Dimensions)
            {
                sourceLists.Add(new List<double>(t.GetValues()));
            }
            var fullFactorial = NumericListSupport.GetFullFactorialCombination(sourceLists);

            // counterStep is the number of points between progress reports. With fewer than
            // MaxProgressInvokations points it is 0, so progress is reported after every point;
            // for 5000 points it is 5, giving 1000 reports.
            int progressCounter = 0, k = 0, counterStep = fullFactorial.Count / MaxProgressInvokations;
            foreach (var item in fullFactorial)
            {
                progressCounter++;
                k++;
                // Inputs are rounded to 9 decimals so values that differ only by floating-point
                // noise share one cache key. The model is called with this rounded key, while the
                // sample keeps the unrounded input.
                var key = item.Select(p => Math.Round(p, 9)).ToArray();

                if (!modelSamples.Contains(key))
                {
                    var sample = new ModelSample(item.ToArray());
                    object data;
                    sample.ModelValue = getModelValue(key, out data);
                    sample.Data = data;
                    modelSamples.Add(key);
                    counter++;

                    // NaN results are never chosen, and a strictly lower value is required, so on
                    // ties the earlier point is kept.
                    if (!double.IsNaN(sample.ModelValue) &&
                        (minSample == null || sample.ModelValue < minSample.ModelValue))
                    {
                        minSample = sample;
                        DoBestResultProgress(sample.ModelValue, sample.Data);
                    }
                }
                else
                {
                    reusedCounter++;
                }

                if (progressCounter >= counterStep || k == fullFactorial.Count) // update progress at most about MaxProgressInvokations times and at the end
                {
                    progressCounter = 0;
                    DoProgress(k, fullFactorial.Count);
                }
            }

            return minSample;
        }

        /// <summary>
        /// Reports whether the best input sits on the minimum or maximum of any dimension that may
        /// move, is an Interval dimension and has more than two values. With two or fewer values
        /// every point is on an edge, so such dimensions are never moved.
        /// </summary>
        private bool IsSampleOnEdge(SearchArea searchArea, double[] sample)
        {
            for (int i = 0; i < searchArea.Dimensions.Count; i++)
            {
                if (searchArea.Dimensions[i].Move && searchArea.Dimensions[i].NumberOfValues > 2 && searchArea.Dimensions[i].SearchValuesType == SearchValuesType.Interval &&
                    (searchArea.Dimensions[i].MinValue.AlmostEquals(sample[i], Tolerance) ||
                     searchArea.Dimensions[i].MaxValue.AlmostEquals(sample[i], Tolerance)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shifts each qualifying dimension's range by one Interval toward the edge the sample
        /// touches and keeps the width. For example, bounds 0..10 with Interval 2 and the sample at
        /// 0 become -2..8. Dimensions where the sample is interior are left alone.
        /// </summary>
        private void MoveSampleToCenter(SearchArea searchArea, double[] sample)
        {
            for (int i = 0; i < searchArea.Dimensions.Count; i++)
            {
                var searchDimension = searchArea.Dimensions[i];
                if (searchDimension.Move && searchDimension.NumberOfValues > 2 && searchDimension.SearchValuesType == SearchValuesType.Interval)
                {
                    var interval = searchDimension.Interval;
                    if (searchDimension.MinValue.AlmostEquals(sample[i], Tolerance))
                    {
                        searchDimension.MinValue -= interval;
                        searchDimension.MaxValue -= interval;
                    }
                    else if (searchDimension.MaxValue.AlmostEquals(sample[i], Tolerance))
                    {
                        searchDimension.MinValue += interval;
                        searchDimension.MaxValue += interval;
                    }
                }
            }
        }

        private bool CanRefine(SearchArea searchArea, int refinements)
        {
            // True while at least one dimension still has refinement passes left beyond the given
            // count.
            return searchArea.Dimensions.Any(p => p.NumberOfRefinements > refinements);
        }

        /// <summary>
        /// Rebuilds every dimension around input for one refinement pass. Dimensions with
        /// refinements left get three values centred on input at half the previous spacing.
        /// Dimensions without refinements left are fixed at input, so they no longer multiply the
        /// grid size.
        /// </summary>
        private void RefineGrid(SearchArea searchArea, int refinements, double[] input)
        {
            for (int i = 0; i < searchArea.Dimensions.Count; i++)
            {
                var searchDimension = searchArea.Dimensions[i];
                if (refinements < searchDimension.NumberOfRefinements)
                {
                    if (searchDimension.SearchValuesType == SearchValuesType.Interval)
                    {
                        // For input 4 and Interval 2 this gives bounds 3..5 with three values.
                        var inc = searchDimension.Interval / 2;
                        searchDimension.MinValue = input[i] - inc;
                        searchDimension.MaxValue = input[i] + inc;
                        searchDimension.NumberOfValues = 3;
                    }
                    else
                    {
                        // The best value is located in the sorted list so that its neighbours give
                        // the local spacing.
                        var index = NumericListSupport.GetIndex(searchDimension.EnumeratedValues, input[i], Tolerance);
                        // If the best value is not found within Tolerance, or the list has a
                        // single value, there is no spacing to halve, so the dimension is fixed.
                        if (index == -1 || searchDimension.EnumeratedValues.Count == 1)
                        {
                            searchDimension.EnumeratedValues.Clear();
                            searchDimension.EnumeratedValues.Add(input[i]);
                        } 
                        else if (index == 0)
                        {
                            // At the first position only the upper gap exists, so it is mirrored
                            // below: the list 1, 3, 7 with input 1 becomes 0, 1, 2.
                            var inc = (searchDimension.EnumeratedValues[1] - searchDimension.EnumeratedValues[0]) / 2;
                            searchDimension.EnumeratedValues.Clear();
                            searchDimension.EnumeratedValues.Add(input[i] - inc);
                            searchDimension.EnumeratedValues.Add(input[i]);
                            searchDimension.EnumeratedValues.Add(input[i] + inc);
                        }
                        else if (index == searchDimension.EnumeratedValues.Count - 1)
                        {
                            // At the last position only the lower gap exists, so it is mirrored
                            // above: the list 1, 3, 7 with input 7 becomes 5, 7, 9.
                            var inc = (searchDimension.EnumeratedValues[searchDimension.EnumeratedValues.Count - 1] - searchDimension.EnumeratedValues[searchDimension.EnumeratedValues.Count - 2]) / 2;
                            searchDimension.EnumeratedValues.Clear();
                            searchDimension.EnumeratedValues.Add(input[i] - inc);
                            searchDimension.EnumeratedValues.Add(input[i]);
                            searchDimension.EnumeratedValues.Add(input[i] + inc);
                        }
                        else
                        {
                            // Interior values use each side's own half-gap: the list 1, 3, 7 with
                            // input 3 becomes 2, 3, 5.
                            var dec = (searchDimension.EnumeratedValues[index] - searchDimension.EnumeratedValues[index - 1]) / 2;
                            var inc = (searchDimension.EnumeratedValues[index + 1] - searchDimension.EnumeratedValues[index]) / 2;
                            searchDimension.EnumeratedValues.Clear();
                            searchDimension.EnumeratedValues.Add(input[i] - dec);
                            searchDimension.EnumeratedValues.Add(input[i]);
                            searchDimension.EnumeratedValues.Add(input[i] + inc);
                        }
                    }
                }
                else
                {
                    if (searchDimension.SearchValuesType == SearchValuesType.Interval)
                    {
                        searchDimension.MinValue = input[i];
                        searchDimension.MaxValue = input[i];
                        searchDimension.NumberOfValues = 1;
                    }
                    else
                    {
                        searchDimension.EnumeratedValues.Clear(); 
                        searchDimension.EnumeratedValues.Add(input[i]);
                    }
                }
            }
        }
    }
}
