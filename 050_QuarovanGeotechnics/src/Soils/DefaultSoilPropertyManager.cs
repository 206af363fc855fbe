using Quarovan.Standard.Attributes;
using Quarovan.Probabilistic;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// Default implementation of <see cref="ISoilPropertyManager"/>.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.DefaultSoilPropertyManager")]
    public class DefaultSoilPropertyManager : ISoilPropertyManager
    {
        /// <summary>
        /// Gets the default input mode analysis option.
        /// </summary>
        /// <value>
        /// The default input mode analysis option.
        /// </value>
        public ReliabilityAnalysisOption DefaultInputModeAnalysisOption
        {
            // Every value here is a fixed default; only IsReliability follows the current
            // reliability view.
            get { return ReliabilityAnalysisOption.Mean; }
        }

        /// <summary>
        /// Gets the default shear strength model.
        /// </summary>
        /// <value>
        /// The default shear strength model.
        /// </value>
        public ShearStrengthModel DefaultShearStrengthModel
        {
            get { return ShearStrengthModel.CPhi; }
        }

        /// <summary>
        /// Gets the model option.
        /// </summary>
        /// <value>
        /// The model option.
        /// </value>
        public ModelOptions ModelOption
        {
            get { return ModelOptions.Bishop; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is reliability.
        /// </summary>
        public bool IsReliability
        {
            // Read on every access, so it reflects the view setting at that moment and not at
            // construction.
            get { return ReliabilityView.IsReliability; }
        }

        /// <summary>
        /// Gets a value indicating whether [use nail shear stress].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use nail shear stress]; otherwise, <c>false</c>.
        /// </value>
        public bool UseNailShearStress
        {
            // Nails are always off in this manager, so nail shear stress is never used.
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has nails.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has nails; otherwise, <c>false</c>.
        /// </value>
        public bool HasNails
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the measurement.
        /// </summary>
        /// <value>
        /// The measurement.
        /// </value>
        public Measurement Measurement
        {
            get { return Measurement.Global; }
        }
    }
}
