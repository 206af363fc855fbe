/*
 * Binds a Windows Forms Button as an action: each Click raises an action-performed notification
 * through the base binding.
 */
using System;
using System.ComponentModel;
using Quarovan.Standard.Reflection;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    public class ButtonBinding : ControlBinding
    {
        private Button button;

        public ButtonBinding(Component component) : base(component)
        {
            button = (Button)component;
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            button.Click += new EventHandler(ButtonClick);
            base.Initialize(propertyInfo, properties);
        }
    
        private void ButtonClick(object sender, EventArgs e)
        {
            RaiseActionPerformed();
        }
    }
}
