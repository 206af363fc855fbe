/*
 * Takes over mouse-down handling for the in-cell editors of one DevExpress GridView: combo boxes,
 * check boxes, hyperlink cells, popup containers and button edits. For a click on a data cell, the
 * column's editor type picks a handler. Most handlers focus the cell, open the editor, act on the
 * bound row object from the view's IList data source, and close the editor again. A check-box
 * click can start a drag selection, kept in a flag that mouse-down sets, mouse-move reads and
 * mouse-up clears. BeginRefresh and EndRefresh must bracket a data refresh so that an editor open
 * before it is reopened afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Quarovan.Standard.Reflection;
using FileInfo = System.IO.FileInfo;

namespace Quarovan.Standard.Forms.DExpress
{
    public class GridViewMouseHandler
    {
        /// <summary>
        /// Set when a check-box click starts a new single-cell selection; while it is true, mouse
        /// moves add the hovered cells to the selection.
        /// </summary>
        private bool extendingSelection;
        /// <summary>
        /// Captured by BeginRefresh and read by EndRefresh to decide whether to reopen the editor.
        /// </summary>
        private bool editorOpen = false;
        private GridView gridView;
        private GridControlBinding gridControlBinding;
        
        public GridViewMouseHandler(GridView gridView, GridControlBinding gridControlBinding)
        {
            this.gridView = gridView;
            this.gridControlBinding = gridControlBinding;

            // Every handler is attached to the view here in the constructor; GridViewMouseDown
            // also copes with a ComboBoxEdit sender, so it can be attached to such an editor as
            // well.
            gridView.FocusedColumnChanged += GridView_FocusedColumnChanged;
            gridView.MouseDown += GridViewMouseDown;
            gridView.MouseMove += GridViewMouseMove;
            gridView.MouseUp += GridViewMouseUp;
            gridView.ShownEditor += GridView_OnShownEditor;
        }

        /// <summary>
        /// NumPad keys are enabled only when the focused column's Tag is a BindPropertyInfo whose
        /// property type BindNumericSupport accepts as numeric; a null focused column or any other
        /// Tag disables them.
        /// </summary>
        private void GridView_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            bool supportsNumPad = (gridView.FocusedColumn != null && (gridView.FocusedColumn.Tag is BindPropertyInfo) &&
                                   BindNumericSupport.IsNumericType(((BindPropertyInfo)gridView.FocusedColumn.Tag).PropertyType, true));

            KeyboardSupport.HandleNumpadKeys(gridView.GridControl, supportsNumPad);
        }

        internal void GridViewMouseDown(object sender, MouseEventArgs e)
        {
            // Returning before the hit test means Ctrl-clicks never reach the per-editor handlers
            // or RaiseLeave.
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                // Control key is down, do not take control internally.
                return;
            }

            Point mousePoint = e.Location;
            GridView view = sender as GridView;
            bool fromGridView = (view != null);
            // The point is in the combo box's own client coordinates, so it goes through screen
            // coordinates into grid client coordinates. For example, (5,5) in a combo whose corner
            // is at screen (300,200) becomes screen (305,205) and then a point relative to the
            // grid.
            if (view == null)
            {
                // Coming from a control like ComboBox outside the grid itself
                view = gridView;
                ComboBoxEdit cb = (ComboBoxEdit) sender; // this is the case
                Point sp = cb.PointToScreen(mousePoint);
                mousePoint = view.GridControl.PointToClient(sp);
            }
            GridHitInfo hi = view.CalcHitInfo(mousePoint);

            // Clicks outside data cells fall through untouched; cells with an editor type not
            // listed below get only RaiseLeave.
            if (hi.InRowCell)
            {
                // This maps the visual row handle to an index in the underlying list, and every
                // handler range-checks it before indexing.
                int dataSourceRowIndex = view.GetDataSourceRowIndex(hi.RowHandle);
                if (hi.Column.RealColumnEdit is RepositoryItemComboBox)
                {
                    ComboBoxMouseDown(sender, e, view, hi, dataSourceRowIndex, mousePoint, fromGridView);
                }
                else if (hi.Column.RealColumnEdit is RepositoryItemCheckEdit)
                {
                    CheckEditMouseDown(view, hi);

                    // do not also allow default action
                    ((DXMouseEventArgs) e).Handled = true;
                }
                else if (hi.Column.RealColumnEdit is RepositoryItemHyperLinkEdit)
                {
                    HyperLinkMouseDown(hi, view, dataSourceRowIndex);
                }
                else if (hi.Column.RealColumnEdit is RepositoryItemPopupContainerEdit)
                {
                    PopupContainerMouseDown(hi, view, dataSourceRowIndex);
                }
                else if (hi.Column.RealColumnEdit is RepositoryItemButtonEdit)
                {
                    ButtonEditMouseDown(hi, view, mousePoint, dataSourceRowIndex);
                }

                // The combo, button and hyperlink handlers also call RaiseLeave, so for those
                // cells it is raised twice.
                gridControlBinding.RaiseLeave();
            }
        }

        /// <summary>
        /// ComboBox editing is automatically done by DevExpress, but it is not possible to
        /// see that the button is pressed. We always set the Items of a ComboBox again.
        /// Also we handle this event ourselves in order to prevent that this event causes
        /// problems: DevExpress resets the popup when items are replaced. The same problem occurs
        /// for the Invalid Value Rendering.
        /// </summary>
        private void ComboBoxMouseDown(object sender, MouseEventArgs e, GridView view, GridHitInfo hi, int dataSourceRowIndex, Point mousePoint, bool fromGridView)
        {
            // Focus has to move to the clicked cell before ShowEditor, because the editor opens on
            // the focused cell.
            view.FocusedRowHandle = hi.RowHandle;
            view.FocusedColumn = hi.Column;
            
            ((RepositoryItemComboBox)hi.Column.RealColumnEdit).DrawItem -= GridViewMouseHandler_DrawItem;
            ((RepositoryItemComboBox)hi.Column.RealColumnEdit).DrawItem += GridViewMouseHandler_DrawItem;
            
            // The remove-then-add pair just above keeps a single DrawItem subscription however
            // often the cell is clicked.
            view.ShowEditor();

            gridControlBinding.RaiseLeave();

            // Note: we hardly use the domains of the ComboBox itself, becuase we drive it
            // using an IList per Column, which also means that the items need to be
            // set again when pressed. Because of this, it is also not easy to combine
            // a ComboBox and a Listbox. The most we support is a double check
            // if a ComboBox still has the correct domains, but this will not result
            // if a full updated domain list. See also view.CellValueChanged.
            BindPropertyInfo bi = (BindPropertyInfo)hi.Column.Tag;
            // Assumes the DataSource implements IList and the column Tag is a BindPropertyInfo;
            // otherwise these casts throw.
            IList rows = (IList)view.DataSource;
            ICollection domain = null;
            if (dataSourceRowIndex >= 0 && dataSourceRowIndex < rows.Count)
            {
                object obj = rows[dataSourceRowIndex];
                object instance = null;
                // The domain is computed for this row's object; a null domain leaves the
                // repository items unchanged.
                domain = BindSupport.GetDomain(obj, bi, ref instance);
                if (domain != null)
                {
                    ((RepositoryItemComboBox)hi.Column.RealColumnEdit).Items.Clear();
                    ((RepositoryItemComboBox)hi.Column.RealColumnEdit).Items.AddRange(domain);
                }
            }

            // The button check needs the editor's own button width, which is available only once
            // ShowEditor has produced a ComboBoxEdit.
            if (view.ActiveEditor is ComboBoxEdit editor)
            {
                var viewInfo = editor.GetViewInfo() as ButtonEditViewInfo;
                var gridViewInfo = view.GetViewInfo() as GridViewInfo;
                // Built in grid control client coordinates, like the mouse point. Example:
                // cell at X 100 and width 80, buttons 20 wide: the button strip
                // runs from X 160 to 180.
                Rectangle rightButtonBounds = new Rectangle(
                    gridViewInfo.GetGridCellInfo(hi).Bounds.X + gridViewInfo.GetGridCellInfo(hi).Bounds.Width - viewInfo.RightButtons.Width,
                    gridViewInfo.GetGridCellInfo(hi).Bounds.Y,
                    viewInfo.RightButtons.Width,
                    gridViewInfo.GetGridCellInfo(hi).Bounds.Height);

                // Only X is compared, since the hit test already put Y inside the cell. Both edges
                // count, so with a strip from 160 to 180 a click at X 160 or X 180 opens the
                // popup.
                if (rightButtonBounds.X <= mousePoint.X && rightButtonBounds.X + rightButtonBounds.Width >= mousePoint.X)
                {
                    // The popup goes to the grid's active editor or to the ComboBoxEdit that sent
                    // the event; in the second case the grid's editor is closed first.
                    ComboBoxEdit comboBox = fromGridView
                        ? view.ActiveEditor as ComboBoxEdit
                        : sender as ComboBoxEdit;
                    if (fromGridView == false)
                    {
                        view.CloseEditor();
                    }

                    if (domain != null)
                    {
                        // BeginUpdate and EndUpdate batch the clear and refill into a single
                        // update of the editor's items.
                        comboBox.Properties.BeginUpdate();
                        comboBox.Properties.Items.Clear();
                        comboBox.Properties.Items.AddRange(domain);
                        comboBox.Properties.EndUpdate();
                    }

                    ((DXMouseEventArgs) e).Handled = true;
                    // The mouse event is marked handled, then the popup opens with the refreshed
                    // items.
                    comboBox.ShowPopup();
                }
                else
                {
                    // A click on the text part closes the editor, leaving only the focus change
                    // and the item refresh.
                    view.CloseEditor();
                }
            }

            ((RepositoryItemComboBox)hi.Column.RealColumnEdit).DrawItem -= GridViewMouseHandler_DrawItem;
            ((RepositoryItemComboBox)hi.Column.RealColumnEdit).DrawItem += GridViewMouseHandler_DrawItem;
        }

        private void GridViewMouseHandler_DrawItem(object sender, ListBoxDrawItemEventArgs e)
        {
            DisplayItem displayItem = e.Item as DisplayItem;

            // Only DisplayItem entries that report not licensed are drawn in dark red; other items
            // keep the default colour.
            if (displayItem is DisplayItem di && !di.IsLicensed())
            {
                e.Appearance.ForeColor = Color.DarkRed;
            }
        }

        /// <summary>
        /// The editor is opened so its button strip can be measured. The file dialog runs only for
        /// a button click on a FileInfo, DirectoryInfo or FileSystemInfo property, and a button
        /// click on any other property type leaves the editor open.
        /// </summary>
        private void ButtonEditMouseDown(GridHitInfo hi, GridView view, Point mousePoint, int dataSourceRowIndex)
        {
            gridControlBinding.RaiseLeave();
            view.FocusedRowHandle = hi.RowHandle;
            view.FocusedColumn = hi.Column;
            view.ShowEditor();

            // ButtonPressedInEditor reads ActiveEditor, so it only works after the ShowEditor call
            // above.
            if (ButtonPressedInEditor(view, mousePoint))
            {
                // For now we only support the open file dialog
                BindPropertyInfo bi = (BindPropertyInfo)hi.Column.Tag;
                IList rows = (IList)view.DataSource;
                if (dataSourceRowIndex >= 0 && dataSourceRowIndex < rows.Count)
                {
                    object obj = rows[dataSourceRowIndex];
                    if (bi.PropertyType == typeof(FileInfo) || bi.PropertyType == typeof(System.IO.DirectoryInfo) || bi.PropertyType == typeof(System.IO.FileSystemInfo))
                    {
                        // Edits the bound file-system value on the row object; the editor is
                        // closed afterwards.
                        ControlBindingSupport.EditFileInfo(obj, bi);
                        view.CloseEditor();
                    }
                }
            }
            else
            {
                view.CloseEditor();
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one casts the column Tag to PropertyInfo and reads the
        /// current value by reflection.
        /// </summary>
        private static void PopupContainerMouseDown(GridHitInfo hi, GridView view, int dataSourceRowIndex)
        {
            view.FocusedRowHandle = hi.RowHandle;
            view.FocusedColumn = hi.Column;
            view.ShowEditor();

            PropertyInfo bi = (PropertyInfo)hi.Column.Tag;
            IList rows = (IList)view.DataSource;
            if (view.ActiveEditor is PopupContainerEdit editor && dataSourceRowIndex >= 0 && dataSourceRowIndex < rows.Count)
            {
                object obj = rows[dataSourceRowIndex];
                object value = bi.GetValue(obj, null);

                // The popup content is built only on the first open; later opens reuse Controls[0]
                // and just assign the new value to it.
                if (editor.Properties.PopupControl.Controls.Count == 0)
                {
                    GridColumnSupport.SetPopupContainerProperties(editor.Properties.PopupControl);
                    Control uiControl = BindSupport.GetPopupControl(bi.PropertyType);
                    editor.Properties.PopupControl.Controls.Add(uiControl);
                }

                Control control = editor.Properties.PopupControl.Controls[0];
                BindSupport.Assign(control, value);
            }
        }

        /// <summary>
        /// A hyperlink cell invokes the bound member on the row object instead of editing a value.
        /// </summary>
        private void HyperLinkMouseDown(GridHitInfo hi, GridView view, int dataSourceRowIndex)
        {
            gridControlBinding.RaiseLeave();

            BindPropertyInfo bi = (BindPropertyInfo)hi.Column.Tag;
            IList rows = (IList)view.DataSource;
            if (dataSourceRowIndex >= 0 && dataSourceRowIndex < rows.Count)
            {
                object obj = rows[dataSourceRowIndex];
                try
                {
                    // The try/finally makes EndDelay and EndAction run even if the invoke throws,
                    // so each Begin is paired, ending in reverse order.
                    UndoRedoManager.Instance.BeginAction(BindSupport.ForceBeginAction);
                    Delayed.BeginDelay();
                    bi.Invoke(obj, null);
                }
                finally
                {
                    Delayed.EndDelay();
                    UndoRedoManager.Instance.EndAction();
                }
            }
        }

        /// <summary>
        /// Toggles the check state itself, instead of through the grid, and manages the cell
        /// selection around the click.
        /// </summary>
        private void CheckEditMouseDown(GridView view, GridHitInfo hi)
        {
            view.FocusedRowHandle = hi.RowHandle;
            view.FocusedColumn = hi.Column;
            view.ShowEditor();
            
            if (view.ActiveEditor is CheckEdit editor)
            {
                // Clicking an unselected cell makes it the only selected cell and starts drag
                // extension; clicking a selected cell unselects it without starting a drag.
                if (view.IsCellSelected(hi.RowHandle, hi.Column) == false)
                {
                    view.ClearSelection();
                    view.SelectCell(hi.RowHandle, hi.Column);
                    extendingSelection = true;
                }
                else
                {
                    view.UnselectCell(hi.RowHandle, hi.Column);
                }
                
                // With AllowGrayed the state cycles Checked to Unchecked to Indeterminate and back
                // to Checked; otherwise the bool simply flips.
                if (editor.Properties.AllowGrayed)
                {
                    switch (editor.CheckState)
                    {
                        case CheckState.Checked:
                            editor.CheckState = CheckState.Unchecked;
                            break;
                        case CheckState.Unchecked:
                            editor.CheckState = CheckState.Indeterminate;
                            break;
                        case CheckState.Indeterminate:
                            editor.CheckState = CheckState.Checked;
                            break;
                    }
                }
                else
                {
                    editor.Checked = !editor.Checked;
                }
                
                // Closing the editor ends editing of the cell, so the toggled state leaves the
                // editor.
                view.CloseEditor();
            }
        }

        private void GridViewMouseUp(object sender, MouseEventArgs e)
        {
            // Any mouse-up ends drag extension, wherever the button is released.
            extendingSelection = false;
        }

        private void GridViewMouseMove(object sender, MouseEventArgs e)
        {
            // While dragging, each cell under the pointer is focused and added to the selection;
            // nothing is removed, so moving back does not shrink it.
            if (extendingSelection)
            {
                GridView view = sender as GridView;
                GridHitInfo hi = view.CalcHitInfo(e.Location);
                if (hi.InRowCell)
                {
                    view.FocusedRowHandle = hi.RowHandle;
                    view.FocusedColumn = hi.Column;
                    view.SelectCell(hi.RowHandle, hi.Column);
                }
            }
        }

        /// <summary>
        /// Assumes the sender's parent is the GridControl and uses its first view. The row comes
        /// from the data controller's current list source index, and after the file edit the
        /// binding is refreshed so the new value shows.
        /// </summary>
        internal void BindSupport_ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            var control = (Control) sender;
            var grid = (GridControl) control.Parent;
            var view = (GridView) grid.Views[0];

            BindPropertyInfo bi = (BindPropertyInfo) view.FocusedColumn.Tag;
            IList rows = (IList) view.GridControl.DataSource;
            object obj = rows[view.DataController.CurrentListSourceIndex];
            ControlBindingSupport.EditFileInfo(obj, bi);

            gridControlBinding.Refresh();
        }

        /// <summary>
        /// Opening a popup container's popup as soon as its editor is shown lets one click both
        /// open the editor and show the popup.
        /// </summary>
        private void GridView_OnShownEditor(object sender, EventArgs eventArgs)
        {
            PopupContainerEdit popupContainerEdit;
            if ((popupContainerEdit = gridView.ActiveEditor as PopupContainerEdit) != null)
            {
                if (!popupContainerEdit.IsPopupOpen)
                {
                    popupContainerEdit.ShowPopup();
                }
            }
        }

        /// <summary>
        /// Uses the same right-strip rectangle as the combo-box check, but Rectangle.Contains
        /// excludes the right edge: with a strip from 160 to 180, X 160 is inside and X 180 is not.
        /// It returns false when there is no ButtonEdit, no view info or no cell info.
        /// </summary>
        private bool ButtonPressedInEditor(GridView view, Point location)
        {
            ButtonEdit buttonEdit = view.ActiveEditor as ButtonEdit;
            if (buttonEdit != null)
            {
                GridHitInfo hi = view.CalcHitInfo(location);

                var viewInfo = buttonEdit.GetViewInfo() as ButtonEditViewInfo;

                var gridViewInfo = view.GetViewInfo() as GridViewInfo;
                if (viewInfo != null && gridViewInfo != null)
                {
                    GridCellInfo edit_cell = gridViewInfo.GetGridCellInfo(hi);
                    if (edit_cell != null)
                    {
                        Rectangle rightButtonBounds = new Rectangle(
                            edit_cell.Bounds.X + edit_cell.Bounds.Width - viewInfo.RightButtons.Width,
                            edit_cell.Bounds.Y, viewInfo.RightButtons.Width, edit_cell.Bounds.Height);
                        return rightButtonBounds.Contains(location);
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Call before refreshing the grid data. Any active editor counts as open except a popup
        /// container whose popup is closed; with no active editor the flag is false.
        /// </summary>
        public void BeginRefresh()
        {
            editorOpen = gridView.ActiveEditor != null;

            PopupContainerEdit popupContainerEdit;
            if ((popupContainerEdit = gridView.ActiveEditor as PopupContainerEdit) != null)
            {
                editorOpen = popupContainerEdit.IsPopupOpen;
            }
        }

        /// <summary>
        /// ShowEditor reopens the editor on the focused cell; the flag is not cleared, so a second
        /// call without BeginRefresh reopens it again.
        /// </summary>
        public void EndRefresh()
        {
            if (editorOpen)
            {
                gridView.ShowEditor();
            }
        }
    }
}
