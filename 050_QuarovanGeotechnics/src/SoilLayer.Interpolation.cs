using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geotechnics
{
    public partial class SoilLayer
    {
        /// <summary>
        /// A new layer starts as Automatic.
        /// </summary>
        private WaterpressureInterpolationModel waterpressureInterpolationModel = WaterpressureInterpolationModel.Automatic;

        /// <summary>
        /// How the water pressure in the layer is interpolated between the head lines around it.
        /// </summary>
        [Label("Water pressure interpolation model")]
        public WaterpressureInterpolationModel WaterpressureInterpolationModel
        {
            get { return waterpressureInterpolationModel; }
            set
            {
                // An equal value publishes no events. Otherwise BeforeChange fires while the old
                // value is still set, and AfterChange fires after the new one is stored.
                if (value != waterpressureInterpolationModel)
                {
                    DataEventPublisher.BeforeChange(this, "WaterpressureInterpolationModel");
                    waterpressureInterpolationModel = value;
                    DataEventPublisher.AfterChange(this, "WaterpressureInterpolationModel");
                }
            }
        }
    }
}
