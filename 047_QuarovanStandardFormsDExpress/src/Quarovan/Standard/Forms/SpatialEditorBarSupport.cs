/*
 * Helpers that put a DevExpress repository editor onto a bar and take a bar item off again.
 */
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Repository;

namespace Quarovan.Standard.Forms
{
    public class SpatialEditorBarSupport
    {    
        /// <summary>
        /// Adds the repository item to the manager, wraps it in a caption-style BarEditItem, adds
        /// that item to the manager and to the bar, and returns it. It also turns on transparent
        /// editors for the whole manager.
        /// </summary>
        public static BarEditItem BuildBarEditItem(BarManager manager, Bar bar,
                                                                    RepositoryItem item)
        {
            manager.TransparentEditors = true;
            ((RepositoryItemCollection)manager.RepositoryItems).Add(item);
            BarEditItem barEditItem = new BarEditItem { Edit = item, PaintStyle = BarItemPaintStyle.Caption };
            manager.Items.Add(barEditItem);
            bar.AddItem(barEditItem);

            return barEditItem;
        }

        public static void RemoveBarItem(BarManager manager, Bar bar, BarItem item)
        {
            manager.Items.Remove(item);
            // Walks the links backwards so that RemoveAt does not shift indices still to be
            // visited; every link to the item is removed, not just the first.
            for (int i = bar.ItemLinks.Count-1; i >= 0; i--)
            {
                BarItemLink barItem = bar.ItemLinks[i];
                if (barItem.Item == item)
                {
                    bar.ItemLinks.RemoveAt(i);   
                }
            }            
        }
    }
}
