using System.ComponentModel;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geotechnics.Soils
{
    public partial class Soil
    {
        private SigmaSuCurve suTable;

        /// <summary>
        /// The table of undrained shear strength against effective stress of the soil, as
        /// <see cref="StressTable"/> gives the shear stress.
        /// </summary>
        [Label("Su table")]
        [Description("Su table")]
        [Mechanism(Mechanism.Stability)]
        public SigmaSuCurve SuTable
        {
            get
            {
                return suTable;
            }
            set
            {
                if (value != suTable)
                {
                    DataEventPublisher.BeforeChange(this, "SuTable");
                    suTable = value;
                    DataEventPublisher.AfterChange(this, "SuTable");
                }
            }
        }
    }
}
