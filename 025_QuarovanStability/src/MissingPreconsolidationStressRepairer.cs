/*
 * Repairs a stability model whose soil profile has no preconsolidation stresses by adding one
 * default-constructed stress, and gives a translated text describing that repair.
 */
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.Stability
{
    public class MissingPreconsolidationStressRepairer:IRepairer
    {
        public const string NoPreconsolidationStressDataId = "NO_PRE_CON_DATA";

        /// <summary>
        /// The subject is cast to StabilityModel, so any other type throws; property and id are not
        /// read, and a profile that already holds stresses is left as it is.
        /// </summary>
        public void Repair(object subject, string property, string id)
        {
            var stabilityProject = (StabilityModel)subject;
            if (stabilityProject.SoilProfile.PreconsolidationStresses.Count == 0)
            {
                stabilityProject.SoilProfile.PreconsolidationStresses.Add(new Geotechnics.Soils.PreConsolidationStress());
            }
        }

        public string GetRepairDescription(object subject, string property, string id)
        {
            return TranslateHelper.Translate(this, "MissingPreconsolidationStressRepairerDescription");
        }
    }
}
