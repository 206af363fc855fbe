/*
 * Wraps an arbitrary data object with a flag saying whether its selection is complete, and shows
 * the wrapped object's own text.
 */
using System.ComponentModel;
using DevExpress.XtraReports.UI;
using DevExpress.XtraGrid;
using Quarovan.Standard.Reflection;
using DevExpress.XtraTreeList;
using DevExpress.XtraVerticalGrid;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    public class ChildObject
    {
        public ChildObject(object dataObject, bool completeSelection)
        {
            DataObject = dataObject;
            CompleteSelection = completeSelection;
        }
        public object DataObject
        {
            get;
            set;
        }
        public bool CompleteSelection
        {
            get;
            set;
        }
        public override string ToString()
        {
            // Delegates display text to the wrapped object, so a null DataObject makes this throw
            // NullReferenceException.
            return DataObject.ToString();
        }
    }
}
