/*
 * Binds a DevExpress RadioGroup to a property that has a domain. SetDomain fills the choices from
 * a collection, SetValue selects the choice that equals the value, and GetValue returns the
 * selected choice's value or null. Selection changes and leaving the control are forwarded as
 * value-changed and leave notifications.
 */
using System;
using System.Collections;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class RadioGroupBinding : BaseControlBinding
    {
        private readonly RadioGroup radioGroup;

        public RadioGroupBinding(Component component) : base(component)
        {
            radioGroup = (RadioGroup) component;
        }

        public override bool IsTransparant
        {
            get { return true; }
        }

        public override bool HasDomain
        {
            get { return true; }
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            radioGroup.Leave += RadioGroupLeave;
            radioGroup.SelectedIndexChanged += RadioGroupValueChanged;
            base.Initialize(propertyInfo, properties);
        }

        public override void SetDomain(ICollection domain)
        {
            // A null domain keeps the current choices, while an empty one clears them and gives
            // the group zero height.
            if (domain != null)
            {
                radioGroup.Properties.Items.Clear();
                foreach (var item in domain)
                {
                    radioGroup.Properties.Items.Add(new RadioGroupItem(item, item.ToString()));
                }
                // Each choice gets 18 pixels of height, so four items make the group 72 high.
                radioGroup.Height = 18*radioGroup.Properties.Items.Count;
            }
        }

        public override void SetValue(object value)
        {
            // Clearing the selection first means a value that matches no choice leaves the group
            // unselected.
            radioGroup.SelectedIndex = -1;
            for (var i = 0; i < radioGroup.Properties.Items.Count; i++)
            {
                var item = radioGroup.Properties.Items[i].Value;
                // Matches by equality, on the item or on the Value of a DisplayItem; if several
                // choices match, the last one wins.
                if (Equals(item, value) || (item is DisplayItem && Equals(((DisplayItem) item).Value, value)))
                {
                    radioGroup.SelectedIndex = i;
                }
            }
        }

        public override object GetValue()
        {
            // Returns the stored item itself, which can be a DisplayItem rather than the inner
            // Value that SetValue also matches.
            return (radioGroup.SelectedIndex == -1) ? null : radioGroup.Properties.Items[radioGroup.SelectedIndex].Value;
        }

        private void RadioGroupValueChanged(object sender, EventArgs eventArgs)
        {
            RaiseValueChanged();
        }

        private void RadioGroupLeave(object sender, EventArgs e)
        {
            RaiseLeave();
        }
    }
}
