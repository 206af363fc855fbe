using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Enum;
using Quarovan.Standard.Forms.DExpress.Interfaces;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Wrapper for <see cref="DevExpress.XtraEditors.ImageListBoxControl"/> that
    /// implements <see cref="IHasBindableChildren"/> and keeps track of item
    /// changes as compatible with property editors.
    /// </summary>
    public partial class ListViewControl : UserControl, IHasBindableChildren
    {

        /// <summary>
        /// Whether to publish events to the <see cref="DataEventPublisher"/>, when the
        /// selection in this view changes.
        /// </summary>
        public bool SendSelectionChanged { get; set; } = true;
        
        /// <summary>
        /// How to react to <see cref="PropertyEditor"/> changes
        /// </summary>
        public PropertyEditorReactionType PropertyEditorReactionType { get; set; } = PropertyEditorReactionType.Update;

        /// <summary>
        /// Create a ListViewControl.
        /// </summary>
        public ListViewControl()
        {
            InitializeComponent();
            ImageListBox.SelectedIndexChanged += ImageListBox_SelectedIndexChanged;
            DataEventPublisher.OnSelectionChanged += DataEventPublisher_OnSelectionChanged;
            Disposed += (s, e) => DataEventPublisher.OnSelectionChanged -= DataEventPublisher_OnSelectionChanged;
        }
        /// <summary>
        /// Set while the list is being synchronized from a published selection, so the resulting
        /// SelectedIndexChanged is not published back as a new selection.
        /// </summary>
        private bool selecting;

        /// <inheritdoc />
        public IEnumerable<Component> GetChildComponents()
        {
            return new[] { ImageListBox };
        }

        /// <summary>
        /// Listen to the selected index changed event of the <see cref="ListBoxControl"/>.
        /// </summary>
        private void ImageListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and then nothing is published.
            if (!selecting && SendSelectionChanged &&
                ImageListBox.SelectedIndex >= 0)
            {
                // notify if a new item is selected in the list box.
                DataEventPublisher.SelectionChanged(ImageListBox.Items[ImageListBox.SelectedIndex].Value, PropertyEditorReactionType);
            }
        }

        private void DataEventPublisher_OnSelectionChanged(object sender, PublishEventArgs e)
        {
            selecting = true;

            // selection changed elsewhere: synchronize the listbox on selection of the same data
            foreach (ImageListBoxItem item in ImageListBox.Items)
            {
                // Both sides are object, so this is reference equality against the sender, which
                // carries the selected data. If several items hold that value, the last match
                // stays selected.
                if (item.Value == sender)
                {
                    ImageListBox.SelectedItem = item;
                }
            }

            selecting = false;
        }
    }
}
