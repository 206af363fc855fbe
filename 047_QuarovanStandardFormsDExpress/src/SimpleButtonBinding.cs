/*
 * Binds a DevExpress SimpleButton as an action. Initialize subscribes its Click event, which
 * raises the base action-performed notification, and SetLabel writes the text to the button before
 * passing it to the base binding.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
    public class SimpleButtonBinding : BaseControlBinding
    {
        private readonly SimpleButton button;

        public SimpleButtonBinding(Component component) : base(component)
        {
            button = (SimpleButton)component;
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            button.Click += new EventHandler(ButtonClick);
            base.Initialize(propertyInfo, properties);
        }

        public override void SetLabel(string text)
        {
            button.Text = text;
            base.SetLabel(text);
        }

        private void ButtonClick(object sender, EventArgs e)
        {
            RaiseActionPerformed();
        }
    }
}
