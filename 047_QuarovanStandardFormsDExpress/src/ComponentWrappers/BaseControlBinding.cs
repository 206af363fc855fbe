/*
 * Binds a DevExpress editor control and gives it a rich tooltip built from the bound label and
 * description. For text editors it also adds an edit-unit item to the context menu and binds that
 * item back to this object's EditUnitCommand. That item is visible only when the property's unit
 * type has known units. The standard tooltip popup is cancelled and replaced by a DevExpress hint
 * that shows the same tooltip.
 */
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Forms.DExpress.Properties;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;


namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class BaseControlBinding : ControlBinding, IVisibleEnabled
    {
        /// <summary>
        /// Created for every component but attached as SuperTip only to BaseControl instances. It
        /// is also the content that OnToolTipShown displays.
        /// </summary>
        protected readonly SuperToolTip superTip;
        private readonly BaseControl control;

        public BaseControlBinding(Component component) : base(component)
        {
            superTip = new SuperToolTip
            {
                MaxWidth = 500
            };

            if (component is BaseControl)
            {
                control = (BaseControl)component;
                control.SuperTip = superTip;
            }
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            base.Initialize(propertyInfo, properties);
            AddUnitEditMenuItem();
        }

        public override void SetLabel(string text)
        {
            base.SetLabel(text);
            ConstructSuperToolTip();
        }

        public override void SetDescription(string description)
        {
            base.SetDescription(description);
            ConstructSuperToolTip();
        }

        public override void Invalidate()
        {
            control.Invalidate();
        }

        public bool IsEnabled(string property)
        {
            return true;
        }

        public bool IsVisible(string property)
        {
            // Every property except EditUnitCommand is visible. EditUnitCommand is shown only when
            // CanShowUnit accepts the property's unit type.
            return property != "EditUnitCommand" || CanShowUnit(propInfo.GetUnitType());
        }

        private void ConstructSuperToolTip()
        {
            // Cleared first so repeated label or description updates never pile up items; the
            // layout is title, separator, then description, each part only when present.
            superTip.Items.Clear();

            var hasTitle = !string.IsNullOrEmpty(Label);
            if (hasTitle)
            {
                superTip.Items.AddTitle(Label);
            }

            if (!string.IsNullOrEmpty(Description))
            {
                if (hasTitle)
                {
                    superTip.Items.AddSeparator();
                }

                superTip.Items.Add(Description);
            }
        }
        
        /// <summary>
        /// Looks up a KnownUnits property named after the unit type. It accepts only an enum-typed
        /// property with at least one member, so a missing property or an empty enum hides the unit
        /// command.
        /// </summary>
        private bool CanShowUnit(UnitType unitType)
        {
            var info = PropertyInfoSupport.GetPropertyInfo(typeof(KnownUnits), unitType.ToString());
            return info != null && info.PropertyType.IsEnum && Enum.GetValues(info.PropertyType).Length > 0;
        }

        /// <summary>
        /// Reads TextEdit's non-public Menu property by reflection. Any other control type gives
        /// null, which skips adding the unit menu item.
        /// </summary>
        protected DXPopupMenu GetPopupMenu()
        {
            if (control is TextEdit)
            {
                return typeof(TextEdit).GetProperty("Menu", BindingFlags.NonPublic | BindingFlags.Instance)
                                       .GetValue(control, null) as DXPopupMenu;
            }
            return null;
        }

        private void AddUnitEditMenuItem()
        {
            DXPopupMenu popupMenu = GetPopupMenu();
            if (popupMenu != null)
            {
                var item = new DXMenuItem();
                item.Tag = "EditUnitCommand";
                item.Image = Resources.EditUnit5;
                item.BeginGroup = true;
                popupMenu.Items.Add(item);

                // Binds the new menu item to EditUnitCommand on this binding, then assigns this
                // binding itself as the object behind that menu binding.
                BindSupport.Bind<BaseControlBinding>(this, new DXMenuItemComponent(item), p => p
                     .EditUnitCommand()
                    );
                
                BindSupport.Assign(this, this);
            }
        }

        private void EditUnitCommand()
        {
            // The dialog is owned by the control, so it opens modal over it, and it is disposed
            // when closed.
            using (var dialog = new SingleUnitDialog())
            {
                dialog.SetUnit(propInfo.GetUnitType().ToString());
                dialog.ShowDialog(control);
            }
        }

        /// <summary>
        /// Canceling the Popup event will fire an extra ToolTipController.CustomDraw event
        /// for an empty ToolTip. This hack is to prevent that.
        /// </summary>
        protected override void OnToolTipShown(PopupEventArgs e)
        {
            // Cancels the standard popup and disables the underlying tooltip until OnToolTipClosed
            // turns it back on, then shows superTip through the default DevExpress controller.
            e.Cancel = true;
            Tooltip.Active = false;
            
            var e2 = ToolTipController.DefaultController.CreateShowArgs();
            e2.SuperTip = superTip;
            ToolTipController.DefaultController.ShowHint(e2);
            base.OnToolTipShown(e);
        }

        protected override void OnToolTipClosed()
        {
            Tooltip.Active = true;
            base.OnToolTipClosed();
        }
    }
}
