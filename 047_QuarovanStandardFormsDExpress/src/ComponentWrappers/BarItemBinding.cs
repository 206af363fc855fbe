/*
 * Adapts a DevExpress bar item to the binding base. It installs a rich tooltip and an optional
 * glyph, copies label, description, visibility and enabled state onto the item, and rebuilds the
 * tooltip whenever the label or the description changes. When an item inside a sub-menu is shown
 * or hidden, the parent sub-menu is hidden if none of its links is still visible.
 */
using Quarovan.Standard.Reflection;
using DevExpress.Utils;
using DevExpress.XtraBars;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class BarItemBinding : ComponentBinding
    {
        /// <summary>
        /// The wrapped component, cast once in the constructor, so any component that is not a
        /// BarItem fails there.
        /// </summary>
        private readonly BarItem barItem;

        public BarItemBinding(Component component) : base(component)
        {
            barItem = (BarItem)component;
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // A new SuperToolTip replaces any existing one. ConstructSuperToolTip dereferences
            // SuperTip, so this must happen before any SetLabel or SetDescription call.
            barItem.SuperTip = new SuperToolTip();
            barItem.SuperTip.MaxWidth = 500;

            // The glyph is replaced only when the property supplies an image; otherwise the item
            // keeps the glyph it already has.
            var image = propertyInfo.GetImage();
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

            // The label is kept here because ConstructSuperToolTip needs both label and
            // description, and they arrive in separate calls.
            Label = text;
            ConstructSuperToolTip();
        }

        public override void SetDescription(string description)
        {
            base.SetDescription(description);

            Description = description;
            ConstructSuperToolTip();
        }

        private string Label { get; set; }
        private string Description { get; set; }

        /// <summary>
        /// Rebuilds the tooltip from scratch each time: a title only if a label is set, the
        /// description only if one is set, and a separator only when both exist. For example, label
        /// "Save" with an empty description gives just the title.
        /// </summary>
        private void ConstructSuperToolTip()
        {
            barItem.SuperTip.Items.Clear();

            var hasTitle = !string.IsNullOrEmpty(Label);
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

        public override void SetVisible(bool visible)
        {
            barItem.Visibility = visible ? BarItemVisibility.Always : BarItemVisibility.Never;

            // Runs after the item's own visibility is set, so the parent check below already sees
            // the new state.
            var parent = FormsSupport.GetParent(barItem);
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

        /// <summary>
        /// Only BarSubItem parents change. The sub-menu stays shown when at least one link's item
        /// has Visibility Always, and is hidden otherwise, including when it has no links.
        /// </summary>
        private void ConsiderVisibility(Component component)
        {
            if (component is BarSubItem)
            {
                var anyVisible = false;
                foreach (BarItemLink itemLink in ((BarSubItem)component).ItemLinks)
                {
                    if (itemLink.Item.Visibility == BarItemVisibility.Always)
                    {
                        anyVisible = true;
                        break;
                    }
                }

                ((BarSubItem)component).Visibility = anyVisible ? BarItemVisibility.Always : BarItemVisibility.Never;
            }
        }
    }
}
