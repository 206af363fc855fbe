/*
 * Binds columns of a DevExpress TreeList and GridView to properties, but only for presentation.
 * Both column bindings report themselves as transparent, ignore enabling, and turn labels into
 * captions. The grid column also exposes the in-cell editor as its bound control, refits its width
 * after a caption change, and shows descriptions as tooltips.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;
using Quarovan.Mathematics;
using Quarovan.Probabilistic.IO;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms.DExpress.ComponentWrappers;
using Quarovan.Standard.Reflection;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraNavBar;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Columns;
using Quarovan.Standard.Forms;
using DevExpress.XtraGrid.Columns;

namespace Quarovan.Standard.Forms.DExpress
{
    public class TreeListColumnBinding : ComponentBinding
    {
        private readonly TreeListColumn column;

        public TreeListColumnBinding(Component component)
            : base(component)
        {
            column = (TreeListColumn)component;
        }

        public override bool IsTransparant
        {
            get
            {
                return true;
            }
        }

        public override void SetEnabled(bool enabled)
        {
        }

        public override void SetVisible(bool visible)
        {
            column.Visible = visible;
        }

        public override void SetLabel(string text)
        {
            // A space before an opening bracket becomes a line break, so a label like "Depth [m]"
            // shows as "Depth" above "[m]" in the header.
            text = text.Replace(" [", "\n[");
            // The caption is assigned only when the reformatted text differs from it.
            if (!column.Caption.Equals(text))
            {
                column.Caption = text;
            }
        }
    }

    public class GridColumnBinding : ComponentBinding, IGetBoundControl
    {
        private readonly GridColumn column;

        public GridColumnBinding(Component component) : base(component)
        {
            column = (GridColumn)component;
        }

        public override bool IsTransparant
        {
            get
            {
                return true;
            }
        }

        public Control BoundControl
        {
            get
            {
                // Only the column that currently has focus owns the view's active editor; every
                // other column returns null.
                return column.View.FocusedColumn == column ? column.View.ActiveEditor : null;
            }
        }

        public override void SetEnabled(bool enabled)
        {
        }

        /// <summary>
        /// This is left empty, so grid column visibility is not changed through this binding.
        /// </summary>
        public override void SetVisible(bool visible)
        {
        }

        public override void SetLabel(string text)
        {
            text = text.Replace(" [", "\n[");
            if (!column.Caption.Equals(text))
            {
                column.Caption = text;
                // Best fit runs only for a visible column in a view that has rows. View is checked
                // for null before IsEmpty is read.
                if (column.Visible && column.View != null && !column.View.IsEmpty)
                {
                    column.BestFit();
                }
            }
        }

        public override void SetDescription(string description)
        {
            // The description becomes the column header's tooltip.
            column.ToolTip = description;
        }
    }
}
