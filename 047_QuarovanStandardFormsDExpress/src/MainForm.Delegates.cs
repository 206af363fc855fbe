/*
 * Declares part of the main form: a shared public switch and three private void delegate types,
 * one taking no arguments and two taking a single Control.
 */
using System.Security.Cryptography;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraNavBar;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraTreeList.Columns;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Language;
using Quarovan.Standard.IO;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Validation;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraReports.UI;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;
using System.Runtime.Versioning;

namespace Quarovan.Standard.Forms.DExpress
{
    public partial class MainForm : XtraForm, IReloadableUI, IVisibleEnabled, IDescriptive
    {
        /// <summary>
        /// Being static and not readonly, the value is shared by every MainForm instance and any
        /// code may change it; it starts true.
        /// </summary>
        public static bool RetrieveProductInformation = true;

        /// <summary>
        /// Fits any parameterless method that returns nothing.
        /// </summary>
        private delegate void Del();

        /// <summary>
        /// Has the same shape as SetTableCallback, but the types are distinct, so an instance of
        /// one cannot be assigned to the other.
        /// </summary>
        private delegate void SetPropertyCallback(Control dynamicControl);

        private delegate void SetTableCallback(Control table);
    }
}
