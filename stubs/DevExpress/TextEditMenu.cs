// Stand-in for the DevExpress UI library: the text editor's own context menu, which the binding
// part (047) reaches as the editor's non-public Menu property to add its unit item; its visible
// items show on a right click in the editor.
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraEditors
{
    public partial class TextEdit
    {
        private DXPopupMenu menu;

        protected DXPopupMenu Menu
        {
            get
            {
                if (menu == null)
                {
                    menu = new DXPopupMenu();
                    var strip = new ContextMenuStrip();
                    strip.Opening += (s, e) =>
                    {
                        strip.Items.Clear();
                        DXPopupMenu.Fill(strip.Items, menu.Items.Where(i => i.Visible));
                        e.Cancel = strip.Items.Count == 0;
                    };
                    Box.ContextMenuStrip = strip;
                }
                return menu;
            }
        }
    }
}
