/*
 * Holds the repair actions offered alongside AnchorAttachment's validation errors. The constructor
 * registers each one with the SimpleRepairer base under a string key, pairing a method that
 * changes the attachment with a method that describes the change. ValidationResults raised by
 * AnchorAttachment carry one of these keys together with a repairer instance.
 */
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics
{
    public class AnchorAttachmentRepairer : SimpleRepairer<AnchorAttachment>
    {
        /// <summary>
        /// Repair action for increase Inter Anchor Distance to Anchor Diameter [<see cref="AnchorAttachment"/>]
        /// </summary>
        public const string InterAnchorDistanceRepairAction = "InterAnchorDistanceRepairAction";
        /// <summary>
        /// Repair actions for <see cref="AnchorAttachment.AttachmentHeight"/> above PileSheet
        /// <see cref="AnchorAttachment"/>]
        /// </summary>
        public const string FixAnchorToSheetPilingTopRepairAction = "FixAnchorToSheetPilingBottom";
        /// <summary>
        /// Repair actions for <see cref="AnchorAttachment.AttachmentHeight"/> to below PileSheet
        /// <see cref="AnchorAttachment"/>]
        /// </summary>
        public const string FixAnchorToSheetPilingBottomRepairAction = "FixAnchorToSheetPilingTop";

        public AnchorAttachmentRepairer()
        {
            // Registers three actions, each keyed by the string value of the constant passed here
            // rather than by the constant's name.
            AddRepairAction(InterAnchorDistanceRepairAction, InterAnchorDistanceRepair, InterAnchorDistanceDescription);
            AddRepairAction(FixAnchorToSheetPilingTopRepairAction, FixAnchorToSheetPilingTopRepair, FixAnchorToSheetPilingTopDescription);
            AddRepairAction(FixAnchorToSheetPilingBottomRepairAction, FixAnchorToSheetPilingBottomRepair, FixAnchorToSheetPilingBottomDescription);
        }

        private static string InterAnchorDistanceDescription(AnchorAttachment subject, string property)
        {
            return "Increase Inter Anchor Distance to Anchor Diameter";
        }

        private static void InterAnchorDistanceRepair(AnchorAttachment subject, string property)
        {
            // Sets the distance equal to the diameter, which passes the strict less-than check in
            // the validation.
            subject.InterAnchorDistance = subject.Diameter;
        }

        private static string FixAnchorToSheetPilingBottomDescription(AnchorAttachment subject, string property)
        {
            return "Increase attachment height to bottom of pile sheet";
        }

        private static void FixAnchorToSheetPilingBottomRepair(AnchorAttachment subject, string property)
        {
            // Needs AttachmentProvider to be set; a null provider throws NullReferenceException.
            // Assigning through the property rebuilds the point string and publishes the change.
            subject.AttachmentHeight = subject.AttachmentProvider.Bottom;
        }

        private static string FixAnchorToSheetPilingTopDescription(AnchorAttachment subject, string property)
        {
            return "Decrease attachment height to top of pile sheet";
        }

        private static void FixAnchorToSheetPilingTopRepair(AnchorAttachment subject, string property)
        {
            // Same precondition as the bottom repair, but the height is set from the provider's
            // Top.
            subject.AttachmentHeight = subject.AttachmentProvider.Top;
        }
    }
}
