/*
 * Adds DevExpress bar editors: each repository item is registered with the manager, wrapped in a
 * caption-style BarEditItem and appended to the bar. RemoveBarItem drops an item and its links.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Forms.DExpress
{
    [XmlOldName("Quarovan.Standard.Forms.SpatialEditorBarSupport")]
    public class SpatialEditorBarSupport
    {
        public static BarEditItem BuildBarEditItem(BarManager manager, Bar bar, RepositoryItem item)
        {
            manager.TransparentEditors = true;
            manager.RepositoryItems.Add(item);
            var beiControl = new BarEditItem {Edit = item, PaintStyle = BarItemPaintStyle.Caption};
            manager.Items.Add(beiControl);
            bar.AddItem(beiControl);
            return beiControl;
        }

        public static void RemoveBarItem(BarManager manager, Bar bar, BarItem item)
        {
            manager.Items.Remove(item);
            // Walks backwards so RemoveAt does not shift indexes still to be checked; every link
            // to the item is removed, not just the first.
            for (int i = bar.ItemLinks.Count - 1; i >= 0; i--)
            {
                if (bar.ItemLinks[i].Item == item)
                {
                    bar.ItemLinks.RemoveAt(i);
                }
            }
        }
    }
}
