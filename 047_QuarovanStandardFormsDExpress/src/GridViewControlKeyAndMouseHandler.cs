/*
 * Adds keyboard, drag-and-drop and mouse handling to a GridViewControl as soon as it is
 * constructed. Key presses from the grid and from its active editor go through one decision
 * method, and its return value marks the event handled. Drops and drag feedback are handed to
 * GridViewControlSupport, which works on the grid's data source as a list. Every handler reaches
 * the view through a property that reads the grid control's first view.
 */
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Quarovan.Standard.Forms.DExpress
{
    public class GridViewControlKeyAndMouseHandler
    {
        private GridViewControl gridViewControl;

        public GridViewControlKeyAndMouseHandler(GridViewControl gridViewControl)
        {
            this.gridViewControl = gridViewControl;
            // The field must already be set here, because the GridView property used below reads
            // it. The first view must be a GridView, or subscribing to MouseDown fails on null.
            gridViewControl.GridControl.EditorKeyDown += GridControl_EditorKeyDown;
            gridViewControl.GridControl.KeyDown += GridControl_KeyDown;
            gridViewControl.GridControl.DragOver += GridControlDragOver;
            gridViewControl.GridControl.DragDrop += GridControlDragDrop;
            GridView.MouseDown += GridViewOnMouseDown;
        }

        private void GridControl_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = OnKeyDown(e.KeyCode, e.Modifiers);
        }

        private void GridControl_EditorKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = OnKeyDown(e.KeyCode, e.Modifiers);
        }

        /// <summary>
        /// Returns true to mark the key handled. Return or Tab without modifiers on the last row,
        /// while the last visible column has focus, adds a new row instead of moving focus. In any
        /// other position it returns false, so the grid navigates as usual.
        /// </summary>
        private bool OnKeyDown(Keys keyCode, Keys modifiers)
        {
            // [Return]/[Tab] key pressed?
            if (modifiers == Keys.None && (keyCode == Keys.Return || keyCode == Keys.Tab ))
            {
                // grid view - always add rows
                if (GridViewControlSupport.IsEnabled(gridViewControl.GridControl) && GridView.IsLastRow && GridView.FocusedColumn.VisibleIndex == GridView.VisibleColumns.Count - 1)
                {
                    GridView.PostEditor(); // forces validation / updates the edit-value to the grid data source
                    gridViewControl.AddRow();
                    return true;
                }

                return false;
            }

            // [Del] key pressed?
            if (modifiers == Keys.None && keyCode == Keys.Delete)
            {
                // On a disabled grid, Delete is swallowed so nothing is removed; on an enabled
                // grid it falls through to the grid's own handling.
                if (!GridViewControlSupport.IsEnabled(gridViewControl.GridControl))
                {
                    return true;
                }
            }

            return false;
        }

        private void GridControlDragDrop(object sender, DragEventArgs e)
        {
            var draggedObject = GridViewControlSupport.GetDraggedObject(e);
            if (draggedObject != null)
            {
                // Drops are ignored on a disabled grid or on one without data. The data source is
                // then cast to IList, so it must implement that interface.
                if (GridViewControlSupport.IsEnabled(gridViewControl.GridControl) && gridViewControl.GridControl.DataSource != null)
                {
                    var list = (IList)gridViewControl.GridControl.DataSource;
                    GridViewControlSupport.DoDragDrop(list, draggedObject);
                }
            }
        }

        private void GridControlDragOver(object sender, DragEventArgs e)
        {
            var draggedObject = GridViewControlSupport.GetDraggedObject(e);
            e.Effect = GridViewControlSupport.GetDragEffect(gridViewControl.GridControl, draggedObject);
        }

        private void GridViewOnMouseDown(object sender, MouseEventArgs mouseEventArgs)
        {
            // Only Alt plus a left click selects the row under the pointer; every other click is
            // left to the grid.
            if (!(Control.ModifierKeys == Keys.Alt && mouseEventArgs.Button == MouseButtons.Left))
            {
                return;
            }
            GridViewControlSupport.SelectRowByMouse(gridViewControl,GridView, new System.Drawing.Point(mouseEventArgs.X, mouseEventArgs.Y));
        }
        
        private GridView GridView
        {
            get
            {
                return gridViewControl.GridControl.Views.Count > 0 ? gridViewControl.GridControl.Views[0] as GridView : null;
            }
        }
    }
}
