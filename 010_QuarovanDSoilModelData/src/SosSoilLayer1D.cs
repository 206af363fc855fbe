using System.ComponentModel;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;

namespace Quarovan.DSoilModel.Data
{
    /// <summary>
    /// A layer of a 1D soil profile of the soil schematisation, with the range its top may lie in (the
    /// lowest and highest top level) and a remark on it. The soil model database stores these as layer
    /// parameters, being the properties SoilLayer1D lacks.
    /// </summary>
    public class SosSoilLayer1D : SoilLayer1D
    {
        private double minimumTopLevel = double.NaN;
        private double maximumTopLevel = double.NaN;
        private string remarkTopLevel = "";

        public SosSoilLayer1D()
        {
        }

        public SosSoilLayer1D(Soil soil, double topLevel) : base(soil, topLevel)
        {
        }

        /// <summary>
        /// The lowest level the top of the layer may lie at (NaN: not given).
        /// </summary>
        [Unit(UnitType.Length)]
        [Format("F3")]
        public double MinimumTopLevel
        {
            get { return minimumTopLevel; }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(MinimumTopLevel));
                minimumTopLevel = value;
                DataEventPublisher.AfterChange(this, nameof(MinimumTopLevel));
            }
        }

        /// <summary>
        /// The highest level the top of the layer may lie at (NaN: not given).
        /// </summary>
        [Unit(UnitType.Length)]
        [Format("F3")]
        public double MaximumTopLevel
        {
            get { return maximumTopLevel; }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(MaximumTopLevel));
                maximumTopLevel = value;
                DataEventPublisher.AfterChange(this, nameof(MaximumTopLevel));
            }
        }

        /// <summary>
        /// A remark on the top level of the layer.
        /// </summary>
        public string RemarkTopLevel
        {
            get { return remarkTopLevel; }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(RemarkTopLevel));
                remarkTopLevel = value;
                DataEventPublisher.AfterChange(this, nameof(RemarkTopLevel));
            }
        }
    }
}
