/*
 * Binds a collection to a DevExpress ListBoxControl by using the value directly as its DataSource.
 * It listens to published data events and schedules a delayed refresh when the data source itself
 * is reported modified or when one of its items changes. The handlers are removed when the list
 * box is disposed, and enable requests are ignored.
 */
using System;
using System.Collections;
using System.ComponentModel;
using DevExpress.XtraEditors;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class ListBoxBinding : ControlBinding
    {
        private readonly ListBoxControl listBox;

        // CONSTRUCTOR

        public ListBoxBinding(Component component) : base(component)
        {
            listBox = (ListBoxControl) component;
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            listBox.Disposed += ListBox_Disposed;
            base.Initialize(propertyInfo, properties);
        }

        private void ListBox_Disposed(object sender, EventArgs e)
        {
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            listBox.Disposed -= ListBox_Disposed;
        }

        // METHODS

        public override void SetEnabled(bool enabled)
        {
            // no default implementation
        }

        public override void SetValue(object value)
        {
            // The value is used directly as the DataSource; the change handler below searches it
            // only when it is an IList.
            listBox.DataSource = value;
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // Comparison is by reference, so only a modification of the exact collection being
            // shown triggers a refresh.
            if (sender == listBox.DataSource)
            {
                Delayed.Invoke(ThreadSafeRefresh);
            }
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // just give it a second, since we're doing this on a display level
            if (listBox.DataSource is IList list && list.Contains(sender))
            {
                // A change to any contained item refreshes the whole list; Contains uses the
                // list's own equality check to find the item.
                Delayed.Invoke(ThreadSafeRefresh);
            }
        }
    }
}
