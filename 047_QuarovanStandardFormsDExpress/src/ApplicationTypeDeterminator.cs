/*
 * Maps an integer revision number to a localized application type name by checking it against a
 * fixed list of inclusive ranges. The constructor builds that list once, before any lookup.
 * DetermineApplicationTypeName then walks it in order and returns the name of the first matching
 * range, or null when no range matches.
 */
namespace Quarovan.Standard.Forms.DExpress
{
    using System.Collections.Generic;

    public class ApplicationTypeDeterminator
    {
        private struct ApplicationTypeDefinition
        {
            public string Name;
            public int BoundaryLow;
            public int BoundaryHigh;
        }

        /// <summary>
        /// Filled only by InitApplicationTypes; the ranges shown do not overlap, so list order does
        /// not change results.
        /// </summary>
        private List<ApplicationTypeDefinition> applicationTypeDefinitions;

        public ApplicationTypeDeterminator()
        {
            InitApplicationTypes();
        }


        public string DetermineApplicationTypeName(int revisionNumber)
        {
            foreach (ApplicationTypeDefinition definition in applicationTypeDefinitions)
            {
                // Both bounds are inclusive: 450 falls in 400–499 and returns that entry's name,
                // while 650 matches nothing and yields null.
                if ((revisionNumber >= definition.BoundaryLow) && (revisionNumber <= definition.BoundaryHigh))
                    return definition.Name;
            }
            return null;
        }

        private void InitApplicationTypes()
        {
            applicationTypeDefinitions = new List<ApplicationTypeDefinition>();
            // Names are translated once here and stored, so lookups never translate again; the 0–0
            // range matches only revision 0.
            applicationTypeDefinitions.Add(new ApplicationTypeDefinition() { Name = Language.LocalizationManager.GetTranslatedText(this, "ApplicationTypeDevelopment"), BoundaryLow = 0, BoundaryHigh = 0 });
            applicationTypeDefinitions.Add(new ApplicationTypeDefinition() { Name = Language.LocalizationManager.GetTranslatedText(this, "ApplicationTypePreAlpha"), BoundaryLow = 400, BoundaryHigh = 499 });
            applicationTypeDefinitions.Add(new ApplicationTypeDefinition() { Name = Language.LocalizationManager.GetTranslatedText(this, "ApplicationTypeAlpha"), BoundaryLow = 500, BoundaryHigh = 599 });
            applicationTypeDefinitions.Add(new ApplicationTypeDefinition() { Name = Language.LocalizationManager.GetTranslatedText(this, "ApplicationTypeSpecial"), BoundaryLow = 800, BoundaryHigh = 899 });
            applicationTypeDefinitions.Add(new ApplicationTypeDefinition() { Name = Language.LocalizationManager.GetTranslatedText(this, "ApplicationTypeBugfix"), BoundaryLow = 900, BoundaryHigh = 999 });
        }
    }
}
