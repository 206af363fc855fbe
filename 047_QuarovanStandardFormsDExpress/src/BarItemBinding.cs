/*
 * Base binding for DevExpress bar items that maps label, description, visibility and enabled state
 * onto the item. Initialize creates the item's SuperToolTip and sets its glyph from the property
 * image. SetLabel and SetDescription cache their text and rebuild that tooltip from both, so they
 * rely on Initialize having run first. SetVisible also re-evaluates a parent submenu, so the
 * submenu is hidden when none of its entries is visible.
 */
using System.ComponentModel;
using System.Drawing;
using Quarovan.Standard.Reflection;
using DevExpress.Utils;
using DevExpress.XtraBars;

namespace Quarovan.Standard.Forms.DExpress
{
    public class BarItemBinding : ComponentBinding
    {
        private readonly BarItem barItem;

        private string Label { get; set; }
        private string Description { get; set; }

        public BarItemBinding(Component component)
            : base(component)
        {
            barItem = (BarItem)component;
        }
        
        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // Replaces any existing tooltip, with its width capped at 500.
            barItem.SuperTip = new SuperToolTip {MaxWidth = 500};
            Image image = propertyInfo.GetImage();

            if (image != null)
            {
                barItem.Glyph = image;
            }

            base.Initialize(propertyInfo, properties);
        }
        
        public override void SetLabel(string text)
        {
            base.SetLabel(text);
            barItem.Caption = text;
            Label = text;
            ConstructSuperToolTip();
        }
        
        public override void SetDescription(string description)
        {
            base.SetDescription(description);
            Description = description;
            ConstructSuperToolTip();
        }
        
        public override void SetVisible(bool visible)
        {
            barItem.Visibility = visible ? BarItemVisibility.Always : BarItemVisibility.Never;
            // When the item has a parent, the parent is re-evaluated after this item's own change
            // so it sees the new state.
            Component parent = FormsSupport.GetParent(barItem);
            if (parent != null)
            {
                ConsiderVisibility(parent);
            }
            base.SetVisible(visible);
        }

        public override void SetEnabled(bool enabled)
        {
            barItem.Enabled = enabled;
            base.SetEnabled(enabled);
        }

        private void ConstructSuperToolTip()
        {
            barItem.SuperTip.Items.Clear();

            // The label becomes the title and the description follows, with a separator only when
            // both exist. Label "Save" with description "Writes the file" gives title, separator,
            // text; a description alone gives just the text.
            bool hasTitle = !string.IsNullOrEmpty(Label);
            if (hasTitle)
            {
                barItem.SuperTip.Items.AddTitle(Label);
            }
            if (!string.IsNullOrEmpty(Description))
            {
                if (hasTitle)
                {
                    barItem.SuperTip.Items.AddSeparator();
                }

                barItem.SuperTip.Items.Add(Description);
            }
        }
        
        private void ConsiderVisibility(Component component)
        {
            var menu = component as BarSubItem;
            if (menu != null)
            {
                // The submenu stays visible if at least one linked item is Always visible; an
                // empty submenu, or one whose items are all Never, is hidden.
                bool visible = false;
                foreach (BarItemLink item in menu.ItemLinks)
                {
                    if (item.Item.Visibility == BarItemVisibility.Always)
                    {
                        visible = true;
                        break;
                    }
                }

                menu.Visibility = visible ? BarItemVisibility.Always : BarItemVisibility.Never;
            }
        }
    }
}
