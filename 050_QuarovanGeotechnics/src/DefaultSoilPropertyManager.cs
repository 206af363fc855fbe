/*
 * Answers ISoilPropertyManager with fixed defaults: mean reliability input, C-phi shear strength,
 * the Bishop model, global measurement and no nails. Only IsReliability varies, and it is read
 * from ReliabilityView on each call.
 */
using Quarovan.Geotechnics.ConditionalTracers;
using Quarovan.Standard.Language;
using Quarovan.Probabilistic;

namespace Quarovan.Geotechnics
{
    public class DefaultSoilPropertyManager : ISoilPropertyManager
    {
        public ReliabilityAnalysisOption DefaultInputModeAnalysisOption { get { return ReliabilityAnalysisOption.Mean; } }
        public ShearStrengthModel DefaultShearStrengthModel { get { return ShearStrengthModel.CPhi; } }
        public ModelOptions ModelOption { get { return ModelOptions.Bishop; } }

        public bool IsReliability { get { return ReliabilityView.IsReliability; } }
       
        /// <summary>
        /// Both nail flags are constant false here.
        /// </summary>
        public bool UseNailShearStress { get { return false; } }

        public bool HasNails { get { return false; } }

        public Measurement Measurement { get { return Measurement.Global; } }
    }
}
