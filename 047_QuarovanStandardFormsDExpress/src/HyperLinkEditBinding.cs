/*
 * Links a DevExpress hyperlink editor to either a method or a value. A click runs the bound method
 * or publishes the stored value as the new selection. For value bindings, the link is enabled only
 * while a value is stored.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using Quarovan.Standard.EventPublisher;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
    public class HyperLinkEditBinding : BaseControlBinding
    {
        private HyperLinkEdit hyperLink;
        private object target;

        public HyperLinkEditBinding(Component component)
            : base(component)
        {
            hyperLink = (HyperLinkEdit)component;
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            hyperLink.OpenLink += new OpenLinkEventHandler(HyperLinkClick);
            base.Initialize(propertyInfo, properties);
        }

        /// <summary>
        /// The value is only kept here; the editor's displayed text is not changed.
        /// </summary>
        public override void SetValue(object value)
        {
            target = value;
        }

        public override object GetValue()
        {
            return target;
        }

        public override void SetEnabled(bool enabled)
        {
            if (propInfo.MemberType == MemberTypes.Method)
            {
                base.SetEnabled(enabled);
            }
            else
            {

                // The requested flag is ignored: a null target disables the link and any other
                // target enables it.
                base.SetEnabled(target != null);
            }
        }

        private void HyperLinkClick(object sender, EventArgs e)
        {
            if (propInfo.MemberType == MemberTypes.Method)
            {
                RaiseActionPerformed();
            }
            else
            {
                // Announces the stored object as the new selection through the publisher.
                DataEventPublisher.SelectionChanged(target);
            }
        }
    }
}
