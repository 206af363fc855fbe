/*
 * Holds the required safety factors, required probabilities of failure and uplift criteria as
 * eight plain doubles. Assign copies all eight from another instance, and Clone makes a new
 * instance and fills it through Assign, so a property added here is only copied by both if it is
 * also added to Assign.
 */
using Quarovan.Standard;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Required safety factors, required probabilities of failure and uplift criteria. A value of
    /// 0 means not given (Scenario then falls back to a default).
    /// </summary>
    public class ModelFactors : IAssignable<ModelFactors>, ICloneable<ModelFactors>
    {
        public double RequiredSafetyFactorStabilityInnerSlope { get; set; }
        public double RequiredSafetyFactorStabilityOuterSlope { get; set; }
        public double RequiredSafetyFactorPiping { get; set; }
        public double RequiredProbabilityOfFailureStabilityInnerslope { get; set; }
        public double RequiredProbabilityOfFailureStabilityOuterslope { get; set; }
        public double RequiredProbabilityOfFailurePiping { get; set; }
        public double UpliftCriterionPiping { get; set; }
        public double UpliftCriterionStability { get; set; }

        /// <summary>
        /// Overwrites every value with the source's. A null source throws NullReferenceException at
        /// its first property read, before anything is changed.
        /// </summary>
        public void Assign(ModelFactors source)
        {
            RequiredSafetyFactorStabilityInnerSlope = source.RequiredSafetyFactorStabilityInnerSlope;
            RequiredSafetyFactorStabilityOuterSlope = source.RequiredSafetyFactorStabilityOuterSlope;
            RequiredSafetyFactorPiping = source.RequiredSafetyFactorPiping;
            RequiredProbabilityOfFailureStabilityInnerslope = source.RequiredProbabilityOfFailureStabilityInnerslope;
            RequiredProbabilityOfFailureStabilityOuterslope = source.RequiredProbabilityOfFailureStabilityOuterslope;
            RequiredProbabilityOfFailurePiping = source.RequiredProbabilityOfFailurePiping;
            UpliftCriterionPiping = source.UpliftCriterionPiping;
            UpliftCriterionStability = source.UpliftCriterionStability;
        }

        /// <summary>
        /// All values are doubles, so the copy shares no state: changing it never alters this
        /// instance.
        /// </summary>
        public ModelFactors Clone()
        {
            var result = new ModelFactors();
            result.Assign(this);
            return result;
        }
    }
}
