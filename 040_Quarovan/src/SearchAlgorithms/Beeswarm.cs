using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.SearchAlgorithms
{
    /// <summary>
    /// Differential Evolution algorithm to determine the extremum of a model function.
    /// </summary>
    public class Beeswarm : ExtremeSearchAlgorithm
    {
        /// <summary>
        /// Gets or sets the Beeswarm options.
        /// </summary>
        public BeeswarmOptions Options { get; set; } = new BeeswarmOptions();

        /// <summary>
        /// Find the extremum (minimum or maximum) of a function.
        /// </summary>
        /// <param name="searchArea">The search area, defining the search dimensions.</param>
        /// <param name="myGetModelValue">The delegate that calculates the model value for a certain input.</param>
        /// <param name="doProgress">Integer progress.</param>
        /// <param name="doTextualProgress">String progress, for example to be displayed in the status bar.</param>
        /// <param name="doBestResultProgress"><see cref="DoBestResultProgress"/>.</param>
        /// <returns>
        /// The <see cref="ModelSample"/> corresponding to the model extremum.
        /// </returns>
        public override ModelSample FindExtreme(SearchArea searchArea, GetModelValue myGetModelValue, DoProgress doProgress = null, DoTextualProgress doTextualProgress = null, DoBestResultProgress doBestResultProgress = null)
        {
            // Stores the callbacks on the instance; any left null are skipped by the base class
            // helpers.
            SetProgressDelegates(doProgress, doTextualProgress, doBestResultProgress);

            // A fixed seed makes every run with the same options and model give the same result.
            var random = new Random(Options.Seed);
            int ndim = searchArea.Dimensions.Count;

            // evaluate first member of the population
            ModelSample bestMemberEver = null;

            var population = new List<ModelSample>();
            for (int g = 0; g < Options.PopulationCount; g++)
            {
                // Initial members follow a random parabola over the dimension index, giving smooth
                // profiles across dimensions rather than independent random values.
                var member = new ModelSample(ndim);
                population.Add(member);

                // define a reference point
                double refpoint = random.NextDouble();
                double v = random.NextDouble();
                // Folding v into [0.5, 1) keeps the divisor v*v at least 0.25, so refvalue stays
                // bounded.
                if (v < 0.5)
                {
                    v = 1 - v;
                }
                double refvalue = (random.NextDouble() - refpoint) / (v * v);

                // define the dim range [0, 1] to get a deterministic problem
                for (int i = 0; i < ndim; i++)
                {
                    // Maps index i to a position in [0, 1]; for ndim = 3 this gives 0, 0.5, 1.
                    // With a single dimension the position is taken as 0.
                    double dval = ndim > 1 ? i / Convert.ToDouble(ndim - 1) : 0;
                    double vval = refvalue * Math.Pow((dval - v), 2) + refpoint;
                    // vval is a relative value that can fall outside [0, 1]; GetAbsoluteValue
                    // converts it to the dimension's units.
                    member.Input[i] = searchArea.Dimensions[i].GetAbsoluteValue(vval);
                }

                member.ModelValue = myGetModelValue(member.Input, out var data);
                member.Data = data;

                // update the current optimum
                if (bestMemberEver == null || member.ModelValue < bestMemberEver.ModelValue)
                {
                    // Cloned so later changes to the population member do not change the best
                    // sample.
                    bestMemberEver = population[g].Clone();
                }
            }

            int count = 0;
            int iStop = 0; // iteration to stop, due to no improvements any more
            while (count < Options.GenerationCount)
            {
                // perform crossover in population
                // determine the essence of the current population
                List<ModelSample> pareto = population.OrderBy(p => p.ModelValue).
                    Take(Options.EliteCount).Select(q => q.Clone()).ToList();

                // Share of members that move toward the best ever solution; it falls from 0.9 by
                // about 1.11/GenerationCount per generation and never drops below 0.1. With 24
                // generations, generation 12 gives 0.9 - 12/21.6 ≈ 0.34.
                double chaos = Math.Max(0.1, 0.9 - count / (0.9 * Options.GenerationCount));
                for (int j = 0; j < Options.PopulationCount; j++)
                {
                    if (random.NextDouble() < chaos)
                    {
                        // Random step size shrinks as Delta^count; with Delta 0.7 the step at
                        // generation 5 is about 0.17 of the relative range.
                        double decreasingFactor = Math.Pow(Options.Delta, count);
                        for (int k = 0; k < ndim; k++)
                        {
                            if (random.NextDouble() < Options.CrossOver)
                            {
                                double rand_diff = decreasingFactor * (random.NextDouble() * 2 - 1);

                                double currentFactor = searchArea.Dimensions[k].GetRelativeValue(population[j].Input[k]);
                                if (bestMemberEver != null)
                                {
                                    double optimumFactor = searchArea.Dimensions[k].GetRelativeValue(bestMemberEver.Input[k]);
                                    // Blends the member's position with the best ever position by
                                    // Beta, then adds the shrinking random step.
                                    double xi_new = (1 - Options.Beta) * currentFactor + Options.Beta * optimumFactor + rand_diff;
                                    // Dimensions that may Move accept values outside [0, 1];
                                    // others fall back to the best ever value when the step leaves
                                    // the range.
                                    if (searchArea.Dimensions[k].Move || (xi_new <= 1 && xi_new >= 0))
                                    {
                                        population[j].Input[k] = searchArea.Dimensions[k].GetAbsoluteValue(xi_new);
                                    }
                                    else
                                    {
                                        population[j].Input[k] = bestMemberEver.Input[k];
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // pick a 'team' of 4 pareto members that is gonna investigate the area around the food source
                        ModelSample[] team = new ModelSample[4];
                        for (int t = 0; t < 4; t++)
                        {
                            // Random.Next excludes its upper bound, so passing the count lets
                            // every elite member be picked.
                            team[t] = pareto[random.Next(0, pareto.Count)];
                        }
                        
                        for (int k = 0; k < ndim; k++)
                        {
                            if (random.NextDouble() < Options.CrossOver && bestMemberEver != null)
                            {
                                double xi = searchArea.Dimensions[k].GetRelativeValue(bestMemberEver.Input[k]);
                                var xr = team.Select(p => searchArea.Dimensions[k].GetRelativeValue(p.Input[k])).ToArray();
                                // Moves from the best ever point by DifferentialWeight times the
                                // sum of two differences between team members.
                                double xi_new = xi + Options.DifferentialWeight * (xr[0] - xr[1] + xr[2] - xr[3]);
                                if (searchArea.Dimensions[k].Move || (xi_new <= 1 && xi_new >= 0))
                                {
                                    population[j].Input[k] = searchArea.Dimensions[k].GetAbsoluteValue(xi_new);
                                }
                                else
                                {
                                    population[j].Input[k] = bestMemberEver.Input[k];
                                }
                            }
                        }
                    }

                    // Every member is evaluated again each generation, including those left
                    // unchanged.
                    population[j].ModelValue = myGetModelValue(population[j].Input, out var data);
                    population[j].Data = data;

                    // update the current optimum
                    if (bestMemberEver == null || population[j].ModelValue < bestMemberEver.ModelValue)
                    {
                        bestMemberEver = population[j].Clone();
                        // Records the generation of the last improvement for the early stop test
                        // below.
                        iStop = count;
                        DoBestResultProgress(bestMemberEver.ModelValue, bestMemberEver.Data);
                    }
                }

                if (count == 0)
                {
                    // Reports member 0 of the population, which is not necessarily the best one.
                    DoTextualProgress(ProgressType.Detailed, $"Initial population, SF = {population[0].ModelValue:F3}");
                }
                else
                {
                    DoTextualProgress(ProgressType.Detailed, $"Iteration {count}, SF = {population[0].ModelValue:F3}");
                }

                // stop after a number of iterations where no improvement is found
                if (count - iStop >= Options.StopAfterNonImprovingGenerations)
                {
                    break;
                }
                count++;

                DoProgress(count, Options.GenerationCount);
            }

            // Null only when PopulationCount is zero and no generation improves anything.
            return bestMemberEver;
        }
    }
}
