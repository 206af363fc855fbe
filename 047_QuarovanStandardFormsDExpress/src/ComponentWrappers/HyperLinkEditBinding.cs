/*
 * Binds a DevExpress HyperLinkEdit to a property. The bound value is only kept in a field. A link
 * click raises an action when the bound member is a method; otherwise it publishes the kept value
 * as the new selection. For non-method members the link is enabled only while a value is kept.
 */
using System;
using System.Reflection;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class HyperLinkEditBinding : BaseControlBinding
    {
        private readonly HyperLinkEdit hyperLink;
        private object target;

        // CONSTRUCTOR

        public HyperLinkEditBinding(System.ComponentModel.Component component) : base(component)
        {
            hyperLink = (HyperLinkEdit) component;
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            hyperLink.OpenLink += HyperLinkClick;
            base.Initialize(propertyInfo, properties);
        }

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
                // The enabled argument is ignored here, so a link with a null value is disabled
                // whatever the caller asks.
                base.SetEnabled(target != null);
            }
        }

        private void HyperLinkClick(object sender, EventArgs e)
        {
            if (propInfo.MemberType == MemberTypes.Method)
            {
                RaiseActionPerformed();
                return;
            }
            
            DataEventPublisher.SelectionChanged(target);
        }
    }
}
