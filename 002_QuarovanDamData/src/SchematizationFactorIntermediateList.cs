using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Holds one entry per soil scenario; to rank them, sort first, then sum the probabilities,
    /// then pick the basic scenario.
    /// </summary>
    public class SchematizationFactorIntermediateList
    {
        /// <summary>
        /// Instance variables
        /// </summary>
        private List<SchematizationFactorIntermediate> schematizationFactorIntermediates = new List<SchematizationFactorIntermediate>();

        /// <summary>
        /// Gets or sets the schematization factors
        /// </summary>
        public List<SchematizationFactorIntermediate> SchematizationFactorIntermediates
        {
            get { return schematizationFactorIntermediates; }
            set { schematizationFactorIntermediates = value; }
        }

        /// <summary>
        /// Sorts the items in the schematizationFactorIntermediates from large to small safety factor,
        /// items with equal safety factor ordered from large to small prob perc
        /// </summary>
        public void SortBySafetyFactor()
        {
            //sort items from large to small prob. perc
            var listOrderByPropPercentage = schematizationFactorIntermediates.OrderByDescending(item => item.ProbPercentage);
           
            var orderedListByProbPerc = new List<SchematizationFactorIntermediate>();
            foreach (var item in listOrderByPropPercentage)
            {
                orderedListByProbPerc.Add(item);
            }

            // The old list is cleared before it is replaced, so any outside reference to it ends
            // up empty.
            schematizationFactorIntermediates.Clear();
            schematizationFactorIntermediates = orderedListByProbPerc;

            //sort items from large to small safetyfactor
            var listOrderBySafetyFactor = schematizationFactorIntermediates.OrderByDescending(item => item.SafetyFactor);
            var orderedListBySafetyFactor = new List<SchematizationFactorIntermediate>();
            foreach (var item in listOrderBySafetyFactor)
            {
                orderedListBySafetyFactor.Add(item);
            }

            schematizationFactorIntermediates.Clear();
            schematizationFactorIntermediates = orderedListBySafetyFactor;


        }

        /// <summary>
        /// Sums the soil profile probabilities
        /// </summary>
        public void SumSoilProfileProbabilities()
        {
            // Fills cumulative totals in list order, so SortBySafetyFactor must run first.
            // Example: 50, 30, 20 become 50, 80, 100.
            for (int i = 0; i < schematizationFactorIntermediates.Count; ++i)
            {
                if (i == 0)
                {
                    schematizationFactorIntermediates[i].SummedProbPercentage = schematizationFactorIntermediates[i].ProbPercentage;
                }
                else
                {
                    schematizationFactorIntermediates[i].SummedProbPercentage = schematizationFactorIntermediates[i - 1].SummedProbPercentage + schematizationFactorIntermediates[i].ProbPercentage;
                }
            }
        }

        /// <summary>
        /// Gets the basic schematizetion factor
        /// </summary>
        /// <param name="requiredProbability">Required probability</param>
        /// <returns>index indicating the basic schematization factor</returns>
        public int GetBasicSchematization(double requiredProbability)
        {
            // Defaults to the last index when no total reaches the requirement; an empty list
            // returns -1.
            int index= schematizationFactorIntermediates.Count - 1;

            for (int i = 0; i < schematizationFactorIntermediates.Count; ++i)
            {
                // Takes the first entry whose cumulative total reaches the requirement. With
                // totals 50, 80, 100 and a requirement of 70, the result is 1.
                if (schematizationFactorIntermediates[i].SummedProbPercentage >= requiredProbability)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }
    }
}
