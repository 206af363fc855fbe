/*
 * Binds a DevExpress grid column: the label becomes its caption and the description its tooltip,
 * while visibility and enabling requests are ignored.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class GridColumnBinding : ComponentBinding, IGetBoundControl
    {
        readonly GridColumn column;

        public GridColumnBinding(Component component) : base(component)
        {
            column = (GridColumn) component;
        }

        public override bool IsTransparant
        {
            get { return true; }
        }

        public Control BoundControl
        {
            // The column has no control of its own, so this is the view's active editor while this
            // column is focused, and null otherwise.
            get { return column.View.FocusedColumn == column ? column.View.ActiveEditor : null; }
        }

        public override void SetEnabled(bool enabled)
        {
        }

        public override void SetVisible(bool visible)
        {
        }

        public override void SetLabel(string text)
        {
            // Moves a bracketed part to a second caption line, so "Length [mm]" becomes "Length",
            // a line break, then "[mm]".
            text = text.Replace(" [", "\n[");
            // An unchanged caption is skipped, so BestFit runs only on a real change, and only for
            // a visible column in a non-empty view.
            if (!(column.Caption.Equals(text)))
            {
                column.Caption = text;
                if (column.Visible && column.View != null && !column.View.IsEmpty)
                {
                    column.BestFit();
                }
            }
        }

        public override void SetDescription(string description)
        {
            column.ToolTip = description;
        }
    }
}
