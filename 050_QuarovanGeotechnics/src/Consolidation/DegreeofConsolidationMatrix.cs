/*
 * Stores degree-of-consolidation percentages for pairs of consolidator and consolidated objects.
 * consValues, keyed by a ConsolidationKey of the pair, is the one store of values, and reading an
 * unknown pair creates a default of 100 there. consolidationTable caches one row per consolidator,
 * holding the same ConsolidationValue instances in the order of Consolidated. ClearTable empties
 * those rows whenever the set of pairs may have changed, so the next GetConsolidatedList rebuilds
 * them. ConsolidationValues exposes only pairs whose value differs from 100.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Data;
using Quarovan.Standard.Attributes;

namespace Quarovan.Geotechnics.Consolidation
{
    /// <summary>
    /// Class for a matrix for the degree of consolidation values.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.DegreeofConsolidationMatrix")]
    public class DegreeofConsolidationMatrix
    {
        private readonly DelegatedList<object> consolidated = new DelegatedList<object>();
        /// <summary>
        /// Cached rows per consolidator; an empty list means stale or not yet built, not that the
        /// consolidator has no values.
        /// </summary>
        private readonly Dictionary<object, List<ConsolidationValue>> consolidationTable = new Dictionary<object, List<ConsolidationValue>>();
        private readonly DelegatedList<ConsolidationValue> consolidationValues = new DelegatedList<ConsolidationValue>();
        private readonly DelegatedList<object> consolidators = new DelegatedList<object>();
        private readonly Dictionary<ConsolidationKey, ConsolidationValue> consValues = new Dictionary<ConsolidationKey, ConsolidationValue>();
        private bool useUnderOverPressureabovephreaticLine;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DegreeofConsolidationMatrix()
        {
            // Hooks the private handlers as each list's AddMethod: adding a consolidator or
            // consolidated object clears the cached rows, and adding a value stores it in
            // consValues under its own pair.
            consolidators.AddMethod = AddConsolidator;
            consolidated.AddMethod = AddConsolidated;
            consolidationValues.AddMethod = AddConsolidationValue;
        }

        /// <summary>
        /// Gets the consolidators.
        /// </summary>
        public IList Consolidators
        {
            get
            {
                return consolidators;
            }
        }

        /// <summary>
        /// Gets the consolidated objects.
        /// </summary>
        public IList Consolidated
        {
            get
            {
                return consolidated;
            }
        }

        /// <summary>
        /// Gets the consolidation values.
        /// </summary>
        public IList<ConsolidationValue> ConsolidationValues
        {
            get
            {
                // Rebuilt on each read, keeping only values other than exactly 100.0; for example,
                // pairs at 100, 40 and 100 yield a list of one value (40). ToArray copies the
                // values first, so the loop reads a snapshot of consValues.
                consolidationValues.Clear();
                foreach (var c in consValues.Values.ToArray())
                {
                    if (c.Value != 100.0)
                    {
                        consolidationValues.Add(c);
                    }
                }
                return consolidationValues;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use under- and over-pressure above phreatic line.
        /// </summary>
        public bool UseUnderOverPressureabovephreaticLine
        {
            get
            {
                return useUnderOverPressureabovephreaticLine;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out useUnderOverPressureabovephreaticLine, value, dm => dm.UseUnderOverPressureabovephreaticLine, true, true);
            }
        }

        /// <summary>
        /// Gets the consolidated list.
        /// </summary>
        /// <param name="consolidator">The consolidator.</param>
        public List<ConsolidationValue> GetConsolidatedList(object consolidator)
        {
            // A row is built lazily and rebuilt whenever it is found empty, so after ClearTable,
            // or with no consolidated objects, it is refilled on each call; building it also adds
            // default-100 entries to consValues for any pair not yet stored.
            if (!consolidationTable.ContainsKey(consolidator))
            {
                consolidationTable[consolidator] = new List<ConsolidationValue>();
            }
            if (consolidationTable[consolidator].Count == 0)
            {
                foreach (var c in Consolidated)
                {
                    consolidationTable[consolidator].Add(GetConsolidationValue(consolidator, c));
                }
            }
            return consolidationTable[consolidator];
        }

        /// <summary>
        /// Gets the consolidation value.
        /// </summary>
        /// <param name="consolidator">The consolidator.</param>
        /// <param name="consolidated">The consolidated.</param>
        public ConsolidationValue GetConsolidationValue(object consolidator, object consolidated)
        {
            // Reading has a side effect: an unknown pair is stored with value 100 and that stored
            // instance is returned, so later calls and cached rows share it.
            var key = new ConsolidationKey
            {
                Consolidator = consolidator,
                Consolidated = consolidated
            };
            if (consValues.ContainsKey(key))
            {
                return consValues[key];
            }
            consValues[key] = new ConsolidationValue(consolidator, consolidated, 100);

            return consValues[key];
        }

        /// <summary>
        /// Gets the consolidation.
        /// </summary>
        /// <param name="consolidator">The consolidator.</param>
        /// <param name="consolidated">The consolidated.</param>
        public double GetConsolidation(object consolidator, object consolidated)
        {
            return GetConsolidationValue(consolidator, consolidated).Value;
        }

        /// <summary>
        /// Sets the consolidation value.
        /// </summary>
        /// <param name="consolidator">The consolidator.</param>
        /// <param name="consolidated">The consolidated.</param>
        /// <param name="value">The value.</param>
        public void SetConsolidation(object consolidator, object consolidated, double value)
        {
            var key = new ConsolidationKey
            {
                Consolidator = consolidator,
                Consolidated = consolidated
            };
            // An existing pair is changed in place, so cached rows holding that instance stay
            // current and need no clearing.
            if (consValues.ContainsKey(key))
            {
                consValues[key].Value = value;
                return;
            }
            // A new pair may be missing from rows already built, so those rows are emptied to
            // force a rebuild.
            consValues[key] = new ConsolidationValue(consolidator, consolidated, value);
            ClearTable();
        }

        public override string ToString()
        {
            return "Degree of consolidation";
        }

        #region Private Methods

        private void AddConsolidationValue(ConsolidationValue consolidationValue)
        {
            var key = new ConsolidationKey
            {
                Consolidator = consolidationValue.Consolidator,
                Consolidated = consolidationValue.Consolidated
            };
            // Replaces any value already stored for the same pair.
            consValues[key] = consolidationValue;
        }

        private void AddConsolidator(object consolidator)
        {
            ClearTable();
        }

        private void AddConsolidated(object consolidated)
        {
            ClearTable();
        }

        private void ClearTable()
        {
            // Lists are emptied in place rather than removed, so a caller holding a row from
            // GetConsolidatedList sees it become empty.
            foreach (var c in consolidationTable.Values)
            {
                c.Clear();
            }
        }

        #endregion
    }
}
