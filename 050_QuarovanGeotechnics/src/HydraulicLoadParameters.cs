using System;
using System.ComponentModel;
using Quarovan.Probabilistic;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// HydraulicLoadParameters
    /// </summary>
    public class HydraulicLoadParameters : IName, IComparable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HydraulicLoadParameters"/> class.
        /// </summary>
        public HydraulicLoadParameters()
        {
            // Each stochast gets this object as its Owner so it can find its parameter set.
            // Bathymetry, wave direction deviation and local water level model error default to
            // deterministic zero.
            BathymetryStochast = new Stochast("Bathymetry", DistributionType.Deterministic, new[] { 0.0 }) { Owner = this };
            DeviationWaveDirectionStochast = new Stochast("DeviationWaveDirection", DistributionType.Deterministic, new[] { 0.0 }) { Owner = this };
            // The model factors default to log-normal distributions with two parameters each, for
            // example 4.75 and 0.5 for breaking waves.
            BreakingWavesModelFactorStochast = new Stochast("BreakingWavesModelFactor", DistributionType.LogNormal, new[] { 4.75, 0.5 }) { Owner = this };
            NonBreakingWavesModelFactorStochast = new Stochast("NonBreakingWavesModelFactor", DistributionType.LogNormal, new[] { 2.6, 0.35 }) { Owner = this };
            ModelErrorLocalWaterLevelStochast = new Stochast("ModelErrorLocalWaterLevel", DistributionType.Deterministic, new[] { 0.0 }) { Owner = this };
        }

        #region Stochasts

        /// <summary>
        /// Gets or sets the bathymetry stochast.
        /// </summary>
        /// <value>
        /// The bathymetry stochast.
        /// </value>
        [Category("Stochasts")]
        [PropertyOrder(0, 1)]
        public Stochast BathymetryStochast { get; set; }

        /// <summary>
        /// Gets or sets the deviation wave direction stochast.
        /// </summary>
        /// <value>
        /// The deviation wave direction stochast.
        /// </value>
        [Category("Stochasts")]
        [PropertyOrder(0, 2)]
        public Stochast DeviationWaveDirectionStochast { get; set; }

        /// <summary>
        /// Gets or sets the breaking waves model factor stochast.
        /// </summary>
        /// <value>
        /// The breaking waves model factor stochast.
        /// </value>
        [Category("Stochasts")]
        [PropertyOrder(0, 3)]
        public Stochast BreakingWavesModelFactorStochast { get; set; }

        /// <summary>
        /// Gets or sets the non breaking waves model factor stochast.
        /// </summary>
        /// <value>
        /// The non breaking waves model factor stochast.
        /// </value>
        [Category("Stochasts")]
        [PropertyOrder(0, 4)]
        public Stochast NonBreakingWavesModelFactorStochast { get; set; }

        /// <summary>
        /// Gets or sets the Model Error local waterlevel Stochast
        /// </summary>
        [Category("Stochasts")]
        [PropertyOrder(0, 5)]
        public Stochast ModelErrorLocalWaterLevelStochast { get; set; }

        #endregion

        #region IName Members        

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        #endregion

        #region Object Overrides

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return Name;
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// 	<para>
        /// 		Compares the current instance with another object of the same type and returns
        /// 		an integer that indicates whether the current instance precedes, follows, or occurs in the same position
        ///  in the sort order as the other object.
        ///	</para>
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns>
        /// 	<para>
        /// 		A value that indicates the relative order of the objects being compared. The return value has the following meanings:Value Meaning Less than zero This instance precedes <paramref name="obj"/> in the sort order. Zero This instance occurs in the same position in the sort order as <paramref name="obj"/>. Greater than zero This instance follows <paramref name="obj"/> in the sort order.
        /// 	</para>
        /// </returns>
        public int CompareTo(object obj)
        {
            var mechanismParameters = obj as HydraulicLoadParameters;

            // A null or foreign object, or an empty own Name, sorts this instance first. Two
            // unnamed sets occur in the same position.
            if (mechanismParameters == null || string.IsNullOrEmpty(Name))
            {
                return mechanismParameters != null && string.IsNullOrEmpty(mechanismParameters.Name) ? 0 : -1;
            }

            // The comparison is a culture-sensitive string compare of the names. A null Name on
            // the other object sorts after this one.
            return Name.CompareTo(mechanismParameters.Name);
        } 

        #endregion
    }
}
