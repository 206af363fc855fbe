/*
 * Helpers for DevExpress bar menus; currently inserts an image button into a submenu.
 */
using System.Drawing;
using DevExpress.XtraBars;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// MenuSupport with base routines to manipulate a (Dev)menu
    /// </summary>
    public static class MenuSupport
    {
        /// <summary>
        /// Inserts before the existing link at index, so index must be a valid link position.
        /// </summary>
        public static BarButtonItem CreateMenuBarButton(BarSubItem menu, int index, Image image)
        {
            BarButtonItem menuButton = new BarButtonItem();
            menu.InsertItem(menu.ItemLinks[index], menuButton);
            menuButton.Glyph = image;
            return menuButton;
        }
    }
}
