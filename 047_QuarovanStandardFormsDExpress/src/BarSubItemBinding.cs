/*
 * Turns a DevExpress BarSubItem into a single-choice menu over a domain of values. SetDomain
 * creates one check item per value and keeps the value in its Tag. A user check unchecks the
 * others and raises value-changed. SetValue checks the matching item under the loading flag, so
 * programmatic syncing raises nothing. GetValue returns the Tag of the first checked item, or
 * null.
 */
using System.Collections;
using System.ComponentModel;
using Quarovan.Standard.Reflection;
using DevExpress.XtraBars;

namespace Quarovan.Standard.Forms.DExpress
{
    public class BarSubItemBinding : BarItemBinding
    {
        private BarSubItem barSubItem;
        /// <summary>
        /// True only while SetValue runs; checkItem_CheckedChanged ignores check changes made
        /// during that time.
        /// </summary>
        private bool loading;

        public BarSubItemBinding(Component component)
            : base(component)
        {
            barSubItem = (BarSubItem)component;
        }

        public override bool HasDomain
        {
            get
            {
                return true;
            }
        }

        public override object GetValue()
        {
            foreach (BarItemLink link in barSubItem.ItemLinks)
            {
                if (link is BarCheckItemLink && ((BarCheckItem)link.Item).Checked)
                {
                    return link.Item.Tag;
                }
            }

            return null;
        }

        public override void SetValue(object value)
        {
            loading = true;

            SetLabel(propInfo.GetLabel(value));

            foreach (BarItemLink link in barSubItem.ItemLinks)
            {
                // Every check item is set, so only items whose Tag equals value end up checked and
                // all others are cleared.
                if (link is BarCheckItemLink)
                {
                    ((BarCheckItem)link.Item).Checked = link.Item.Tag.Equals(value);
                }
            }

            loading = false;
        }

        public override void SetDomain(ICollection domain)
        {
            if (domain != null)
            {
                // A null domain leaves the existing entries; a non-null one replaces them all.
                barSubItem.ClearLinks();

                foreach (object obj in domain)
                {
                    var barCheckItem = new BarCheckItem();
                    barCheckItem.Caption = obj.ToString();
                    barCheckItem.Tag = obj;
                    barCheckItem.CheckedChanged += new ItemClickEventHandler(checkItem_CheckedChanged);
                    barSubItem.ItemLinks.Add(barCheckItem);
                }
                base.SetDomain(domain);
            }
        }

        private void checkItem_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            BarCheckItem source = (BarCheckItem)sender;

            // Example: with A, B and C, where B is checked, checking C unchecks A and B. Their own
            // handler calls see Checked false and do nothing, so value-changed is raised once.
            if (source.Checked & !loading)
            {
                foreach (BarItemLink link in barSubItem.ItemLinks)
                {
                    if (link is BarCheckItemLink && link.Item != source)
                    {
                        ((BarCheckItem)link.Item).Checked = false;
                    }
                }

                RaiseValueChanged();
            }
        }
    }
}
