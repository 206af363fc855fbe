/*
 * Turns a bar sub-menu into a single-choice selector. Each domain entry becomes a check item whose
 * Tag holds the choice, and the checked item's Tag is the value. Checking one item unchecks the
 * others and reports a value change.
 */
using DevExpress.XtraBars;
using System.Collections;
using System.ComponentModel;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class BarSubItemBinding : BarItemBinding
    {
        private readonly BarSubItem barSubItem;
        /// <summary>
        /// True while SetValue rewrites check states, so the CheckedChanged handler does not report
        /// those changes as user edits.
        /// </summary>
        private bool loading;

        public BarSubItemBinding(Component component) : base(component)
        {
            barSubItem = (BarSubItem)component;
        }

        public override bool HasDomain => true;

        public override object GetValue()
        {
            foreach (BarItemLink itemLink in barSubItem.ItemLinks)
            {
                // Returns the Tag of the first checked check item, and null when none is checked
                // or there are no check links.
                if (itemLink is BarCheckItemLink && ((BarCheckItem)itemLink.Item).Checked)
                {
                    return itemLink.Item.Tag;
                }
            }
            return null;
        }

        public override void SetValue(object value)
        {
            loading = true;
            // The sub-menu caption follows the selected value's label.
            SetLabel(propInfo.GetLabel(value));

            foreach (BarItemLink itemLink in barSubItem.ItemLinks)
            {
                if (itemLink is BarCheckItemLink)
                {
                    ((BarCheckItem)itemLink.Item).Checked = itemLink.Item.Tag.Equals(value);
                }
            }
            loading = false;
        }

        public override void SetDomain(ICollection domain)
        {
            // A null domain leaves the current links in place. Otherwise all links are replaced,
            // and the base gets the domain only after the new items exist.
            if (domain != null)
            {
                barSubItem.ClearLinks();
                foreach (object item in domain)
                {
                    var checkItem = new BarCheckItem();
                    checkItem.Caption = item.ToString();
                    checkItem.Tag = item;
                    checkItem.CheckedChanged += checkItem_CheckedChanged;
                    barSubItem.ItemLinks.Add(checkItem);
                }

                base.SetDomain(domain);
            }
        }

        private void checkItem_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            var item = (BarCheckItem)sender;
            // Only checking an item counts: unchecking, or any change made while loading, is
            // ignored. So the events raised when the loop below unchecks siblings do nothing.
            if (item.Checked && !loading)
            {
                foreach (BarItemLink itemLink in barSubItem.ItemLinks)
                {
                    if (itemLink is BarCheckItemLink && itemLink.Item != item)
                    {
                        ((BarCheckItem)itemLink.Item).Checked = false;
                    }
                }

                RaiseValueChanged();
            }
        }
    }
}
