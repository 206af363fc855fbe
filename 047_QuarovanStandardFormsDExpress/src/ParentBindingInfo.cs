/*
 * Pairs a component, fixed at construction, with a settable data object and a list of BindingInfo
 * entries. Bindings returns the list itself, so callers add and remove bindings through it.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Quarovan.Standard.Forms.DExpress
{
    internal class ParentBindingInfo
    {
        private readonly Component component;
        private object dataObject = null;
        private readonly List<BindingInfo> bindings = new List<BindingInfo>();

        public ParentBindingInfo(Component component)
        {
            this.component = component;
        }

        public Component Component
        {
            get { return component; }
        }

        public object DataObject
        {
            get { return dataObject; }
            set { dataObject = value; }
        }

        public IList<BindingInfo> Bindings
        {
            get { return bindings; }
        }
    }
}
