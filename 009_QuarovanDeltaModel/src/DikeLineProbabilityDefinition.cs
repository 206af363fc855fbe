using Quarovan.Probabilistic;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// This class represents a ProbabilityDefinition. The ProbabilityDefinition is linked
    /// to the probability coming from the AllowedFailureProbability property of the 
    /// DikeLine object.
    /// </summary>
    public class DikeLineProbabilityDefinition : ProbabilityDefinition
    {
        private DikeLine dikeLine;

        public DikeLineProbabilityDefinition(DikeLine dikeLine)
        {
            this.dikeLine = dikeLine;
        }

        /// <summary>
        /// The property for toggling the AllowedFailureProbability of the DikeLine object.
        /// </summary>
        public override double Probability
        {
            // Reads and writes go straight through to the line's current definition, so a change
            // made here changes the definition shared with whatever else holds it. This throws if
            // the line has no definition.
            get { return dikeLine.AllowedFailureProbability.Probability; }
            set { dikeLine.AllowedFailureProbability.Probability = value; }
        }

        public override string ToString()
        {
            return LocalizationManager.GetTranslatedText(typeof(DikeLine), "AllowedFailureProbability") + " (" + base.ToString() + ")";
        }
    }
}
