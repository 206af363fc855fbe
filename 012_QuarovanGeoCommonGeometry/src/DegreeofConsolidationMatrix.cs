/*
 * Stores a percentage for each pair of consolidator and consolidated objects in a two-key
 * dictionary, where a missing pair counts as 100. Reading an unknown pair through
 * GetConsolidationValue creates and stores an entry at 100. SetConsolidation updates the stored
 * object in place or adds a new one. ConsolidationValues is rebuilt on every read and exposes only
 * entries whose value differs from 100. Adds made to that list go through AddConsolidationValue
 * into the dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Degrees of Consolidation matrix: Which consolidators consolidated by how much.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.DegreeofConsolidationMatrix")]
    public class DegreeofConsolidationMatrix
    {
        /// <summary>
        /// Nothing in this class fills these lists or checks pairs against them; they are separate
        /// from consValues.
        /// </summary>
        private readonly List<object> consolidated = new List<object>();
        public List<object> Consolidators { get; } = new List<object>();

        private readonly DelegatedList<ConsolidationValue> consolidationValues = new DelegatedList<ConsolidationValue>();

        public DegreeofConsolidationMatrix()
        {
            // Routes Add calls on the exposed list into the dictionary, so callers' additions are
            // actually stored.
            consolidationValues.AddMethod = AddConsolidationValue;
        }

        private readonly MultiDictionary<object, object, ConsolidationValue> consValues =
            new MultiDictionary<object, object, ConsolidationValue>();

        public IList Consolidated => consolidated;

        public IList<ConsolidationValue> ConsolidationValues
        {
            get
            {
                ((VirtualList<ConsolidationValue>)consolidationValues).Clear();

                // ToArray takes a snapshot of the dictionary values before the list is refilled.
                foreach (ConsolidationValue consolidationValue in consValues.Values.ToArray())
                {
                    // AlmostEquals keeps values that are effectively 100 out of the list, so the
                    // default entries created by lookups stay hidden.
                    if (!consolidationValue.Value.AlmostEquals(100.0))
                    {
                        ((VirtualList<ConsolidationValue>)consolidationValues).Add(consolidationValue);
                    }
                }

                return consolidationValues;
            }
        }

        /// <summary>
        /// Returns the degree of consolidation of consolidated by consolidator.
        /// </summary>
        /// <param name="consolidator">Top consolidated soil</param>
        /// <param name="aConsolidated">Bottom (influenced) consolidated soil</param>
        public ConsolidationValue GetConsolidationValue(object consolidator, object aConsolidated)
        {
            if (consValues.ContainsKey(consolidator, aConsolidated))
            {
                return consValues[consolidator, aConsolidated];
            }

            // Looking up an unknown pair inserts an entry, so plain reads grow the dictionary.
            consValues[consolidator, aConsolidated] = new ConsolidationValue(consolidator, aConsolidated, 100.0);

            return consValues[consolidator, aConsolidated];
        }

        public double GetConsolidation(object consolidator, object aConsolidated)
        {
            // A null key returns 100 without touching the dictionary.
            if (consolidator == null || aConsolidated == null)
            {
                return 100.0;
            }

            return GetConsolidationValue(consolidator, aConsolidated).Value;
        }

        public void SetConsolidation(object consolidator, object aConsolidated, double value)
        {
            if (consValues.ContainsKey(consolidator, aConsolidated))
            {
                // Updates the object in place, so ConsolidationValue objects already handed out
                // see the new value.
                consValues[consolidator, aConsolidated].Value = value;
            }
            else
            {
                consValues[consolidator, aConsolidated] = new ConsolidationValue(consolidator, aConsolidated, value);
            }
        }

        /// <summary>
        /// Forgets all degrees of consolidation, so every pair counts as fully consolidated again.
        /// </summary>
        public void ClearConsolidations()
        {
            consValues.Clear();
        }

        public override string ToString()
        {
            return "Degree of consolidation";
        }

        private void AddConsolidationValue(ConsolidationValue consolidationValue)
        {
            // Overwrites any existing entry for the same pair.
            consValues[consolidationValue.Consolidator, consolidationValue.Consolidated] = consolidationValue;
        }
    }
}
