/*
 * Holds the choice for one calculation: the mechanism, the piping model, the stability kernel and
 * the parameters. CalculationModel picks the piping model or the stability model, depending on
 * whether the mechanism is a piping one. The stability model is kept inside the MStab parameters.
 * Clone builds a fresh instance and fills it through Assign, so both follow one copy rule.
 */
using Quarovan.Standard;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// What one calculation computes: the failure mechanism, and its model (stability model and
    /// kernel, or piping model) with the stability options.
    /// </summary>
    public class DamFailureMechanismeCalculationSpecification : IAssignable<DamFailureMechanismeCalculationSpecification>,
        ICloneable<DamFailureMechanismeCalculationSpecification>
    {
        public FailureMechanismSystemType FailureMechanismSystemType { get; set; } = FailureMechanismSystemType.StabilityInside;
        public PipingModelType PipingModelType { get; set; } = PipingModelType.Wti2017;
        public StabilityKernelType StabilityKernelType { get; set; } = StabilityKernelType.DamClassic;
        public StabilityParameters StabilityParameters { get; set; } = new StabilityParameters();
        public FailureMechanismeParamatersMStab FailureMechanismeParamatersMStab { get; set; } = new FailureMechanismeParamatersMStab();

        /// <summary>The stability model: the model of the MStab parameters.</summary>
        public MStabModelType StabilityModelType
        {
            // There is no own field here: the value lives in the MStab parameters, so it follows
            // whatever object Assign puts there.
            get => FailureMechanismeParamatersMStab.MStabParameters.Model;
            set => FailureMechanismeParamatersMStab.MStabParameters.Model = value;
        }

        /// <summary>
        /// The model of the mechanism: the piping model for piping, else the stability model.
        /// </summary>
        public object CalculationModel
        {
            get => IsPiping ? (object)PipingModelType : StabilityModelType;
            set
            {
                // The setter dispatches on the value's type, not on the mechanism, and a value of
                // neither enum type changes nothing.
                if (value is PipingModelType piping)
                {
                    PipingModelType = piping;
                }
                else if (value is MStabModelType stability)
                {
                    StabilityModelType = stability;
                }
            }
        }

        /// <summary>
        /// Both Piping and PipingWti2017 count as piping; every other mechanism reports the
        /// stability model.
        /// </summary>
        private bool IsPiping => FailureMechanismSystemType == FailureMechanismSystemType.Piping ||
                                 FailureMechanismSystemType == FailureMechanismSystemType.PipingWti2017;

        public void Assign(DamFailureMechanismeCalculationSpecification source)
        {
            FailureMechanismSystemType = source.FailureMechanismSystemType;
            PipingModelType = source.PipingModelType;
            StabilityKernelType = source.StabilityKernelType;
            // The parameter objects are given their own clones rather than the source's instances,
            // and a null source object stays null.
            StabilityParameters = source.StabilityParameters?.Clone();
            FailureMechanismeParamatersMStab = source.FailureMechanismeParamatersMStab?.Clone();
        }

        public DamFailureMechanismeCalculationSpecification Clone()
        {
            var clone = new DamFailureMechanismeCalculationSpecification();
            clone.Assign(this);
            return clone;
        }

        public override string ToString()
        {
            // With mechanism Piping and model Wti2017, this gives "Piping (Wti2017)".
            return FailureMechanismSystemType + " (" + CalculationModel + ")";
        }
    }
}
