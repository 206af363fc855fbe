using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using Quarovan.Standard;
using Quarovan.Standard.Data;
using Quarovan.Geotechnics.Serializers;
using Quarovan.Standard.EventPublisher;
using System.Linq;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Class <see cref="DegreeofConsolidationMatrix"/> defines a degree of consolidation matrix on 
    /// which different soils exert pressure on others, expressed in the consolidation percentage of that pressure.
    /// </summary>
    public class DegreeofConsolidationMatrix
    {
        /// <summary>
        /// Each list redirects adds through the delegates set in the constructor, so adding
        /// consolidators or consolidated items invalidates the cached per-consolidator lists.
        /// </summary>
        private readonly DelegatedList<object> consolidated = new DelegatedList<object>();
        /// <summary>
        /// Cache of each consolidator's row. A row is emptied, not removed, on invalidation and
        /// rebuilt lazily on the next request.
        /// </summary>
        private readonly Dictionary<object, List<ConsolidationValue>> consolidationTable = new Dictionary<object, List<ConsolidationValue>>();
        private readonly DelegatedList<ConsolidationValue> consolidationValues = new DelegatedList<ConsolidationValue>();
        private readonly DelegatedList<object> consolidators = new DelegatedList<object>();
        private bool useUnderOverPressureabovephreaticLine;
        /// <summary>
        /// The single source of truth for values keyed by the (consolidator, consolidated) pair. A
        /// pair that has never been set reads as 100.
        /// </summary>
        private Dictionary<ConsolidationKey, ConsolidationValue> consValues = new Dictionary<ConsolidationKey, ConsolidationValue>();

        /// <summary>
        /// Creates a new instance of <see cref="DegreeofConsolidationMatrix"/>.
        /// </summary>
        public DegreeofConsolidationMatrix()
        {
            consolidators.AddMethod = AddConsolidator;
            consolidated.AddMethod = AddConsolidated;
            consolidationValues.AddMethod = AddConsolidationValue;
        }

        /// <summary>
        /// Gets a list of consolidating marker-items.
        /// </summary>
        public IList Consolidators
        {
            get { return consolidators; }
        }

        /// <summary>
        /// Gets a list of consolidated marker-items.
        /// </summary>
        public IList Consolidated
        {
            get { return consolidated; }
        }

        /// <summary>
        /// Gets all <see cref="Quarovan.Geotechnics.ConsolidationValue"/> in this <see cref="DegreeofConsolidationMatrix"/>.
        /// </summary>
        public IList<ConsolidationValue> ConsolidationValues
        {
            get
            {
                // Rebuilt on every read from consValues and leaves out entries equal to 100, the
                // implicit default. Callers must not keep the returned list across reads.
                consolidationValues.Clear();
                foreach (var item in consValues.Values.ToArray())
                {
                    if(item.Value != 100.0)
                    {
                        // Goes through AddConsolidationValue, which writes the same key back into
                        // consValues, so the rebuild does not change any stored value.
                        consolidationValues.Add(item);
                    }
                    
                }
                return consolidationValues;
            }
        }

        /// <summary>
        /// Gets or sets whether to use under/over pressure above the phreatic line.
        /// </summary>
        public bool UseUnderOverPressureabovephreaticLine
        {
            get { return useUnderOverPressureabovephreaticLine; }
            set { this.SetAndNotify(out useUnderOverPressureabovephreaticLine, value, dm => dm.UseUnderOverPressureabovephreaticLine); }
        }

        /// <summary>
        /// Gets a consolidation list for the given consolidator.
        /// </summary>
        /// <param name="consolidator">The consolidator to obtain the list for.</param>
        /// <returns>A <see cref="List{ConsolidationValue}"/> containing all consolidation values for
        /// the given <paramref name="consolidator"/> and all consolidated soils.</returns>
        public List<ConsolidationValue> GetConsolidatedList(object consolidator)
        {
            if (!consolidationTable.ContainsKey(consolidator))
            {
                consolidationTable[consolidator] = new List<ConsolidationValue>();
            }
            // An empty row is treated as stale and rebuilt in Consolidated order. This also means
            // a consolidator with no consolidated items is rebuilt on every call.
            if (consolidationTable[consolidator].Count == 0)
            {
                foreach (var item in Consolidated)
                {
                    consolidationTable[consolidator].Add(GetConsolidationValue(consolidator, item));    
                }
            }
            return consolidationTable[consolidator];
        }

        public ConsolidationValue GetConsolidationValue(object consolidator, object consolidated)
        {
            // Dictionary lookups rely on ConsolidationKey equality over both items.
            var key = new ConsolidationKey {Consolidator = consolidator, Consolidated = consolidated};
            if (consValues.ContainsKey(key))
            {
                return consValues[key];
            }
            else
            {
                // A missing pair is created and stored with the default 100, so reading a value
                // also adds it to the matrix.
                consValues[key] = new ConsolidationValue(consolidator,consolidated,100.0);
                return consValues[key];
            }
        }

        /// <summary>
        /// Gets the consolidation value for a given consolidator and consolidated.
        /// </summary>
        /// <param name="consolidator">The consolidator to start from.</param>
        /// <param name="consolidated">The consolidated to end at.</param>
        /// <returns>A degree of consolidation for the given <paramref name="consolidator"/> and
        /// the given <paramref name="consolidated"/>.</returns>
        public double GetConsolidation(object consolidator, object consolidated)
        {
            return GetConsolidationValue(consolidator, consolidated).Value;
        }

        /// <summary>
        /// Sets the consolidation value for the given consolidator and consolidated.
        /// </summary>
        /// <param name="consolidator">The consolidator to start from.</param>
        /// <param name="consolidated">The consolidated to end at.</param>
        /// <param name="value">The consolidation value to set.</param>
        public void SetConsolidation(object consolidator, object consolidated, double value)
        {
            var key = new ConsolidationKey {Consolidator = consolidator, Consolidated = consolidated};
            if (consValues.ContainsKey(key))
            {
                // An existing entry is changed in place; cached rows hold the same instance, so
                // they stay current without a rebuild.
                consValues[key].Value = value;
            }
            else
            {
                consValues[key] = new ConsolidationValue(consolidator, consolidated, value);
                // A new entry is not in any cached row yet, so all rows are invalidated.
                ClearTable();
            }
        }

        #region Overrides of Object

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current string.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current string.
        /// </returns>
        public override string ToString()
        {
            return "Degree of consolidation";
        }

        #endregion

        #region Private

        private void AddConsolidationValue(ConsolidationValue consolidationValue)
        {
            var key = new ConsolidationKey { Consolidator = consolidationValue.Consolidator, Consolidated = consolidationValue.Consolidated };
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
            foreach (var consolidationList in consolidationTable.Values)
            {
                consolidationList.Clear();
            }
        }

        #endregion
    }
}
