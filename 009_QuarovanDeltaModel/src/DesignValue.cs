/*
 * Holds three read-only result values that start as NaN, three hidden Realization references and a
 * Probability overridden on top of ProbabilityDefinition. IsVisible ties display to those values:
 * each of the three results stays hidden until it is given a number other than NaN. Every other
 * property stays visible, and IsEnabled reports every property as enabled.
 */
using System.ComponentModel;
using Quarovan.Geometry;
using Quarovan.Probabilistic;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;

namespace Quarovan.DeltaModel
{
    public class DesignValue : ProbabilityDefinition, IVisibleEnabled
    {
        /// <summary>
        /// NaN marks a value as not yet set, and IsVisible hides the property while it holds NaN.
        /// </summary>
        private double crestLevel = double.NaN;
        private double overtoppingVolume = double.NaN;
        private double waterLevel = double.NaN;

        public DesignValue()
        {
            OvertoppingVolumeDesignPoint = null;
            CrestLevelDesignPoint = null;
            WaterLevelDesignPoint = null;
        }

        [Unit(UnitType.Length_L_m)]
        [Label("Water level")]
        [ReadOnly(true)]
        [FormatAttribute("F2")]
        [PropertyOrder(1, 1)]
        public double WaterLevel
        {
            get { return waterLevel; }
            set { waterLevel = value; }
        }

        [Label("Crest level")]
        [ReadOnly(true)]
        [FormatAttribute("F2")]
        [PropertyOrder(1, 2)]
        [Unit(UnitType.Length_L_m)]
        public double CrestLevel
        {
            get { return crestLevel; }
            set { crestLevel = value; }
        }

        [FormatAttribute("F2")]
        [Unit(UnitType.Volume_V_m3)]
        [ReadOnly(true)]
        [Label("Overtopping volume")]
        [PropertyOrder(1, 3)]
        public double OvertoppingVolume
        {
            get { return overtoppingVolume; }
            set { overtoppingVolume = value; }
        }

        [Browsable(false)]
        public Realization WaterLevelDesignPoint { get; set; }

        [Browsable(false)]
        public Realization CrestLevelDesignPoint { get; set; }

        [Browsable(false)]
        public Realization OvertoppingVolumeDesignPoint { get; set; }

        #region IVisibleEnabled/IVisible Members

        public bool IsEnabled(string property)
        {
            return true;
        }

        public bool IsVisible(string property)
        {
            // Each name comes from a property lambda rather than a string literal, so renaming a
            // property keeps this check in step; for example, a WaterLevel of NaN returns false
            // and one of 3.5 returns true.
            if (property == StaticReflection.GetMemberName<DesignValue>(this, dv => dv.WaterLevel))
            {
                return !double.IsNaN(WaterLevel);
            }

            if (property == StaticReflection.GetMemberName<DesignValue>(this, dv => dv.CrestLevel))
            {
                return !double.IsNaN(CrestLevel);
            }

            if (property == StaticReflection.GetMemberName<DesignValue>(this, dv => dv.OvertoppingVolume))
            {
                return !double.IsNaN(OvertoppingVolume);
            }

            // Any name not matched above, including the design points and Probability, is treated
            // as visible.
            return true;
        }

        #endregion

        /// <summary>
        /// Only adds read-only, format and unit attributes here; both the getter and the setter
        /// pass straight through to the base property.
        /// </summary>
        [ReadOnly(true)]
        [FormatAttribute("F2",true)]
        [Unit(UnitType.Probability_per_section_P_s)]
        public override double Probability
        {
            get
            {
                return base.Probability;
            }
            set
            {
                base.Probability = value;
            }
        }
    }
}
