/*
 * Builds a two-level fractional factorial set of model runs for a linear proxy. GetScenarios turns
 * each row from BuildInputTable into a task with x, u and an id joined from per-stochast headers.
 * BuildInputTable goes through every Low/High combination and keeps only the rows that pass
 * IsExperimentalDesign against the filters from GetFilters. Each filter is the product of a
 * non-empty subset of the generators that GetGenerators builds from Filter objects and
 * GetExceptionValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation
{
    [XmlObjectType("ExperimentalDesign")]
    [XmlOldNameAttribute("Quarovan.Probabilistic.ExperimentalDesign")]
    public class ExperimentalDesign : LinearProxyModel
    {
        public override string Name { get { return "ExperimentalDesign"; } }

        /// <summary>
        /// A row passes only if, for every filter, the product of signs over the flagged positions
        /// is +1. A level whose integer value is 0 counts as -1, and any other level counts as +1.
        /// An empty filter list accepts every row.
        /// </summary>
        public static bool IsExperimentalDesign(QualitativeValue[] input, List<bool[]> filters)
        {
            foreach (bool[] filter in filters)
            {
                var factor = 1;
                for (var j = 0; j < input.Length; j++)
                {
                    if (filter[j]) factor *= ((int)input[j] == 0 ? -1 : 1);
                }
                if (factor == -1) return false;
            }
            return true;
        }

        /// <summary>
        /// Returns one combined pattern for each non-empty subset of g generators, 2^g - 1 in all.
        /// Subset i takes generator j when bit g-j-1 of i is set. With two generators, i=1 picks
        /// generator 1, i=2 picks generator 0, and i=3 picks both, merged by MultiplyGenerators.
        /// </summary>
        public static List<bool[]> GetFilters(int number)
        {
            var filters = new List<bool[]>();
            var generators = GetGenerators(number);
            var multipliers = new int[generators.Count + 1];
            for (var i = 0; i < generators.Count + 1; i++)
                multipliers[i] = (i == 0 ? 1 : multipliers[i - 1] * 2);

            for (var i = 0; i < multipliers[generators.Count]; i++)
            {
                var subList = new List<bool[]>();
                for (var j = 0; j < generators.Count; j++)
                {
                    var on = (i / multipliers[generators.Count - j - 1]) % 2 == 1;
                    if (on) subList.Add(generators[j]);
                }
                if (subList.Count > 0)
                {
                    filters.Add(MultiplyGenerators(subList));
                }
            }

            return filters;
        }

        /// <summary>
        /// Combines the patterns position by position as a parity: a position is set when an odd
        /// number of generators set it. Expects a non-empty list of equally long arrays.
        /// </summary>
        public static bool[] MultiplyGenerators(List<bool[]> generators)
        {
            var filter = new bool[generators[0].Length];
            for (var i = 0; i < filter.Length; i++)
            {
                var negate = false;
                for (var j = 0; j < generators.Count; j++)
                {
                    if (generators[j][i]) negate = !negate;
                }
                filter[i] = negate;
            }
            return filter;
        }

        /// <summary>
        /// Sizes 3 and 4 get one all-true generator, which halves the runs. Otherwise each of the
        /// number-gCount generators has gCount leading entries, true except at its exception
        /// positions, followed by a tail that is true only at position i. For number 5, gCount is 3
        /// and the generators are T,T,F,T,F and T,F,T,F,T. Sizes 0 to 2 get no generators, so no
        /// row is filtered.
        /// </summary>
        public static List<bool[]> GetGenerators(int number)
        {
            var gCount = Log2(number) + 1;
            var res = new List<bool[]>();

            if (number >= 3 && number <= 4)
            {
                var gen = new Filter(number, true);
                res.Add(gen.Values);
            }
            else
            {
                for (var i = 0; i < number - gCount; i++)
                {
                    var gen = new Filter(gCount, true, GetExceptionValues(gCount, i));
                    gen.Append(new Filter(number - gCount, false, new[] { i }));
                    res.Add(gen.Values);
                }
            }
            return res;
        }

        /// <summary>
        /// Floor of the base-2 logarithm for positive input, and 0 below 2. For 5, the loop counts
        /// i=1 and i=2 and returns 2.
        /// </summary>
        public static int Log2(int number)
        {
            var k = 0;
            for (var i = 1; i * 2 <= number; i *= 2)
                k++;
            return k;
        }

        public override ModelInfo GetModelInfo()
        {
            return new ModelInfo { Name = Name };
        }

        public override ProxyModel[] GetCompareProxyModels()
        {
            return compareProxyModels;
        }

        protected override ModelTask[] GetScenarios(IModel model, Stochast[] stochasts)
        {
            var inputTable = BuildInputTable(stochasts);
            var scenarios = new List<ModelTask>();
            for (var tableIndex = 0; tableIndex < inputTable.Length; tableIndex++)
            {
                var x = new double[stochasts.Length];
                var u = new double[stochasts.Length];
                var id = "P";
                for (var stochastIndex = 0; stochastIndex < stochasts.Length; stochastIndex++)
                {
                    u[stochastIndex] = GetUFromTable(inputTable[tableIndex][stochastIndex], stochasts[stochastIndex]);
                    x[stochastIndex] = GetXFromTable(inputTable[tableIndex][stochastIndex], stochasts[stochastIndex]);
                    id += "-" + GetHeader(inputTable[tableIndex][stochastIndex], stochasts[stochastIndex]);
                }
                scenarios.Add(new ModelTask(id, model, x, u));
            }
            return scenarios.ToArray();
        }

        /// <summary>
        /// Low and High map to the standard normal u of the stochast's defining probability. Any
        /// other level, as in the P50 row, lies at u = 0.
        /// </summary>
        private static double GetUFromTable(QualitativeValue tableValue, Stochast stochast)
        {
            switch (tableValue)
            {
                case QualitativeValue.Low:
                    return Quarovan.Standard.Reliability.GetUFromP(stochast.LowDefinition);
                case QualitativeValue.High:
                    return Quarovan.Standard.Reliability.GetUFromP(stochast.HighDefinition);
                default:
                    return 0;
            }
        }

        private static double GetXFromTable(QualitativeValue tableValue, Stochast stochast)
        {
            switch (tableValue)
            {
                case (QualitativeValue.Low):
                    return stochast.LowValue;
                case QualitativeValue.High:
                    return stochast.HighValue;
                default:
                    return stochast.P50Value;
            }
        }

        /// <summary>
        /// Row 0 is always all P50. Counter i then spells each Low/High row, with stochast j
        /// reading bit n-j-1 as High when the bit is set, so stochast 0 is the most significant
        /// bit.
        /// </summary>
        private QualitativeValue[][] BuildInputTable(Stochast[] stochasts)
        {
            var multipliers = new int[stochasts.Length + 1];
            for (var i = 0; i < stochasts.Length + 1; i++)
                multipliers[i] = (i == 0 ? 1 : multipliers[i - 1] * 2);
            var order = GetFilters(stochasts.Length);

            var res = new List<QualitativeValue[]>();
            var df = new QualitativeValue[stochasts.Length];
            for (var i = 0; i < stochasts.Length; i++)
                df[i] = QualitativeValue.P50;
            res.Add(df);

            for (var i = 0; i < multipliers[stochasts.Length]; i++)
            {
                var row = new QualitativeValue[stochasts.Length];
                for (var j = 0; j < stochasts.Length; j++)
                {
                    var on = (i / multipliers[stochasts.Length - j - 1]) % 2 == 1;
                    row[j] = (on ? QualitativeValue.High : QualitativeValue.Low);
                }

                if (ExperimentalDesign.IsExperimentalDesign(row, order))
                {
                    // Stochasts that do not vary are pinned at P50 after the filter test, which
                    // can make rows identical. The flag named add is set when the row is already
                    // present, and only rows not yet present are kept.
                    for (var j = 0; j < stochasts.Length; j++)
                        if (!stochasts[j].IsVarying()) row[j] = QualitativeValue.P50;

                    var add = false;
                    for (var k = 0; k < res.Count; k++)
                        if (res[k].SequenceEqual(row))
                            add = true;

                    if (!add)
                        res.Add(row);
                }

            }
            return res.ToArray();
        }

        /// <summary>
        /// Candidate sets are listed as singletons from size-1 down to 0, then -1, which Filter
        /// ignores and so gives no exception, then pairs, triples and quadruples. The candidate at
        /// the given index is returned, and an index past the quadruples throws. For size 3, index
        /// 0 gives {2}, index 3 gives {-1}, and index 4 gives {2,1}.
        /// </summary>
        private static int[] GetExceptionValues(int size, int index)
        {
            var exceptions = new List<int[]>();

            for (var i = 0; i <= size; i++)
                exceptions.Add(new[] { size - i - 1 });
            if (exceptions.Count > index)
                return exceptions[index];

            for (var i = 0; i < size; i++)
                for (var j = i + 1; j < size; j++)
                    exceptions.Add(new[] { size - i - 1, size - j - 1 });
            if (exceptions.Count > index)
                return exceptions[index];

            for (var i = 0; i < size; i++)
                for (var j = i + 1; j < size; j++)
                    for (var k = j + 1; k < size; k++)
                        exceptions.Add(new[] { size - i - 1, size - j - 1, size - k - 1 });
            if (exceptions.Count > index)
                return exceptions[index];

            for (var i = 0; i < size; i++)
                for (var j = i + 1; j < size; j++)
                    for (var k = j + 1; k < size; k++)
                        for (var l = k + 1; l < size; l++)
                            exceptions.Add(new[] { size - i - 1, size - j - 1, size - k - 1, size - l - 1 });
            if (exceptions.Count > index)
                return exceptions[index];

            throw new Exception("Expertimental design out of range");
        }

        /// <summary>
        /// One-sided first-order proxies towards P10 and P90 plus the two-sided one;
        /// GetCompareProxyModels returns this same array.
        /// </summary>
        private ProxyModel[] compareProxyModels = new ProxyModel[] { new FirstOrderProxyModel(ProxyDirection.P10), new FirstOrderProxyModel(ProxyDirection.P90), new FirstOrderDoubleProxyModel() };
    }

    class Filter
    {
        private bool[] values;

        /// <summary>
        /// Fills size entries with defaultValue and flips the listed positions; positions outside
        /// 0..size-1 are skipped without error.
        /// </summary>
        public Filter(int size, bool defaultValue, params int[] oppositeValues)
        {
            values = new bool[size];
            for (var i = 0; i < size; i++)
                values[i] = defaultValue;
            for (var i = 0; i < oppositeValues.Length; i++)
                if (oppositeValues[i] >= 0 && oppositeValues[i] < size)
                    values[oppositeValues[i]] = !defaultValue;
        }

        public int Size { get { return values.Length; } }

        public bool[] Values { get { return values; } }

        /// <summary>
        /// Replaces the internal array with this filter's entries followed by the other filter's
        /// entries.
        /// </summary>
        public void Append(Filter filter)
        {
            var val = new bool[Size + filter.Size];
            for (var i = 0; i < Size; i++)
                val[i] = Values[i];
            for (var i = 0; i < filter.Size; i++)
                val[i + Size] = filter.Values[i];
            values = val;
        }
    }
}
