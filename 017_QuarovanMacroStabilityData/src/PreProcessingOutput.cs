using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Data
{
    /// <summary>
    /// OutputModel holds information that is deduced in the preprocessing step
    /// and need to be shared between the creation of the stress model and the
    /// calculation of the safety factor. The preprocessing step is shared between the 
    /// multiple safety factor calculation methods.
    /// </summary>
    public class PreProcessingOutput
    {
        /// <summary>
        /// Readonly and exposed only as IList, so callers fill this list in place and never replace
        /// it.
        /// </summary>
        private readonly List<SpencerSlipPlane> spencerSlipPlaneList = new List<SpencerSlipPlane>();

        private Waternet waternet;
        private SlipCircle bishopCalculationCircle;
        private SlipPlaneUpliftVan slipPlaneUpliftVan;

        /// <summary>
        /// Waternet deduced during preprocessing, shared by the stress model creation and the
        /// safety factor calculation.
        /// </summary>
        public Waternet Waternet
        {
            get
            {
                return waternet;
            }
            set
            {
                waternet = value;
            }
        }

        /// <summary>
        /// Slip circle prepared for the Bishop method; null until preprocessing sets it.
        /// </summary>
        public SlipCircle BishopCalculationCircle
        {
            get 
            { 
                return bishopCalculationCircle;
            }
            set
            {
                bishopCalculationCircle = value;
            }
        }

        /// <summary>
        /// Slip plane prepared for the Uplift-Van method; null until preprocessing sets it.
        /// </summary>
        public SlipPlaneUpliftVan SlipPlaneUpliftVan
        {
            get { return slipPlaneUpliftVan; }
            set 
            {
                slipPlaneUpliftVan = value;
            }
        }

        public IList<SpencerSlipPlane> SpencerSlipPlanes
        {
            get { return spencerSlipPlaneList; }
        }

        /// <summary>
        /// Note, this is the intersection of the free areas of the model, not the calculation bounds.
        /// </summary>
        public double XEntryMin { get; set; }

        /// <summary>
        /// Note, this is the intersection of the free areas of the model, not the calculation bounds.
        /// </summary>
        public double XEntryMax { get; set; }
    }
}
