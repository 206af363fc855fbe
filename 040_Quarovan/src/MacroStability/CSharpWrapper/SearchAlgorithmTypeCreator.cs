/*
 * Maps each of the eight search algorithm values one to one onto SearchAlgorithmType. These are
 * Single, Grid, Genetic and Beeswarm, Levenberg-Marquardt on its own, and three combinations that
 * pair Grid, Genetic or Beeswarm with Levenberg-Marquardt.
 */
using System;
using System.ComponentModel;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class SearchAlgorithmTypeCreator
    {
        public static SearchAlgorithmType Create(SearchAlgorithm searchAlgorithm)
        {
            switch (searchAlgorithm)
            {
                case SearchAlgorithm.Single:
                    return SearchAlgorithmType.Single;
                case SearchAlgorithm.Grid:
                    return SearchAlgorithmType.Grid;
                case SearchAlgorithm.Genetic:
                    return SearchAlgorithmType.Genetic;
                case SearchAlgorithm.Beeswarm:
                    return SearchAlgorithmType.Beeswarm;
                case SearchAlgorithm.LevenbergMarquardt:
                    return SearchAlgorithmType.LevenbergMarquardt;
                case SearchAlgorithm.GridAndLevenbergMarquardt:
                    return SearchAlgorithmType.GridAndLevenbergMarquardt;
                case SearchAlgorithm.GeneticAndLevenbergMarquardt:
                    return SearchAlgorithmType.GeneticAndLevenbergMarquardt;
                case SearchAlgorithm.BeeswarmAndLevenbergMarquardt:
                    return SearchAlgorithmType.BeeswarmAndLevenbergMarquardt;
                // A value outside these eight, for example (SearchAlgorithm)42, throws
                // InvalidEnumArgumentException with 42 as the value. There is no fallback to a
                // default algorithm.
                default:
                    throw new InvalidEnumArgumentException(nameof(searchAlgorithm), (int) searchAlgorithm,
                        typeof(SearchAlgorithm));
            }
        }
    }
}
