/*
 * Binds a DevExpress SimpleButton so that a click raises an action; a label is written to the
 * button text and then also passed to the base SetLabel.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class SimpleButtonBinding : BaseControlBinding
    {
        private readonly SimpleButton button;

        // CONSTRUCTOR

        public SimpleButtonBinding(Component component) : base(component)
        {
            button = (SimpleButton) component;
        }

        // @METHODS

        public override void Initialize(Reflection.BindPropertyInfo propertyInfo, params string[] properties)
        {
            // Each Initialize call adds another Click handler, so a single call per binding keeps
            // one action per click.
            button.Click += ButtonClick;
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
