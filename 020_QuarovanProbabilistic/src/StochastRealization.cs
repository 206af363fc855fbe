/*
 * Describes one stochastic variable's part in a result: its alpha, its U value, the physical value
 * X and the influence factor, which Realization fills in. Entries sort by descending absolute
 * alpha, the display name is translated when the variable has an owner, and X is shown but not
 * editable.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;

namespace Quarovan.Probabilistic
{
    /// <summary>
    /// This class contains all the properties of an stochastic realization	
    /// </summary>
    [XmlNoKey]
    public class StochastRealization : IComparable, IVisibleEnabled
    {
        public StochastRealization()
        {}

        public StochastRealization(Stochast stochast, double alpha)
        {
            Stochast = stochast;
            Alpha = alpha;
        }

        [Browsable(false)]
        public Stochast Stochast { get; set; }

        [Label("Variable")]
        [PropertyOrder(0, 1)]
        public string Variable
        {
            get
            {
                // Without an owner the raw name is returned, and with no Stochast at all the
                // result is null.
                if ((Stochast != null) && (Stochast.Owner != null))
                {
                    return LocalizationManager.GetTranslatedText(Stochast.Owner, Stochast.Name);
                }
                return Stochast?.Name;
            }
        }

        [Label("Alpha")]
        [Format("F3")]
        [PropertyOrder(1, 1)]
        [Unit(UnitType.None)]
        [ReadOnly(true)]
        public double Alpha { get; set; }

        [Label("U")]
        [Format("F3")]
        [PropertyOrder(1, 2)]
        [Browsable(false)]
        [Unit(UnitType.None)]
        public double U { get; set; }

        [Label("X")]
        [Format("F6")]
        [PropertyOrder(1, 4)]
        public double X { get; set; }

        [Label("Influence factor")]
        [Format("F3")]
        [PropertyOrder(1, 3)]
        [Unit(UnitType.None)]
        [ReadOnly(true)]
        public double InfluenceFactor { get; set; }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // The direct cast means comparing with any other type throws InvalidCastException.
            var alpha = (StochastRealization)obj;
            // The comparison of absolute alphas is negated, so larger magnitudes sort first:
            // alphas 0.3 and -0.8 put the -0.8 entry ahead.
            return -Math.Abs(Alpha).CompareTo(Math.Abs(alpha.Alpha));
        }

        #endregion

        #region IVisibleEnabled Members

        public virtual  bool IsVisible(string property)
        {
            return true;
        }

        public virtual bool IsEnabled(string property)
        {
            if (property == "X")
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
