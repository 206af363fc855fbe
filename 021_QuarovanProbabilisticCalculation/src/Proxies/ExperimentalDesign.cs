using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation.Proxies
{
    /// <summary>
    /// This class represents an experimental design. This is a statistical proxy that uses only a few solicitations
    /// to tell something about total (high order) behaviour.
    /// <para>
    /// All stochasts are varied as low as possible and as high as possible together. In this way a full spectrum of 
    /// scenarios is generated that represent the behaviour of these stochasts in corner points of a multidimensional space.
    /// </para>
    /// <para>
    /// This makes an intelligent distribution of scenarios over the multidimensional space of the stochasts. This
    /// approach prevents the need of a factorial design, in which all combinations are made low and high. The number
    /// of solicitations can be limited in this way. 
    /// </para>
    /// </summary>
    [XmlOldName(new[] { "Quarovan.Probabilistic.ExperimentalDesign" })]
    [XmlObjectType("ExperimentalDesign")]
    public class ExperimentalDesign : LinearProxyModel
    {
        private readonly ProxyModel[] compareProxyModels = { new FirstOrderProxyModel(ProxyDirection.P10), new FirstOrderProxyModel(ProxyDirection.P90), new FirstOrderDoubleProxyModel() };

        public override string Name => "ExperimentalDesign";

        /// <summary>
        /// Checks if an input realization is a part of the experimental design or not
        /// </summary>
        /// <param name="input">Input realization</param>
        /// <param name="filters">List of filters to check if it belongs to the experimental design</param>
        /// <returns>True if it is part of the experimental design</returns>
        public static bool IsExperimentalDesign(QualitativeValue[] input, List<bool[]> filters)
        {
            // A line is kept only if, for every filter, the product of ±1 over its flagged
            // positions is +1, i.e. it has an even number of Low values there.
            foreach (var filter in filters)
            {
                var value = 1;
                for (var i = 0; i < input.Length; i++)
                {
                    if (filter[i])
                    {
                        value *= (input[i] == QualitativeValue.Low ? -1 : 1);
                    }
                }

                if (value == -1)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the filters to determine after building the input if it belongs to the 
        /// experimental design or not.
        /// </summary>
        /// <param name="number">Number of stochasts</param>
        /// <returns>List of filters</returns>
        public static List<bool[]> GetFilters(int number)
        {
            var filters = new List<bool[]>();
            // Get the generators
            List<bool[]> generators = GetGenerators(number);

            // To build the input table base 2 is used. Each line has a number of the total, starting from 0 to maximum.
            // Each number is split up in a pattern that complies to the H/L/M values of the stochasts.
            var binaryFactors = new int[generators.Count + 1];
            for (var i = 0; i < generators.Count + 1; i++)
            {
                // Powers of two: binaryFactors[k] = 2^k.
                binaryFactors[i] = i == 0 ? 1 : 2 * binaryFactors[i - 1];
            }

            // Loop over every line, y == number
            for (var y = 0; y < binaryFactors[generators.Count]; y++)
            {
                // Start with an empty generator list for the filter
                var filterSet = new List<bool[]>();
                // Check per factor if the factor is significant in this line of the table
                for (var i = 0; i < generators.Count; i++)
                {
                    // The bits of y choose the subset of generators; looping over all y gives
                    // every non-empty product of generators, the defining relation of the
                    // fractional design.
                    if ((y / binaryFactors[generators.Count - i - 1]) % 2 == 1)
                    {
                        // If it is, then add the generator to the filter set
                        filterSet.Add(generators[i]);
                    }
                }

                if (filterSet.Count > 0)
                {
                    // Calculate the filters belonging to this line in the table
                    filters.Add(MultiplyGenerators(filterSet));
                }
            }

            return filters;
        }

        /// <summary>
        /// This method will calculate the filter for one column of the input table. It will
        /// be a combination of all active generators. Multiplication is used.
        /// </summary>
        /// <param name="generators">All active filters for one column</param>
        /// <returns></returns>
        public static bool[] MultiplyGenerators(List<bool[]> generators)
        {
            var result = new bool[generators[0].Length];
            for (var i = 0; i < result.Length; i++)
            {
                // Multiplying ±1 generators amounts to XOR of their flags: a position is set when
                // an odd number of generators flag it.
                var uneven = false;
                for (var j = 0; j < generators.Count; j++)
                {
                    if (generators[j][i])
                    {
                        uneven = !uneven;
                    }
                }

                result[i] = uneven;
            }

            return result;
        }

        /// <summary>
        /// This method will analyze the generators used.
        /// </summary>
        /// <param name="number">Number of stochasts</param>
        /// <returns>List of generators to build filters.</returns>
        public static List<bool[]> GetGenerators(int number)
        {
            // size is the number of base factors that keep full resolution; the other number -
            // size stochasts each get one generator.
            var size = Log2(number) + 1;
            var generators = new List<bool[]>();

            // Doubled cases (3,4)
            if (number >= 3 && number <= 4)
            {
                // For 3 or 4 stochasts a single all-true generator keeps the half with an even
                // count of Low values.
                var f = new Filter(number, true);
                generators.Add(f.Values);
            }
            else
            {
                for (var i = 0; i < number - size; i++)
                {
                    var f = new Filter(size, true, GetExceptionValues(size, i));
                    // The appended part sets only position i among the dependent stochasts, tying
                    // that stochast to the base factors chosen by GetExceptionValues.
                    f.Append(new Filter(number - size, false, i));
                    generators.Add(f.Values);
                }
            }

            return generators;
        }

        /// <summary>
        /// This method will calculate log2 of a number (rounded off to the lower integer)
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static int Log2(int number)
        {
            var result = 0;
            // Example: Log2(5) = 2 and Log2(8) = 3; for 0 or 1 it returns 0.
            for (var i = 1; 2 * i <= number; i *= 2)
            {
                result++;
            }

            return result;
        }

        public override ModelInfo GetModelInfo()
        {
            var info = new ModelInfo();
            info.Name = Name;
            return info;
        }

        public override ProxyModel[] GetCompareProxyModels()
        {
            return compareProxyModels;
        }

        protected override ModelTask[] GetScenarios(IModel aModel, Stochast[] stochasts)
        {
            var inputTable = BuildInputTable(stochasts);

            var scenarios = new List<ModelTask>();
            for (var i = 0; i < inputTable.Length; i++)
            {
                var input = new double[stochasts.Length];
                var inputP = new double[stochasts.Length];
                var header = "P";
                for (var j = 0; j < stochasts.Length; j++)
                {
                    // The U value is the standard normal value of the level's probability
                    // definition and is 0 at the median.
                    inputP[j] = GetUFromTable(inputTable[i][j], stochasts[j]);
                    input[j] = GetXFromTable(inputTable[i][j], stochasts[j]);

                    header += "-" + GetHeader(inputTable[i][j], stochasts[j]);
                }

                scenarios.Add(new ModelTask(header, aModel, input, inputP));
            }

            return scenarios.ToArray();
        }

        private static double GetUFromTable(QualitativeValue tableValue, Stochast stochast)
        {
            switch (tableValue)
            {
                case QualitativeValue.Low:
                    return Standard.Reliability.GetUFromP(stochast.LowDefinition);
                case QualitativeValue.High:
                    return Standard.Reliability.GetUFromP(stochast.HighDefinition);
                default:
                    return 0.0;
            }
        }

        private static double GetXFromTable(QualitativeValue tableValue, Stochast stochast)
        {
            switch (tableValue)
            {
                case QualitativeValue.Low:
                    return stochast.LowValue;
                case QualitativeValue.High:
                    return stochast.HighValue;
                default:
                    return stochast.P50Value;
            }
        }

        /// <summary>
        /// This method builds the input table, which has "P50", "Low" or "High" per stochast per line.
        /// </summary>
        /// <returns>An array of "P50", "Low" or "High" instructions per stochast per line</returns>
        private QualitativeValue[][] BuildInputTable(Stochast[] stochasts)
        {
            // To build the input table base 2 is used. Each line has a number of the total, starting from 0 to maximum.
            // Each number is split up in a pattern that complies to the H/L characters of the stochasts.
            var binaryFactors = new int[stochasts.Length + 1];
            // Enumerates all 2^n Low/High lines, which are then thinned by the filters; this grows
            // exponentially with the number of stochasts.
            for (var i = 0; i < stochasts.Length + 1; i++)
            {
                binaryFactors[i] = i == 0 ? 1 : 2 * binaryFactors[i - 1];
            }

            // Get the filter
            var filters = GetFilters(stochasts.Length);

            var inputTable = new List<QualitativeValue[]>();

            // One line should be added with the M's
            var mLine = new QualitativeValue[stochasts.Length];
            for (var i = 0; i < stochasts.Length; i++)
            {
                mLine[i] = QualitativeValue.Medium;
            }
            // The all-median line always comes first, as the base scenario.
            inputTable.Add(mLine);

            // Loop over every line, y == number
            for (var y = 0; y < binaryFactors[stochasts.Length]; y++)
            {
                var newLine = new QualitativeValue[stochasts.Length];
                for (var i = 0; i < stochasts.Length; i++)
                {
                    var uneven = ((y / binaryFactors[stochasts.Length - i - 1]) % 2) == 1;
                    newLine[i] = uneven ? QualitativeValue.High : QualitativeValue.Low;
                }

                if (IsExperimentalDesign(newLine, filters))
                {
                    // Validate for stochasts that are not varying. In that case set the value to the median, to filter these scenarios.
                    for (var i = 0; i < stochasts.Length; i++)
                    {
                        if (!stochasts[i].IsVarying())
                        {
                            // Non-varying stochasts are set to median after filtering, so lines
                            // differing only there become duplicates and are removed below.
                            newLine[i] = QualitativeValue.Medium;
                        }
                    }

                    // Check if the new line is already existing
                    var found = false;
                    for (var i = 0; i < inputTable.Count; i++)
                    {
                        if (inputTable[i].SequenceEqual(newLine))
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        inputTable.Add(newLine);
                    }
                }
            }

            return inputTable.ToArray();
        }

        // Lists candidate base-factor index sets in order: single indices (including -1 for i =
        // size, which Filter ignores), then pairs, triples and quadruples.
        private static int[] GetExceptionValues(int size, int index)
        {
            var sequences = new List<int[]>();
            for (var i = 0; i <= size; i++)
            {
                sequences.Add(new [] {size - i - 1});
            }

            if (sequences.Count > index)
            {
                return sequences[index];
            }

            for (var i = 0; i < size; i++)
            {
                for (var j = i + 1; j < size; j++)
                {
                    sequences.Add(new [] {size - i - 1, size - j - 1});
                }
            }

            if (sequences.Count > index)
            {
                return sequences[index];
            }

            for (var i = 0; i < size; i++)
            {
                for (var j = i + 1; j < size; j++)
                {
                    for (var k = j + 1; k < size; k++)
                    {
                        sequences.Add(new [] {size - i - 1, size - j - 1, size - k - 1});
                    }
                }
            }

            if (sequences.Count > index)
            {
                return sequences[index];
            }

            for (var i = 0; i < size; i++)
            {
                for (var j = i + 1; j < size; j++)
                {
                    for (var k = j + 1; k < size; k++)
                    {
                        for (var l = k + 1; l < size; l++)
                        {
                            sequences.Add(new [] {size - i - 1, size - j - 1, size - k - 1, size - l - 1});
                        }
                    }
                }
            }

            if (sequences.Count > index)
            {
                return sequences[index];
            }

            // Reached when more dependent stochasts are needed than there are sets of up to four
            // base factors.
            throw new Exception("Expertimental design out of range");
        }
    }
}
