using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Scrolling;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Quarovan.Standard.Application;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
	public static class GridViewControlSupport
	{
		/// <summary>
		/// Invokes the action and keeps selection. You cannot trust the result of the action to still have the same selection (SortedColumn/selected row).
		/// </summary>
		public static void InvokeAndKeepSelection(GridView gridView, Action action)
		{
			// Runs inside NotApplicationChange state so selection and focus changes made here are
			// kept apart from ordinary data changes.
			ApplicationState.InvokeWithState(ApplicationStateType.NotApplicationChange, delegate
			{
				// First keep track of the selection. and focusedRowHandle
				// We do this here explicitly since we want to do this after if the method modifies data
				var focusedDataSourceRowIndex = gridView.GetFocusedDataSourceRowIndex();
				// Row index and selection are read before action() because action may reorder or
				// replace rows; the data source index, unlike the row handle, stays valid across a
				// resort.
				var hasSelectedRows = gridView.SelectedRowsCount > 0;

				action();

				// update selection if focusedDataSourceRowIndex is correct
				if (focusedDataSourceRowIndex >= 0)
				{
					// The saved data source index is mapped back to the row handle it has after
					// action(); if that row no longer exists the handle is invalid and focus is
					// left as action() left it.
					var focusedRowHandle = gridView.GetRowHandle(focusedDataSourceRowIndex);
					if (gridView.IsValidRowHandle(focusedRowHandle))
					{
						gridView.FocusedRowHandle = focusedRowHandle;

						// The focused row is reselected only when rows were selected before; other
						// rows that had been selected stay unselected.
						if (hasSelectedRows)
							gridView.SelectRow(focusedRowHandle);
					}
				}
			});
		}

		public static int GetGridViewHeight(GridViewControl control, GridView gridView)
		{
			var gr = control.CreateGraphics();
			return GetGridViewHeight(gr, gridView);
		}

		private static int GetGridViewHeight(Graphics gr, GridView gridView)
		{
			var info = gridView.GetViewInfo() as GridViewInfo;
			if (info == null)
				return 0;

			// Five extra pixels so that rounding in the summed row heights does not leave a scroll
			// bar.
			int result = 5; // roundoff

			// The horizontal scroll bar state is read through reflection from a non-public field;
			// if the field is not found, its height is left out and the total is that much too
			// small.
			var fieldInfo = typeof(GridView).GetField("scrollInfo", BindingFlags.Instance | BindingFlags.NonPublic);
			if (fieldInfo != null)
			{
				var scrollInfo = (ScrollInfo) fieldInfo.GetValue(gridView);
				if (scrollInfo.HScrollVisible)
				{
					result += scrollInfo.HScroll.Height;
				}
			}

			int columnHeight = gridView.ColumnPanelRowHeight;
			result += columnHeight;

			for (int i = 0; i < gridView.RowCount; i++)
			{
				int rowHandle = gridView.GetVisibleRowHandle(i);
				// The height is measured per visible row so rows of different heights add up
				// right; for example a 20 px header and three 18 px rows give 5 + 20 + 54 = 79.
				result += info.CalcRowHeight(gr, rowHandle, 0);

				// Add detail tab heights
				bool isDetailTab = gridView.IsMasterRow(rowHandle) && gridView.GetMasterRowExpanded(rowHandle);
				if (!isDetailTab)
					continue;

				if (gridView.OptionsDetail.ShowDetailTabs)
				{
					// A fixed 25 pixels is allowed for the tab strip above an expanded detail.
					result += 25;
				}

				var detailGridView = gridView.GetDetailView(rowHandle, 0) as GridView;
				if (detailGridView != null)
				{
					// Expanded details are summed recursively, so nested master-detail levels add
					// their full height.
					result += GetGridViewHeight(gr, detailGridView);
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the columns of the gridview in the order by which they were added.
		/// Only when the gridview is not dynamic (it has no dictionary properties) and the amount of columns 
		/// in the list corresponds with the gridview, the columns are sorted on the visibleIndex.
		/// </summary>
		public static List<GridColumn> GetSortedColumns(GridView gridView)
		{
			bool isDynamic = IsDynamic(gridView);
			var result = new List<GridColumn>();
			result.AddRange(gridView.Columns.OfType<GridColumn>());
			// A dynamic view, or a list that does not match the gridview, keeps gridView.Columns
			// in collection order; otherwise the columns are reordered by visible index below.
			if (isDynamic || result.Count != gridView.Columns.Count)
			{
				result.Clear();
				foreach (GridColumn column in gridView.Columns)
				{
					result.Add(column);
				}
			}
			else
			{
				var visibleTreshold = 0;

				for (int i = 0; i < result.Count; i++)
				{
					var gridColumn = result[i];
					// As long as the visible index is not after the visible threshold, place the column 
					// in front
					if (gridColumn.VisibleIndex != -1)
					{
						if (gridColumn.VisibleIndex < visibleTreshold)
						{
							result.Remove(gridColumn);
							var wasSet = false;
							// Put the column in the front of the columns that should have been before
							for (int j = i - 1; j >= 0; j--)
							{
								if (result[j].VisibleIndex < gridColumn.VisibleIndex && (result[j].VisibleIndex != -1))
								{
									result.Insert(j + 1, gridColumn);
									wasSet = true;
									break;
								}
							}

							if (!wasSet)
								result.Insert(0, gridColumn);
						}

						if (gridColumn.GroupIndex == -1)
							visibleTreshold++;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// A view counts as dynamic once any column is bound to a DictionaryPropertyInfo; one such
		/// column is enough.
		/// </summary>
		private static bool IsDynamic(GridView gridView)
		{
			var isDynamic = false;
			// Check if this is a dynamic gridview by checking the column types
			foreach (GridColumn column in gridView.Columns)
			{
				if (column.Tag is DictionaryPropertyInfo)
				{
					isDynamic = true;
					break;
				}
			}

			return isDynamic;
		}

		/// <summary>
		/// Returns the distinct types of the selected cells,
		/// This is to determine whether to show the edit wizard or the bind editor.
		/// </summary>
		/// <param name="gridView">the grid view</param>
		/// <returns>distinct types of the selected cells</returns>
		public static IEnumerable<Type> GetCellTypes(GridView gridView)
		{
			// The distinct column types of the selection decide whether one editor can serve all
			// selected cells.
			var types = gridView.GetSelectedCells().Select(t => t.Column.ColumnType).Distinct().ToList();
			return types;
		}

		public static bool CheckCanEdit(GridView gridView)
		{
			if (gridView.GetSelectedCells().Length == 0)
				return false;

			// Only the focused column is checked for ReadOnly; other selected columns are not.
			if (gridView.FocusedColumn.ReadOnly)
			{
				Messenger.Show(LocalizationManager.GetTranslatedText(typeof(GridViewControl), "ReadOnlyColumn"),
					About.Product, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			return true;
		}

		public static bool IsEnabled(GridControl gridControl)
		{
			return gridControl.EmbeddedNavigator.Enabled;
		}

		/// <summary>
		/// One edit object and form are shared by every grid; they are bound to each other only on
		/// first use, as tracked by assigned.
		/// </summary>
		private static readonly EditObject editObject = new EditObject();
		private static readonly EditObjectForm editObjectForm = new EditObjectForm();
		private static bool assigned;

		public static void EditObject(GridView gridView)
		{
			if (!CheckCanEdit(gridView))
				return;

			if (!assigned)
			{
				BindSupport.Assign(editObjectForm, editObject);
				assigned = true;
			}

			// Explicitly for edit wizard;  multiple types are not allowed
			IEnumerable<Type> types = GetCellTypes(gridView);
			// The edit dialog takes a single value type, so a selection spanning columns of
			// different types is refused with a warning.
			if (types.Count() > 1)
			{
				Messenger.Show(LocalizationManager.GetTranslatedText(typeof(GridViewControl), "ColumnTypeMismatch"),
					About.Product, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else
			{
				try
				{
					editObject.SetGridView(gridView);
					editObject.EditObjectType = EditObjectType.Unknown;
					editObject.Initialize();

					// Background validation is switched off while the dialog is open and is always
					// switched on again in finally.
					RealTimeBackgroundValidator.Active = false;

					if (DialogSupport.ShowAsDialog(editObjectForm,
						LocalizationManager.GetTranslatedText(typeof(GridViewControl), "EditValues"), null,
						true, false) == DialogResult.OK)
					{
						// The value assignment is grouped into one undo step and run delayed;
						// finally closes the undo action and ends the delay even when the dialog
						// was cancelled.
						UndoRedoManager.Instance.BeginAction(true);
						BindSupport.ForceBeginAction = false;

						Delayed.Invoke(() =>
						{
							editObject.AssignValue();
						});
					}
				}
				finally
				{
					RealTimeBackgroundValidator.Active = true;
					BindSupport.ForceBeginAction = true;
					UndoRedoManager.Instance.EndAction();
					Delayed.EndDelay();
				}
			}
		}

		/// <summary>
		/// Adds a new object to an array on postion index (or the end if index = -1)
		/// </summary>
		/// <returns>null if adding a new object failed</returns>
		public static object AddNewObject(int index, IList list)
		{
			// A list that can create its own items takes precedence; -1 is turned into the current
			// count, so the new item is appended.
			var creatingList = list as ICreatingList;
			if (creatingList != null)
			{
				// Add a new one and be done with it!!
				var newObj = creatingList.Create();
				index = (index == -1) ? creatingList.Count : index; 
				creatingList.Insert(index, newObj);
				return newObj;
			}

			// Use cloneable lists
			var genericSuperClass = TypeHelper.GetGenericArgumentsFromFirstGenericSuperClass(list.GetType());
			var listType = genericSuperClass[0];
			if (listType != null)
			{
				DataEventPublisher.BeforeChange(list);

				object newObject = null;
				// If there are still some objects in the list, then we can clone the one at the requested index
				// when appending objects we take the last object of the list. (the same as inserting at the end of the list)
				if (list.Count > 0)
				{
					object listObject = null;
					// A valid index clones the item at that position; any other index, -1
					// included, clones the last item.
					if ((index >= 0) && (index < list.Count))
						listObject = list[index];
					else if (list.Count > 0)
						listObject = list[list.Count - 1];

					var listCloneable = listObject as IListCloneable;
					if (listCloneable != null)
					{
						newObject = listCloneable.Clone(list);
					}

					// IListCloneable goes first because it is given the list; plain ICloneable is
					// only tried when that gives no object.
					var cloneable = listObject as ICloneable;
					if ((newObject == null) && (cloneable != null))
					{
						newObject = cloneable.Clone();
					}
					
					// When nothing can be cloned a new instance is made with the parameterless
					// constructor; for an interface type this gives null, and null is then added
					// to the list.
					if (newObject == null)
					{
						newObject = CreateInstance(listType);
					}
				}
				else
				{
					newObject = CreateInstance(listType);
				}

				// add to list;
				if (index == -1)
					list.Add(newObject);
				else
					list.Insert(index, newObject);

				// return new one
				return newObject;
			}
			return null;
		}

		private static object CreateInstance(Type listType)
		{
			// Interfaces cannot be instantiated, so null is returned for them.
			if (!listType.IsInterface)
			{
				return Activator.CreateInstance(listType);
			}
			return null;
		}

		public static void Edit(object dataObject, GridColumn column, GridView gridView)
		{
			gridView.MakeColumnVisible(column);
			gridView.FocusedColumn = column;
			int rowIndex = FindRowHandleByRowObject(gridView, dataObject);
			if (rowIndex != int.MinValue)
			{
				// http://www.devexpress.com/Support/Center/question/Details/Q299642
				// Selection needs to be cleared first
				gridView.ClearSelection();
				gridView.SelectRow(rowIndex);
				gridView.MakeRowVisible(rowIndex, false);
				gridView.FocusedRowHandle = rowIndex;
				gridView.FocusedColumn = column;
				// Showing a combo box editor is used only to bring the cell into edit state; it is
				// closed again at once because there is no dropped event to wait for.
				gridView.ShowEditor();

				// Alas, the combobox editor does not have a 'dropped' event
				if (gridView.ActiveEditor is ComboBoxEdit)
				{
					gridView.CloseEditor();
				}
			}
		}

		/// <summary>
		/// int.MinValue means not found, because valid row handles can be negative. Items are
		/// compared by reference, and only data rows are searched, not group rows.
		/// </summary>
		private static int FindRowHandleByRowObject(GridView view, object row)
		{
			if (row != null)
			{
				for (int rowHandle = 0; rowHandle < view.DataRowCount; ++rowHandle)
				{
					object result = view.GetRow(rowHandle);
					if (row == result)
					{
						return rowHandle;
					}
				}
			}
			return int.MinValue;
		}

		public static void SelectObject(GridView gridView, object sender)
		{
			int rowHandle = FindRowHandleByRowObject(gridView, sender);
			if (rowHandle != int.MinValue)
			{
				gridView.ClearSelection();
				gridView.SelectRow(rowHandle);
				gridView.FocusedRowHandle = rowHandle;
				gridView.MakeRowVisible(rowHandle, false);
			}
		}

		public static void SelectObjects(GridView gridView, object sender, object[] selectedObjects)
		{
			gridView.ClearSelection();

			// Since this is a reflection, on a shared event, we need to be sure that the passed objects 
			// are in the datasource
			bool okay = (selectedObjects.Length > 0) && gridView.DataSource is IList;
			if (okay)
			{
				var itemType = selectedObjects[0].GetType();
				var listType = gridView.DataSource.GetType().GetGenericArguments()[0];
				okay = listType.IsAssignableFrom(itemType);
			}

			if (okay)
			{
				foreach (var selectedObject in selectedObjects)
				{
					int rowHandle = FindRowHandleByRowObject(gridView, selectedObject);
					if (rowHandle != int.MinValue)
					{
						gridView.SelectRow(rowHandle);
						gridView.FocusedRowHandle = rowHandle;
					}
				}

				{
					// Only the sender's row is scrolled into view, so focus ends on the last
					// selected object found while the view shows the sender.
					int rowHandle = FindRowHandleByRowObject(gridView, sender);
					if (rowHandle != int.MinValue)
						gridView.MakeRowVisible(rowHandle, false);
				}
			}
		}

		public static void SelectRowByMouse(GridViewControl gridViewControl, GridView gridView, Point mousePoint)
		{
			GridHitInfo hitInfo = gridView.CalcHitInfo(mousePoint);

			// Select node at current mouse position
			if (hitInfo.InRow)
			{
				int nodeHandle = hitInfo.RowHandle;
				gridView.SelectRow(nodeHandle);

				// Pressing on a row also starts a drag of that row's object with the Link effect.
				gridViewControl.DoDragDrop(gridView.GetRow(nodeHandle), DragDropEffects.Link);
			}
		}

		public static void DoDragDrop(IList list, object data)
		{
			// Dropping is allowed only for objects of the list's element type that are not in the
			// list yet, which keeps duplicates out; the add is one undo step.
			if (list.GetType().GetGenericArguments()[0].IsInstanceOfType(data) && !list.Contains(data))
			{
				try
				{
					UndoRedoManager.Instance.BeginAction(true);
					Delayed.BeginDelay();

					DataEventPublisher.BeforeChange(list);
					list.Add(data);
					DataEventPublisher.DataListModified(list, data);
				}
				finally
				{
					Delayed.EndDelay();
					UndoRedoManager.Instance.EndAction();
				}
			}
		}

		public static object GetDraggedObject(DragEventArgs e)
		{
			var dataObjects = e.Data.GetFormats();
			if (dataObjects.Length > 0)
			{
				// Only the first format in the drag data is used.
				return e.Data.GetData(dataObjects[0]);
			}

			return null;
		}

		public static DragDropEffects GetDragEffect(GridControl gridControl, object data)
		{
			if ((data != null))
			{
				if (IsEnabled(gridControl) && (gridControl.DataSource != null))
				{
					// The same check as DoDragDrop, so the cursor effect and the actual drop
					// agree.
					var list = (IList)gridControl.DataSource;

					if (list.GetType().GetGenericArguments()[0].IsInstanceOfType(data) && !list.Contains(data))
					{
						return DragDropEffects.Move;
					}
				}
			}

			return DragDropEffects.None;
		}

		public static void CopyToClipboard(GridView gridView)
		{
			StringBuilder sb = new StringBuilder();

			var tab = "";
			var currentRow = -1;
			foreach (GridCell cell in gridView.GetSelectedCells())
			{
				// Cells of the same row are joined by tabs and rows by newlines; for example two
				// rows of two cells give "a\tb\nc\td".
				if (cell.RowHandle != currentRow && currentRow != -1)
					tab = "\n";

				sb.Append(tab);
				// Boolean cells are copied as True or False rather than as the check box display
				// text; a missing value gives an empty cell.
				if (cell.Column.ColumnType == typeof(Boolean))
				{
					var value = gridView.GetRowCellValue(cell.RowHandle, cell.Column);
					if (value is Boolean)
					{
						sb.Append(value);
					}
					else
					{
						sb.Append(String.Empty);
					}
				}
				else
				{
					sb.Append(gridView.GetRowCellDisplayText(cell.RowHandle, cell.Column));
				}
				tab = "\t";
				
				currentRow = cell.RowHandle;
			}

			// If nothing's appended, don't bother concerning the clipboard
			if (sb.Length > 0)
			{
				Clipboard.SetText(sb.ToString());
			}
		}

		public static void PasteFromClipboard(GridViewControl gridViewControl, GridView gridView)
		{
			var clipboardText = Clipboard.GetText();

			if (string.IsNullOrEmpty(clipboardText))
				return;

			var newRecordsCreated = false;
			// Pasting starts at the focused row, or at row 0 when no row has focus.
			int rowIndex = Math.Max(gridView.FocusedRowHandle, 0);

			// Copy to clipboard only has to work when all is correct.
			// This might be hard if there are too many column, so pastingonly strarts somewhere in
			// the selection. But this should be at least to the left most column in the selection.

			int initialColumnIndex = gridView.FocusedColumn.VisibleIndex;
			foreach (GridCell column in gridView.GetSelectedCells())
			{
				if (column.Column.VisibleIndex < initialColumnIndex)
				{
					initialColumnIndex = column.Column.VisibleIndex;
				}
			}

			// If the amount of rows in the gridview is empty, then take the first visible, editable 
			// column to paste the text.
			if (gridView.RowCount == 0)
			{
				for (int i = 0; i < gridView.Columns.Count; ++i)
				{
					GridColumn col = gridView.Columns[i];
					BindPropertyInfo bind = (BindPropertyInfo) col.Tag;
					var editable = !bind.IsReadOnly();

					if (col.Visible && editable)
					{
						initialColumnIndex = col.VisibleIndex;
						break;
					}
				}
			}

			// Set immediateUpdateRowPosition off so that we can ensure a modification
			// stack is being made, where each row is one step of undo/redo
			gridView.OptionsBehavior.ImmediateUpdateRowPosition = false;

			var lines = clipboardText.Split('\n');
			List<object> newObjects = new List<object>();
			List<object> modifiedObjects = new List<object>();

			ApplicationState.InvokeWithState(ApplicationStateType.NotApplicationChange, () =>
			{
				foreach (string line in lines)
				{
					// Lines beyond the last row append new items, except blank lines; a trailing
					// newline therefore creates no empty item.
					if (rowIndex >= gridView.RowCount)
					{
						if (!string.IsNullOrWhiteSpace(line))
						{
							var appended = Append(gridViewControl, -1);
							newObjects.Add(appended);
							newRecordsCreated = true;
						}
						else
						{
							// Not appending new lines in an empty gridview
							continue;
						}
					}
					else
					{
						var dataRow = gridView.GetRow(rowIndex);
						modifiedObjects.Add(dataRow);
					}


					var splitLines = line.Split('\t');
					int columnIndex = initialColumnIndex;
					foreach (string cell in splitLines)
					{
						// could be that boolean values are empty
						var text = cell.Trim('\r');

						var column =
							gridView.Columns.OfType<GridColumn>().FirstOrDefault(x => x.VisibleIndex == columnIndex);

						if (column != null)
						{
							try
							{
								object newValue;

								// Performance passed, nothing to do since there is no data available (it's decimal and there is no rounding)
								// performance wise skip this step
								if (String.IsNullOrEmpty(text) && column.ColumnType.Equals(typeof(decimal)))
								{
									newValue = null;
								}
								else if (column.ColumnType.Equals(typeof(Boolean)) && !String.IsNullOrWhiteSpace(text))
								{
									// Check box text is read as true for "checked", "checkchecked"
									// or "true", in any letter case; anything else is false.
									newValue = (text.Equals("checked", StringComparison.OrdinalIgnoreCase) ||
												text.Equals("checkchecked", StringComparison.OrdinalIgnoreCase) ||
												text.Equals("true", StringComparison.OrdinalIgnoreCase));
								}
								else
								{
									newValue = Convert.ChangeType(text, column.ColumnType);
								}

								gridView.SetRowCellValue(rowIndex, column, newValue);
							}
							catch
							{
								// Since the modify action is done here,
								// there could be a difference in the grid and the data
							}
						}

						columnIndex++;
					}

					rowIndex++;
				}
			});

			gridView.OptionsBehavior.ImmediateUpdateRowPosition = true;
			
			// Change notifications are sent once after the whole paste, grouped as one multiple
			// change, and new items are reported as one append.
			DataEventPublisher.AfterMultipleObjectChangeWillCome = true;

			foreach (var modifiedObject in modifiedObjects)
			{
				if (modifiedObject != null)
				{
					DataEventPublisher.AfterChange(modifiedObject);
				}
			}

			DataEventPublisher.AfterMultipleObjectChange(modifiedObjects);

			if (newRecordsCreated)
			{
				DataEventPublisher.DataListModified(gridViewControl.GridControl.DataSource,
					new DataListModifiedArgs(ListModifyAction.Append, newObjects.ToArray()));
			}

			gridView.RefreshData();
		}

		public static object Append(GridViewControl gridViewControl, int index = -1)
		{
			// IsAddRemove is set around the add so the control can tell its own additions apart;
			// it is not reset if the add throws.
			gridViewControl.IsAddRemove = true;
			var newObject = AddNewObject(index, (IList)gridViewControl.GridControl.DataSource);
			gridViewControl.IsAddRemove = false;
			return newObject;
		}

		public static bool IsColumnEditable(GridColumn column)
		{
			return column.OptionsColumn.AllowEdit && !column.OptionsColumn.ReadOnly;
		}

		/// <summary>
		/// Checks if the linked property is readonly
		/// </summary>
		/// <param name="column">Gridview column</param>
		/// <returns>True if property  is not readonly</returns>
		public static bool IsColumnPropertyEditable(GridColumn column)
		{
			BindPropertyInfo propertyInfo = (BindPropertyInfo)column.Tag;
			return !propertyInfo.IsReadOnly();
		}

		/// <summary>
		/// Returns the propertyType
		/// </summary>
		/// <param name="column">Gridview column</param>
		/// <returns>Propertytype</returns>
		public static Type GetColumnType(GridColumn column)
		{
			return column.Tag is BindPropertyInfo ? ((BindPropertyInfo)column.Tag).PropertyType : null;
		}

		public static void SetAllowSort(GridView gridView, bool value)
		{
			gridView.OptionsCustomization.AllowSort = value;
			gridView.OptionsCustomization.AllowFilter = value;
		}

		public static bool IsAllowSort(GridView gridView)
		{
			return gridView.OptionsCustomization.AllowSort;
		}

		public static void SetEnabledChangedHandler(GridControl gridControl, EventHandler handler)
		{
			gridControl.EmbeddedNavigator.EnabledChanged += handler;
		}

		/// <summary>
		/// Checks to see if this column is visible for any of the input objects
		/// </summary>
		public static bool IsColumnVisible(GridColumn column, IList items)
		{
			if (items != null && items.Count > 0)
			{
				var propertyInfo = (BindPropertyInfo) column.Tag;
				foreach (object item in items)
				{
					if (propertyInfo.IsVisible(item))
					{
						return true;
					}
				}

				return false;
			}

			// When dataSource == null only show the fixed columns 
			return column.Fixed != DevExpress.XtraGrid.Columns.FixedStyle.None;
		}
	}
}
