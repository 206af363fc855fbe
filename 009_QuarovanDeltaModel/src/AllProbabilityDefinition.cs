/*
 * Supplies a probability definition whose display text is the translated "AllProbabilities" entry,
 * looked up under the DikeLine type.
 */
namespace Quarovan.DeltaModel
{
    public class AllProbabilityDefinition: Probabilistic.ProbabilityDefinition
    {
        public override string ToString()
        {
            return Standard.Language.LocalizationManager.GetTranslatedText(typeof(DikeLine), "AllProbabilities");
        }
    }
}
