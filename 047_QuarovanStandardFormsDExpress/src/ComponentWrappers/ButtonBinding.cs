/*
 * Binds a Windows Forms button as an action trigger: Initialize subscribes to Click before base
 * initialization, and each click then raises the binding's action-performed notification.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class ButtonBinding : ControlBinding
    {
        private readonly Button button;

        public ButtonBinding(Component component) : base(component)
        {
            button = (Button)component;
        }

        public override void Initialize(Reflection.BindPropertyInfo propertyInfo, params string[] properties)
        {
            button.Click += ButtonClick;
            base.Initialize(propertyInfo, properties);
        }

        private void ButtonClick(object sender, System.EventArgs e)
        {
            RaiseActionPerformed();
        }
    }
}
