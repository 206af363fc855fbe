/*
 * Binds a DevExpress RadioGroup to a value chosen from a domain. SetDomain fills the group with
 * one item for each domain element, SetValue selects the matching item, and GetValue returns the
 * selected item's value. The binding reports itself as transparent and as having a domain. It
 * forwards selection changes and leaving the control to the base binding's events.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Attributes;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    public class RadioGroupBinding : BaseControlBinding
    {
        private readonly RadioGroup radioGroup;

        public RadioGroupBinding(Component component)
            : base(component)
        {
            radioGroup = (RadioGroup)component;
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
            // A null domain leaves the current items untouched.
            if (domain != null)
            {
                // Existing items are replaced, and each new item is captioned with the element's
                // ToString.
                radioGroup.Properties.Items.Clear();
                foreach (object obj in domain)
                {
                    radioGroup.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(obj, obj.ToString()));
                }

                // The height is 18 pixels per item: for example, four values give 72, and an empty
                // domain gives 0.
                radioGroup.Height = 18 * radioGroup.Properties.Items.Count;
            }
        }

        public override void SetValue(object value)
        {
            // Cleared first, so a value that matches no item leaves nothing selected.
            radioGroup.SelectedIndex = -1;
            for (int i = 0; i < radioGroup.Properties.Items.Count; i++)
            {
                object item = radioGroup.Properties.Items[i].Value;
                bool valueisdisplayitem = item is DisplayItem;

                // Matches by equality, either on the item itself or on the Value of a
                // DisplayItem. If several items match, the last one wins.
                if (Equals(item, value) || (valueisdisplayitem && Equals(((DisplayItem)item).Value, value)))
                {
                    radioGroup.SelectedIndex = i;
                }
            }
        }

        public override object GetValue()
        {
            // With nothing selected, the result is null.
            if (radioGroup.SelectedIndex == -1)
            {
                return null;
            }

            // Returns the raw item value; when the item is a DisplayItem, that is the DisplayItem
            // itself, not its inner Value.
            return radioGroup.Properties.Items[radioGroup.SelectedIndex].Value;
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
