/*
 * Builds a one-dimensional soil layer from one measured boring row. It copies the levels, the GEF
 * material fields and the soil name, and copies the optional sand median and unit weights only
 * when the row's Specified flags are set, leaving NaN otherwise. It then looks the soil up by name
 * in the given list. All values are copied at construction, so later edits to the row do not reach
 * the layer.
 */
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;

namespace Quarovan.Geotechnics
{
    public class BoringLayer : SoilLayer1D
    {
        /// <summary>
        /// The constructor sets this field directly, so building a layer raises no BottomLevel
        /// notifications.
        /// </summary>
        private double bottomLevel = double.NaN;

        
        /// <summary>
        /// NaN marks "not measured"; it is replaced only when the row's SandMedianSpecified flag is
        /// true.
        /// </summary>
        [Unit(UnitType.TinyLength)]
        public double SandMedian { get; set; } = double.NaN;

        [Unit(UnitType.Weight)]
        public double GammaSat { get; set; } = double.NaN;

        [Unit(UnitType.Weight)]
        public double GammaUnsat { get; set; } = double.NaN;

        public BoringLayer(SoilList soils, BoringDatarow row)
        {
            TopLevel = row.TopLevel;
            this.bottomLevel = row.BottomLevel;
            // The flags come from Boring.Initialize, which derives them from the boring's
            // AvailableEntities.
            IsSandMedianUsed = row.SandMedianSpecified;
            if (IsSandMedianUsed)
            {
                SandMedian = row.SandMedian;
            }
            IsGammaSatUsed = row.GammaSatSpecified;
            if (IsGammaSatUsed)
            {
                GammaSat = row.GammaSat;
            }
            IsGammaUnsatUsed = row.GammaUnsatSpecified;
            if (IsGammaUnsatUsed)
            {
                GammaUnsat = row.GammaUnsat;
            }

            GefMaterialCode = row.GEFMaterialCode;
            GefMaterialName = row.GEFMaterialName;
            Name = row.SoilName;
            // The name lookup runs only when Soil is still unset at this point.
            if (Soil == null)
            {
                Soil = soils.GetSoilByName(row.SoilName);
            }
        }

        [Unit(UnitType.Length)]
        public override double BottomLevel
        {
            get
            {
                return bottomLevel;
            }
            set
            {
                // Unlike the constructor, later assignments raise BeforeChange and AfterChange
                // notifications.
                DataEventPublisher.BeforeChange(this, x => x.BottomLevel);
                bottomLevel = value;
                DataEventPublisher.AfterChange(this, x => x.BottomLevel);
            }
        }

        public string GefMaterialCode { get; set; }
        public string GefMaterialName { get; set; }
        public bool IsSandMedianUsed { get; set; }
        public bool IsGammaSatUsed { get; set; }
        public bool IsGammaUnsatUsed { get; set; }
    }
}
