/*
 * A hyperlink editor bound to an object: assigning the object shows its ToString text, and opening
 * the link publishes a selection change for that object with a reaction chosen by SelectionAction,
 * which defaults to Selection.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Enum;

namespace Quarovan.Standard.Forms.DExpress
{
    public class SelectionHyperLinkEdit : HyperLinkEdit
    {
        private object assignedObject;

        public SelectionHyperLinkEdit()
        {
            OpenLink += OnOpenLink;
            SelectionAction = HyperLinkSelectionAction.Selection;
        }

        public object AssignedObject
        {
            get { return assignedObject; }
            set
            {
                assignedObject = value;
                // Assigning null clears the text instead of throwing.
                Text = value == null ? string.Empty : value.ToString();
            }
        }

        public HyperLinkSelectionAction SelectionAction { get; set; }

        private void OnOpenLink(object sender, OpenLinkEventArgs openLinkEventArgs)
        {
            // With nothing assigned, opening the link publishes nothing.
            if (AssignedObject == null)
            {
                return;
            }

            // Selection publishes Open, SubSelection publishes Properties, and any other value
            // publishes nothing.
            switch (SelectionAction)
            {
                case HyperLinkSelectionAction.Selection:
                    DataEventPublisher.SelectionChanged(AssignedObject, PropertyEditorReactionType.Open);
                    break;
                case HyperLinkSelectionAction.SubSelection:
                    DataEventPublisher.SelectionChanged(AssignedObject, PropertyEditorReactionType.Properties);
                    break;
            }
        }
    }
}
