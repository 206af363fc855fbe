/*
 * When a new module component is created in the designer, finds business classes implementing the
 * persistent audit data item interface and assigns the first one found as the module's audit data
 * item type.
 */
using System;
using System.Collections;
using DevExpress.ExpressApp.Design;
using DevExpress.Persistent.AuditTrail;
namespace DevExpress.ExpressApp.AuditTrail.Design {
    public class AuditTrailDesigner : XafModuleDesigner {
        public override void InitializeNewComponent(IDictionary defaultValues) {
            base.InitializeNewComponent(defaultValues);
            if ((Component!=null)){
                ICollection auditDataItemTypes = DesignHelper.FindBusinessClassDescendants<IBaseAuditDataItemPersistent>(this, false);
                if ((auditDataItemTypes.Count > 0)){
                    foreach (Type auditDataItemType in auditDataItemTypes) {
                        ((AuditTrailModule) (Component)).AuditDataItemPersistentType = auditDataItemType;
                        // Only the first type is used, and ICollection has no indexer, so the loop
                        // exits after one assignment.
                        break;
                    }
                }
            }
        }
    }
}
