/*
 * Holds what preprocessing produces for a calculation: the waternet, the slip geometries for
 * Bishop, Uplift-Van and Spencer, and the entry X range.
 */
using Quarovan.Geo.Common.Geometry;
using System.Collections.Generic;

namespace Quarovan.MacroStability.Data
{
    public class PreProcessingOutput
    {
        private readonly List<SpencerSlipPlane> spencerSlipPlaneList = new List<SpencerSlipPlane>();

        public Waternet Waternet { get; set; }

        public SlipCircle BishopCalculationCircle { get; set; }

        public SlipPlaneUpliftVan SlipPlaneUpliftVan { get; set; }

        /// <summary>
        /// Has no setter; callers fill the single list created with the object.
        /// </summary>
        public IList<SpencerSlipPlane> SpencerSlipPlanes
        {
            get
            {
                return spencerSlipPlaneList;
            }
        }

        public double XEntryMin { get; set; }

        public double XEntryMax { get; set; }
       
    }
}
