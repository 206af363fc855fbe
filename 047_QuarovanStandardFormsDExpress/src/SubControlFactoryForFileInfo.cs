/*
 * Creates a path panel whose Filter is the property's format; PropertyInfo can be read here
 * because CreateBoundControl stores it before calling CreateControl.
 */
using System.IO;
using System.Windows.Forms;
using Quarovan.Standard.Attributes;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Returns a sub control factory for Fileinfo 
    /// </summary>
    public class SubControlFactoryForFileInfo : SimplePropertySubControlFactory<FileInfo, PanelTextPathValue>
    {
        protected override PanelTextPathValue CreateControl(string name)
        {
            return new PanelTextPathValue(name) { Filter = PropertyInfo.GetFormat(), Dock = DockStyle.Top };
        }
    }
}
