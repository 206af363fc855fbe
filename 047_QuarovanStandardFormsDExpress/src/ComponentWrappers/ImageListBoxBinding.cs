/*
 * Shows an IList in a DevExpress ImageListBoxControl, optionally giving each item an icon read
 * from one of its properties, either an Image or a Color drawn as a small swatch. SetValue stores
 * the list and Refresh rebuilds items and icons from it, keeping the images list in the same order
 * as the control's ImageList. Published data events schedule a delayed rebuild when the list
 * itself is modified, or a delayed icon update when one of its items changes. The subscriptions
 * are removed when the control is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class ImageListBoxBinding : ControlBinding
    {
        private readonly DevExpress.XtraEditors.ImageListBoxControl imageListBox;
        /// <summary>
        /// Copy of the icons in the control's ImageList, in the same order, so UpdateItem can
        /// replace one entry by index and reload the whole collection.
        /// </summary>
        private readonly List<Image> images = new List<Image>();
        /// <summary>
        /// Item property that yields the icon; null means items are shown without images.
        /// </summary>
        private PropertyInfo imagePropertyInfo;
        private IList list;

        // CONSTRUCTOR

        public ImageListBoxBinding(Component component) : base(component)
        {
            imageListBox = (ImageListBoxControl) component;
            // A fresh collection is set here because Refresh and UpdateItem add images to it.
            imageListBox.ImageList = new ImageCollection();
            imageListBox.MouseMove += imageListBox_MouseMove;
        }

        private void ImageListBox_Disposed(object sender, EventArgs e)
        {
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            imageListBox.Disposed -= ImageListBox_Disposed;
        }

        /// <summary>
        /// </summary>
        /// <param name="propertyInfo"></param>
        /// <param name="properties">The first property is used for image creation when it's of type
        /// image or color (when not specified, the full value is used)</param>
        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            imageListBox.Disposed += ImageListBox_Disposed;

            // optional: image for an item in the property to list
            if (properties.Length > 0)
            {
                // assume list contains one type
                var itemType = propertyInfo.PropertyType.GetGenericArguments()[0];
                // The element type is the first generic argument of the bound property type, so
                // List<Person> gives Person and the bound property must be a generic collection
                // type.
                imagePropertyInfo = PropertyInfoSupport.GetPropertyInfo(itemType, properties[0]);
            }
            else
            {
                imagePropertyInfo = null;
            }

            base.Initialize(propertyInfo, properties);
        }

        // METHODS

        public override void SetEnabled(bool enabled)
        {
            // no default implementation
        }

        public override void SetValue(object value)
        {
            // Null is accepted and shows an empty list; a value that is not an IList makes this
            // cast throw.
            list = (IList) value;
            Refresh();
        }

        /// <summary>
        /// Resets the list, clears images, loads in all items from the value (assumes an Ilist)
        /// </summary>
        public override void Refresh()
        {
            // A null value clears the old items and images and shows an empty list.
            images.Clear();
            imageListBox.Items.Clear();
            imageListBox.ImageList.Clear();
            if (list != null)
            {
                DataEventPublisher.InvokeWithoutPublishingEvents(delegate()
                {
                    imageListBox.SuspendLayout();
                    // imageIndex only counts items that received an icon, so it stays in step with
                    // the ImageList and the images list even when items are skipped.
                    var imageIndex = 0;

                    foreach (var item in list)
                    {
                        if (imagePropertyInfo != null)
                        {
                            var image = GetImage(item);
                            // An item whose property is neither an Image nor a Color is left out
                            // of the box entirely, not shown without an icon.
                            if (image != null)
                            {
                                images.Add(image);
                                imageListBox.ImageList.AddImage(image);
                                imageListBox.Items.Add(item, imageIndex++);
                            }
                        }
                        else
                        {
                            imageListBox.Items.Add(item);
                        }
                    }
                    imageListBox.ResumeLayout();
                });
            }
            imageListBox.Refresh();
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            if (sender == list)
            {
                // Matching is by reference, so only a modification of the exact list being shown
                // schedules a rebuild, which runs later through Delayed.
                Delayed.Invoke(ThreadSafeRefresh);
            }
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // just give it a second, since we're doing this on a display level
            if (list != null && list.Contains(sender))
            {
                Delayed.Invoke(UpdateItem, sender);
            }
        }

        private Bitmap CreateBitmap(Color color)
        {
            // The swatch is 16x16 pixels: a black outline over pixels 0 to 15 and the color
            // filling the inner 14x14 area starting at (1,1).
            var map = new Bitmap(16, 16);
            var graph = Graphics.FromImage(map);
            var pen = new Pen(Color.Black);
            var brush = new SolidBrush(color);

            graph.DrawRectangle(pen, 0, 0, 15, 15);
            graph.FillRectangle(brush, 1, 1, 14, 14);

            brush.Dispose();
            pen.Dispose();

            return map;
        }

        private void UpdateItem(object item)
        {
            // update image only (same item)
            foreach (ImageListBoxItem imageListBoxItem in imageListBox.Items)
            {
                // Items are matched by reference, and icons are only updated when an icon property
                // was configured.
                if (imageListBoxItem.Value == item && null != imagePropertyInfo)
                {
                    var image = GetImage(item);
                    if (image != null)
                    {
                        // ImageIndex can index the images list because Refresh filled both in the
                        // same order; when no image is found the old icon stays.
                        images[imageListBoxItem.ImageIndex] = image;
                    }

                    imageListBox.ImageList.Clear();

                    for (var i = 0; i < images.Count; i++)
                    {
                        imageListBox.ImageList.AddImage(images[i]);
                    }
                }
            }
        }

        private Image GetImage(object item)
        {
            Image image = null;
            // The property is read by reflection without index arguments; any value other than an
            // Image or a Color, null included, yields no image.
            var value = imagePropertyInfo.GetValue(item, null);
            if (value is Image)
            {
                image = (Image) value;
            }
            else if (value is Color)
            {
                image = CreateBitmap((Color) value);
            }
            return image;
        }

        private void imageListBox_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts on any mouse move while the left button is held and a row is selected.
            if (e.Button == MouseButtons.Left && imageListBox.SelectedIndex != -1)
            {
                // Drags the value of the selected row, which stays correct even when items were
                // left out for lack of an image.
                imageListBox.DoDragDrop(imageListBox.Items[imageListBox.SelectedIndex].Value, DragDropEffects.Move);
            }
        }
    }
}
