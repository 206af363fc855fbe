/*
 * Keeps one process-wide list of preset yearly probabilities, 0.001, 0.0008, 0.0005, 0.00025 and
 * 0.0001, filled on first read.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Quarovan.Probabilistic
{
    /// <summary>
    /// Collection of <see cref="ProbabilityDefinition"/>.
    /// </summary>
    public class ProbabilityDefinitionCollection
    {
        private static readonly List<ProbabilityDefinition> probabilityDefinitions = new List<ProbabilityDefinition>();

        /// <summary>
        /// Contains the collection of flood chance definitions.
        /// </summary>
        [ReadOnly(true)]
        public static List<ProbabilityDefinition> ProbabilityDefinitions
        {
            get
            {
                // The fill runs whenever the list is found empty, so a caller who clears the
                // shared list gets the five presets back on the next read; the same list instance
                // is handed to every caller, so changes made by one are seen by all.
                if (probabilityDefinitions.Count == 0)
                {
                    probabilityDefinitions.Add(new ProbabilityDefinition(0.001));
                    probabilityDefinitions.Add(new ProbabilityDefinition(0.0008));
                    probabilityDefinitions.Add(new ProbabilityDefinition(0.0005));
                    probabilityDefinitions.Add(new ProbabilityDefinition(0.00025));
                    probabilityDefinitions.Add(new ProbabilityDefinition(0.0001));
                }
                return probabilityDefinitions;
            }
        }
    }
}
