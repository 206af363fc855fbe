/*
 * Shows a bound list in a DevExpress image list box, optionally with a picture per item taken from
 * a named property. That property may hold an Image, or a Color that is turned into a small
 * swatch. The images list mirrors the control's ImageCollection, so one item's picture can be
 * swapped and the collection rebuilt. Publisher handlers are added in Initialize and removed when
 * the control is disposed. A list modification rebuilds everything, while a change to one element
 * updates only that element's image.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Quarovan.Standard.Forms.DExpress
{
    public class ImageListBoxBinding : ControlBinding
    {
        private ImageListBoxControl imageListBox;
        private PropertyInfo imagePropertyInfo;
        private IList list;
        /// <summary>
        /// Kept in step with the ImageCollection. An item's ImageIndex points into both.
        /// </summary>
        private List<Image> images = new List<Image>();

        public ImageListBoxBinding(Component component) : base(component)
        {
            imageListBox = (ImageListBoxControl) component;
            // The control gets its own image collection, which Refresh and UpdateItem clear and
            // refill.
            imageListBox.ImageList = new ImageCollection();

            imageListBox.MouseMove += imageListBox_MouseMove;
        }


        private void ImageListBox_Disposed(object sender, EventArgs e)
        {
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            imageListBox.Disposed -= ImageListBox_Disposed;
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            imageListBox.Disposed += ImageListBox_Disposed;

            if (properties.Length > 0)
            {
                // The item type is the property type's first generic argument, so this path
                // requires a generic list type. The first entry of properties names the image
                // property.
                var genericArguments = propertyInfo.PropertyType.GetGenericArguments();
                var itemType = genericArguments[0];
                imagePropertyInfo = PropertyInfoSupport.GetPropertyInfo(itemType, properties[0]);
            }
            else
            {
                imagePropertyInfo = null;
            }

            base.Initialize(propertyInfo, properties);
        }

        public override void SetEnabled(bool enabled)
        {
        }

        public override void SetValue(object value)
        {

            list = (IList) value;
            Refresh();
        }

        public override void Refresh()
        {
            images.Clear();
            imageListBox.Items.Clear();
            ((ImageCollection) imageListBox.ImageList).Clear();
            if (list != null)
            {

                // Items with an image property but no Image or Color value are left out. The index
                // counts only added images, so a three-item list whose middle item has none gives
                // indices 0 and 1.
                DataEventPublisher.InvokeWithoutPublishingEvents(() => 
                {
                    imageListBox.SuspendLayout();

                    int index = 0;
                    foreach (var item in list)
                    {
                        if (imagePropertyInfo != null)
                        {
                            var img = GetImage(item);
                            if (img != null)
                            {
                                images.Add(img);
                                ((ImageCollection) imageListBox.ImageList).AddImage(img);
                                imageListBox.Items.Add(item, index++);
                            }
                        }
                        else
                        {
                            // With no image property, every item is listed without a picture.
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
            // Reference comparison: only a modification of this exact list rebuilds the box.
            if (sender == list)
            {
                Delayed.Invoke(ThreadSafeRefresh);
            }
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            if (list != null && list.Contains(sender))
            {
                // Only the changed element's image is updated; the list itself is not rebuilt.
                Delayed.Invoke(UpdateItem, sender);
            }
        }

        private Bitmap CreateBitmap(Color color)
        {
            // A 16 by 16 swatch: a one-pixel black outline from 0 to 15, with the colour filling
            // the 14 by 14 inside starting at 1,1.
            var bitmap = new Bitmap(16, 16);
            var g = Graphics.FromImage(bitmap);
            var pen = new Pen(Color.Black);
            var brush = new SolidBrush(color);

            g.DrawRectangle(pen, 0, 0, 15, 15);
            g.FillRectangle(brush, 1, 1, 14, 14);

            brush.Dispose();
            pen.Dispose();
            g.Dispose();

            return bitmap;
        }

        private void UpdateItem(object item)
        {
            foreach (ImageListBoxItem itm in imageListBox.Items)
            {
                // Items are matched by reference. Nothing happens when no image property is
                // configured.
                if (itm.Value == item && null != imagePropertyInfo)
                {
                    var img = GetImage(item);
                    if (img != null)
                    {
                        // A null image keeps the previous picture for that item.
                        images[itm.ImageIndex] = img;
                    }

                    ((ImageCollection) imageListBox.ImageList).Clear();

                    // The whole collection is rebuilt from the images list in order, so existing
                    // ImageIndex values still point at the right pictures.
                    for (int i = 0; i < images.Count; i++)
                    {
                        ((ImageCollection) imageListBox.ImageList).AddImage(images[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Determines the image based on a property from a certain item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private Image GetImage(object item)
        {
            Image image = null;

            // An Image is used as it is and a Color becomes a swatch. Anything else, including
            // null, yields no image.
            var val = imagePropertyInfo.GetValue(item, null);
            if (val is Image)
            {
                image = (Image) val;
            }
            else if (val is Color)
            {
                image = CreateBitmap((Color) val);
            }

            return image;
        }

        private void imageListBox_MouseMove(object sender, MouseEventArgs e)
        {
            // Any mouse move with the left button down and a row selected starts a Move drag.
            if (e.Button == MouseButtons.Left && imageListBox.SelectedIndex != -1)
            {
                // Drags the value of the selected row, which stays right when items were left out
                // for lack of an image.
                imageListBox.DoDragDrop(imageListBox.Items[imageListBox.SelectedIndex].Value, DragDropEffects.Move);
            }
        }
    }
}
