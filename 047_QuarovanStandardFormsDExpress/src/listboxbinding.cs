/*
 * Shows a bound object in a DevExpress list box by assigning it as the DataSource. The box
 * refreshes when that exact list is modified or one of its elements changes. Publisher handlers
 * are added in Initialize and removed when the control is disposed.
 */
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Quarovan.Standard.Forms.DExpress
{
    public class ListBoxBinding : ControlBinding
    {
        private ListBoxControl listBox;

        public ListBoxBinding(Component component)
            : base(component)
        {
            listBox = (ListBoxControl)component;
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

        /// <summary>
        /// Enablement requests are ignored; the list box keeps its current state.
        /// </summary>
        public override void SetEnabled(bool enabled)
        {
        }

        public override void SetValue(object value)
        {
            // Whatever is passed, list or not, becomes the DataSource directly.
            listBox.DataSource = value;
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // Reference comparison: only a modification of the current DataSource instance
            // triggers a refresh.
            if (sender == listBox.DataSource)
            {
                Delayed.Invoke(ThreadSafeRefresh);
            }
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Only a DataSource that is an IList is searched for the sender.
            if (listBox.DataSource is System.Collections.IList list && list.Contains(sender))
            {
                Delayed.Invoke(ThreadSafeRefresh);
            }
        }
    }
}
