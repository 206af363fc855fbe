/*
 * Binds a DevExpress GridControl, through its first GridView, to a list of objects described by
 * BindPropertyInfo metadata. Initialize builds one unbound column for each property or method of
 * the element type, and UpdateDynamicProperties adds more columns from dynamic properties
 * evaluated against the first list entry. Cell reads and writes go through
 * CustomUnboundColumnData: reads fetch user values and adapt them for display, and writes convert
 * editor values back to the property type inside an undo action and then publish the change. Mouse
 * handlers open combo drop-downs, toggle check boxes, invoke methods and browse for files on a
 * single click. DataEventPublisher events schedule refreshes, and a 200 ms timer debounces
 * selection changes before the selected or focused row is assigned to a registered target
 * component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
	/// <summary>
	/// Control binding for a grid whose rows are the items of a bound list; all columns are
	/// unbound, so every cell value is produced and stored by the handlers here rather than by the
	/// grid's own data binding.
	/// </summary>
	public class GridControlBinding : ControlBinding
	{
		/// <summary>
		/// The wrapped grid; the constructor casts the bound component to GridControl, so any other
		/// component type fails there.
		/// </summary>
		private readonly GridControl gridControl;
		/// <summary>
		/// First view of the grid, cached at construction and used by the selection, culture and
		/// timer code; several other methods look up Views[0] again instead of using this field.
		/// </summary>
		private readonly GridView gridView;
		/// <summary>
		/// Lists returned as domains of the dynamic properties; a DataListModified event from one
		/// of them rebuilds the dynamic columns. The list is cleared and refilled on each rebuild.
		/// </summary>
		private readonly List<IList> dynamicColumnProviders = new List<IList>();
		/// <summary>
		/// Bind properties whose domain, read from the first list entry, supplies extra columns;
		/// filled by Initialize and read by UpdateDynamicProperties.
		/// </summary>
		private readonly List<BindPropertyInfo> dynamicProperties = new List<BindPropertyInfo>();
		/// <summary>
		/// Set when SetValue receives a null or empty list, because dynamic columns need a first
		/// entry; Refresh clears it and builds those columns once the list has items.
		/// </summary>
		private bool dirty;
		/// <summary>
		/// Row last written through a cell edit; gridView_FocusedRowChanged publishes it once and
		/// then clears it, so each edited row is announced after focus leaves it.
		/// </summary>
		private object editObject;
		/// <summary>
		/// True from a check-box mouse down that started a fresh cell selection until the next
		/// mouse up; while set, MouseMove adds each cell under the cursor to the selection.
		/// </summary>
		private bool extendingSelection;
		/// <summary>
		/// Component that receives the selected row object; while it is null the selection logic
		/// and the timer do nothing.
		/// </summary>
		private Component selectionComponent;

		/// <summary>
		/// The idea of the timer is to delay the updating of the PropertyGrid until
		/// some time has passed without any update of the current grid selection.
		/// This speeds up the interaction when selection of many items is changed
		/// while the underlying PropertyGrid takes some time to update.
		/// </summary>
		private readonly Timer timer = new Timer();

		/// <summary>
		/// Subscribes to global data events and to view events, and sets up the debounce timer; the
		/// matching unsubscriptions happen in Dispose.
		/// </summary>
		public GridControlBinding(Component component) : 
			base(component)
		{
			gridControl = (GridControl) component;
			gridView = gridControl.Views[0] as GridView;
			Trace.Assert(gridControl.Views.Count > 0, "Hard assumption that GridViewControl.GridControl is used to bind with.");
			Trace.Assert(gridControl.Views[0] is GridView, "Hard assumption that GridViewControl.GridControl is used to bind with.");

			// These are events on DataEventPublisher and LocalizationManager rather than on the
			// grid, so Dispose must remove them or they would keep this binding reachable after
			// the form is gone.
			DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
			DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
			Quarovan.Standard.Language.LocalizationManager.CultureChanged += LocalizationManager_CultureChanged;
			gridView.ShownEditor += GridView_OnShownEditor;
			gridView.SelectionChanged += GridView_SelectionChanged;
			// Each selection change stops and restarts the timer, so the tick comes only after 200
			// ms with no further change; for example, dragging across ten rows in under 200 ms
			// produces a single assignment.
			timer.Interval = 200;
			timer.Tick += timer_Tick;
			timer.Stop();
		}

		/// <summary>
		/// Reloads the rows while keeping the scroll position, the focused row and an open editor.
		/// Dynamic columns are built first if an empty list deferred them, the data is reloaded
		/// inside a BeginUpdate/EndUpdate pair, and the selection is then pushed to the target
		/// before the editor is reopened.
		/// </summary>
		public override void Refresh()
		{
			var value = gridControl.DataSource as IList;
			if (gridControl.Views.Count > 0)
			{
				var view = (GridView)gridControl.Views[0];

				// The editor is reopened after the reload unless the active editor is a popup
				// container whose popup is already closed, so a closed popup is not popped open
				// again.
				var showEditor = true;
				if (view.ActiveEditor is PopupContainerEdit editor) 
					showEditor = editor.IsPopupOpen;

				// Dynamic columns can only be derived from a first entry, so they are built here
				// once the list that SetValue saw as empty has items.
				if (dirty && value != null && value.Count > 0)
				{
					dirty = false;
					UpdateDynamicProperties(gridControl, value[0]);
				}
				// Top row captured before the reload and restored in RefreshData, so the user
				// keeps the same scroll position.
				int top = view.TopRowIndex;

				gridControl.BeginUpdate();
				FormsSupport.UpdateDirtyControls();
				// Must be read before the reload: -1 when no editor is open, otherwise the data
				// index of the row being edited.
				var editingSourceRowIndex = SetEditingSourceRowIndex(view);
				var focusedRowIndex = RefreshData(view, value, top);

				gridControl.EndUpdate();

				UpdateSelection();
				// Reopens the editor only if an editor was open and its data index still lies
				// within the list; for example, editing data row 3 of a list that now has 10 items
				// refocuses the handle of row 3, clears the selection, scrolls it into view and
				// shows the editor.
				if (editingSourceRowIndex >= 0 && value != null && editingSourceRowIndex < value.Count)
				{
					var handle = view.GetRowHandle(editingSourceRowIndex);
					view.ClearSelection();
					view.MakeRowVisible(handle, false);
					view.FocusedRowHandle = handle;
					if (showEditor)
					{
						view.ShowEditor();
					}
				}
			}
		}

        /// <summary>
        /// Returns the data-source index of the focused row while an editor is active, and -1 as
        /// the sentinel for "not editing".
        /// </summary>
        private int SetEditingSourceRowIndex(GridView view)
		{
			return view.IsEditing ? view.GetFocusedDataSourceRowIndex() : -1;
		}

		/// <summary>
		/// Rebinds and rereads the rows, restores the top row, refits the columns and refocuses the
		/// row that was focused before. The focused row is tracked by data index rather than row
		/// handle because handles can point at other items once sorting or grouping is reapplied.
		/// Returns that data index, or a negative value when no row was focused.
		/// </summary>
		private int RefreshData(GridView view, IList currentValue, int topRowIndex)
		{
			int focusedRowIndex = view.GetFocusedDataSourceRowIndex();
			// Rebinding is skipped for the same list instance; the rows are read again either
			// way, so items added to or removed from the same list show.
			if (!ReferenceEquals(gridControl.DataSource, currentValue))
			{
				gridControl.DataSource = currentValue;
			}
			gridControl.RefreshDataSource();
			((GridView) gridControl.Views[0]).ExpandAllGroups();
			view.TopRowIndex = topRowIndex;

			if (gridControl.Views.Count > 0)
			{
				FitColumns();
			}

			// A negative index means no data row was focused, so focus is left as the grid sets
			// it.
			if (focusedRowIndex >= 0)
			{
				int focusedRowHandle = view.GetRowHandle(focusedRowIndex);
				view.FocusedRowHandle = focusedRowHandle;
			}
			return focusedRowIndex;
		}

		/// <summary>
		/// Variant that takes the element type from rootObjectType instead of the property type;
		/// the columns are only built when the bound property is enumerable, while base
		/// initialization always runs.
		/// </summary>
		public override void Initialize(BindPropertyInfo propertyInfo, Type rootObjectType, params string[] properties)
		{
			if (typeof(IEnumerable).IsAssignableFrom(propertyInfo.PropertyType))
			{
				Type type = rootObjectType;
				// Dynamic properties of the element type are collected here with an empty name
				// filter and only evaluated later, against the first list entry.
				dynamicProperties.AddRange(Reflection.PropertyInfoSupport.GetDynamicProperties(type, new string[0]));
				InitializeGridControl(gridControl, type, properties);
			}
			base.Initialize(propertyInfo, properties);
		}

	    
		/// <summary>
		/// Builds the columns from the element type obtained through GetGenericType of the bound
		/// property's type, and collects its dynamic properties; for a non-enumerable property only
		/// base initialization runs.
		/// </summary>
		public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
		{
			if (typeof(IEnumerable).IsAssignableFrom(propertyInfo.PropertyType))
			{
				Type type = GetGenericType(propertyInfo.PropertyType);
				dynamicProperties.AddRange(Reflection.PropertyInfoSupport.GetDynamicProperties(type, new string[0]));
				InitializeGridControl(gridControl, type, properties);
			}
			base.Initialize(propertyInfo, properties);
		}

		/// <summary>
		/// Acts only when a different list instance arrives; a changed list that is the same
		/// instance is picked up by Refresh instead. A non-IList value fails at the cast, and a
		/// null or empty list sets dirty so dynamic columns are built on a later Refresh.
		/// </summary>
		public override void SetValue(object value)
		{
            if (!ReferenceEquals(gridControl.DataSource, value))
			{
				if (value != null && ((IList)value).Count > 0)
				{
					UpdateDynamicProperties(gridControl, ((IList)value)[0]);
				}
				else
				{
					dirty = true;
				}
				gridControl.DataSource = value;
                ((GridView)gridControl.Views[0]).ExpandAllGroups();
				FitColumns();
				UpdateSelection();
			}
		}

		/// <summary>
		/// Only the embedded navigator follows the enabled state; whether a cell may be edited is
		/// decided for each cell in gridView_ShowingEditor.
		/// </summary>
		public override void SetEnabled(bool enabled)
		{
			gridControl.EmbeddedNavigator.Enabled = enabled;
		}

		/// <summary>
		/// The grid shows no description, so this call has no effect for this binding.
		/// </summary>
		public override void SetDescription(string description)
		{
		}

		/// <summary>
		/// Stores the component that receives the selected row; UpdateSelection and the timer tick
		/// only act once this is set.
		/// </summary>
		public override void RegisterSelectionAssignment(Component targetComponent)
		{
			selectionComponent = targetComponent;
		}

		/// <summary>
		/// Removes every handler added by the constructor, InitializeGridControl,
		/// InitializeGridColumn and grid_ViewRegistered, and clears the column tags, before base
		/// disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
			DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
			Quarovan.Standard.Language.LocalizationManager.CultureChanged -= LocalizationManager_CultureChanged;

			if (gridControl.Views.Count > 0)
			{
				var gridViewDisposable = (GridView)gridControl.Views[0];
				gridViewDisposable.ShownEditor -= GridView_OnShownEditor;
				gridViewDisposable.SelectionChanged -= GridView_SelectionChanged;
				foreach (GridColumn column in gridViewDisposable.Columns)
				{
					// The tag holds the BindPropertyInfo that every cell handler reads.
					column.Tag = null;
					column.ColumnEdit.EditValueChanged -= GridViewRepositoryItemChanged;
					if (column.ColumnEdit is RepositoryItemButtonEdit repository)
					{
						repository.ButtonPressed -= BindSupport_ButtonPressed;
					}
					if (column.ColumnEdit is RepositoryItemCheckEdit)
					{
						var item = (RepositoryItemCheckEdit)column.ColumnEdit;
						item.CheckStateChanged -= GridViewRepositoryItemChanged;
						item.CheckedChanged -= GridViewRepositoryItemChanged;
					}
				}
				gridViewDisposable.FocusedRowChanged -= gridView_FocusedRowChanged;
				gridViewDisposable.CustomUnboundColumnData -= gridView_CustomUnboundColumnData;
				gridViewDisposable.CustomColumnDisplayText -= gridView_CustomColumnDisplayText;
				gridViewDisposable.CustomRowCellEditForEditing -= gridView_CustomRowCellEditForEditing;
				gridViewDisposable.CustomDrawCell -= gridView_CustomDrawCell;
				gridViewDisposable.MouseDown -= gridView_MouseDown;
				gridViewDisposable.MouseMove -= gridView_MouseMove;
				gridViewDisposable.MouseUp -= gridView_MouseUp;
				gridViewDisposable.ShowingEditor -= gridView_ShowingEditor;
				gridViewDisposable.MouseLeave -= gridView_LostFocus;
				gridViewDisposable.LostFocus -= gridView_LostFocus;
			}
			gridControl.ViewRegistered -= grid_ViewRegistered;
			gridControl.ViewRemoved -= grid_ViewRemoved;

			base.Dispose(disposing);
		}

		/// <summary>
		/// When the shown editor is a popup container with a closed popup, the popup is opened at
		/// once, so one click on the cell brings up the custom editor.
		/// </summary>
		private void GridView_OnShownEditor(object sender, EventArgs eventArgs)
		{
			if (((GridView)gridControl.Views[0]).ActiveEditor is PopupContainerEdit editor && !editor.IsPopupOpen)
			{
				editor.ShowPopup();
			}	
        }

        /// <summary>
        /// The sender is the object that changed; a refresh is scheduled through Delayed.Invoke
        /// only when that object is a row of the bound list.
        /// </summary>
        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            if (gridControl.DataSource != null && ((IList)gridControl.DataSource).Contains(sender))
            {
                Delayed.Invoke(ThreadSafeRefresh);
            }
        }

		/// <summary>
		/// May be raised on another thread; the handler calls itself again through a synchronous
		/// Invoke on the grid's thread and returns, so the code below always runs on the UI thread.
		/// </summary>
		private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
		{
			if (gridControl.InvokeRequired)
			{
				gridControl.Invoke(new DataEventPublisherEventDelegate(DataEventPublisher_OnDataListModified), sender, e);
				return;
			}
			// Refresh when the modified list is the bound list itself, compared by reference.
			if (ReferenceEquals(gridControl.DataSource, sender))
			{
				Delayed.Invoke(ThreadSafeRefresh);
			}
            // A change in a list that supplies dynamic columns rebuilds those columns from the
            // current first entry; with an empty source the columns are left as they are.
            if (sender is IList && dynamicColumnProviders.Contains((IList) sender))
			{
				if (gridControl.DataSource is IList source && source.Count > 0)
				{
					UpdateDynamicProperties(gridControl, source[0]);
				}
			}
		}

		/// <summary>
		/// Makes sure some row is selected whenever a target component is registered. It keeps the
		/// first selected row if it is still in the list; otherwise it selects the focused row,
		/// else row 0, else it assigns null to the target. Selecting a row raises SelectionChanged,
		/// which restarts the timer, so the target gets the row on the next timer tick.
		/// </summary>
		private void UpdateSelection()
		{
			object selection;
			if (selectionComponent != null)
			{
				int[] selectedRows = gridView.GetSelectedRows();
				selection = selectedRows.Length > 0 ? gridView.GetRow(selectedRows[0]) : null;

				DataEventPublisher.InvokeWithoutPublishingEvents(() => {
					if (selection == null || !((IList) gridControl.DataSource).Contains(selection))
					{
						if (gridView.FocusedRowHandle >= 0)
						{
							gridView.SelectRow(gridView.FocusedRowHandle);
						}
						else if (gridView.RowCount > 0)
						{
							gridView.SelectRow(0);
						}
						else
						{
							// The cast to object picks the private overload, which assigns null to
							// the target component instead of replacing the registered target.
							RegisterSelectionAssignment((object) null);
						}
					}
				});
			}
		}

		/// <summary>
		/// Brings the dynamic columns in line with the properties currently offered by the first
		/// entry. Existing dynamic columns, recognised by a DictionaryPropertyInfo tag, are kept
		/// when their tag matches a browsable property, new properties get appended columns, and
		/// unmatched old columns are removed. For example, old columns A and B with a current
		/// domain of B and C keep B, append C and remove A.
		/// </summary>
		private void UpdateDynamicProperties(GridControl grid, object firstEntry)
		{
			grid.BeginUpdate();
			var view = (GridView) grid.Views[0];

			var previousColumns = new List<GridColumn>();
            
			foreach (GridColumn col in view.Columns)
			{
				if (col.Tag is DictionaryPropertyInfo)
				{
					previousColumns.Add(col);
				}
			}

		    // A fresh panel serves as the binding container passed to BindSupport for the columns
		    // created in this pass.
		    Component freshColumns = new Panel();

			dynamicColumnProviders.Clear();

			foreach (BindPropertyInfo bindProperty in dynamicProperties)
			{
				object owner = null;
				// The domain of each dynamic property, read from the first entry, lists the
				// properties that become columns; it is also remembered so that a later change to
				// that list triggers a rebuild.
				var dynamicProperties = BindSupport.GetDomain(firstEntry, bindProperty, ref owner);
				dynamicColumnProviders.Add((IList) dynamicProperties);
				foreach (BindPropertyInfo property in GetDictionaryProperties(dynamicProperties, bindProperty))
				{
					if (property.IsBrowsable())
					{
						GridColumn existingColumn = null;

						foreach (GridColumn col in previousColumns)
						{
							// Matched by == against the tag, so a kept column keeps its position,
							// width and settings.
							if (col.Tag is PropertyInfo info && info == property)
							{
								existingColumn = col;
								break;
							}
						}

						if (existingColumn != null)
						{
							previousColumns.Remove(existingColumn);
						}
						else
						{
							// The new column goes at the end, and its index, Count - 1, gives its
							// name "Column" plus that index.
							view.Columns.Add();
							existingColumn = view.Columns[view.Columns.Count - 1];
							InitializeGridColumn(freshColumns, existingColumn, property);
							SetColumnCaptionAndName(existingColumn, property, view.Columns.Count - 1);
						}
					}

				}
			}

			foreach (var column in previousColumns)
			{
				view.Columns.Remove(column);
			}
			grid.EndUpdate();
		}

		/// <summary>
		/// Replaces all columns with one for each property or method of the element type, in the
		/// order returned by PropertyInfoSupport.GetProperties, and hooks the view and grid events.
		/// The header row is 40 pixels high so captions with a unit on a second line fit, editors
		/// open on mouse up, rows grow to fit wrapped text, and best fit measures at most 50 rows.
		/// </summary>
		private void InitializeGridControl(GridControl grid, Type type, string[] columns)
		{
			var view = (GridView) grid.Views[0];
			view.Columns.Clear();
			view.ColumnPanelRowHeight = 40;
			view.OptionsBehavior.EditorShowMode = EditorShowMode.MouseUp;
			view.OptionsView.RowAutoHeight = true;
			view.BestFitMaxRowCount = 50;
		    var index = 0;

            var properties = Reflection.PropertyInfoSupport.GetProperties(type, columns);

		    Component prevColumns = new Panel();

			foreach (BindPropertyInfo propertyInfo in properties)
			{
				// Properties get a type-specific editor from InitializeGridColumn plus a caption
				// and a unique name.
				if (propertyInfo.MemberType == MemberTypes.Property)
				{
					view.Columns.Add();
					GridColumn column = view.Columns[index];
					InitializeGridColumn(prevColumns, column, propertyInfo);
					SetColumnCaptionAndName(column, propertyInfo, index);
				}
				else if (propertyInfo.MemberType == MemberTypes.Method)
				{
					view.Columns.Add();
					GridColumn column = view.Columns[index];
					SetColumnName(column, index);
					column.OptionsColumn.ReadOnly = true;
					column.OptionsColumn.AllowEdit = false;
					column.Tag = propertyInfo;
					column.UnboundType = UnboundColumnType.Object;
					column.ColumnEdit = new RepositoryItemHyperLinkEdit();
					column.ColumnEdit.AppearanceFocused.ForeColor = Color.White;
					column.AppearanceCell.BackColor = Color.White; 
					BindSupport.Bind(prevColumns, column, type, propertyInfo.Name, BindingType.Label);
				}
				index++;
			}

			// These handlers are removed again in Dispose and grid_ViewRemoved, and the two lists
			// of handlers must stay in step.
			view.FocusedRowChanged += gridView_FocusedRowChanged;
			view.CustomUnboundColumnData += gridView_CustomUnboundColumnData;
			view.CustomDrawCell += gridView_CustomDrawCell;
			view.CustomColumnDisplayText += gridView_CustomColumnDisplayText;
			view.CustomRowCellEditForEditing += gridView_CustomRowCellEditForEditing;
			view.MouseDown += gridView_MouseDown;
			view.MouseMove += gridView_MouseMove;
			view.MouseUp += gridView_MouseUp;
			view.ShowingEditor += gridView_ShowingEditor;
			view.MouseLeave += gridView_LostFocus;
			view.LostFocus += gridView_LostFocus;
			grid.ViewRegistered += grid_ViewRegistered;
			grid.ViewRemoved += grid_ViewRemoved;
            BindSupport.Assign(prevColumns, new object());
		}

		/// <summary>
		/// Mirrors the subscriptions made in grid_ViewRegistered, so a removed view no longer calls
		/// back into this binding.
		/// </summary>
		private void grid_ViewRemoved(object sender, ViewOperationEventArgs e)
		{
			var view = (GridView)e.View;
			view.FocusedRowChanged -= gridView_FocusedRowChanged;
			view.CustomUnboundColumnData -= gridView_CustomUnboundColumnData;
			view.CustomColumnDisplayText -= gridView_CustomColumnDisplayText;
			view.CustomRowCellEditForEditing -= gridView_CustomRowCellEditForEditing;
			view.CustomDrawCell -= gridView_CustomDrawCell;
			view.MouseDown -= gridView_MouseDown;
			view.MouseMove -= gridView_MouseMove;
			view.MouseUp -= gridView_MouseUp;
			view.ShowingEditor -= gridView_ShowingEditor;
			view.MouseLeave -= gridView_LostFocus;
			view.LostFocus -= gridView_LostFocus;
		}

		/// <summary>
		/// Chooses the repository editor and unbound type from the property's value type, then
		/// applies the settings shared by all columns. The branches are checked in order, so for
		/// example a bool property always gets a check box; a property with a domain then replaces
		/// whatever editor was chosen with a combo box. The caption set here is replaced by
		/// SetColumnCaptionAndName in every caller.
		/// </summary>
		private  void InitializeGridColumn(Component gridColumnsComponent, GridColumn column, BindPropertyInfo propertyInfo)
		{
			var valueType = propertyInfo.PropertyType;
			// Properties with a UnitAttribute are bound as label plus unit; all others are bound
			// as plain values.
			var bindingType = propertyInfo.HasAttribute<Units.UnitAttribute>() ? BindingType.LabelAndUnit : BindingType.Value;
			BindSupport.Bind(gridColumnsComponent, column, propertyInfo, bindingType);

			// A property whose PropertyOrderAttribute has a primary rank of 0 is pinned to the
			// left, so it stays visible while scrolling sideways.
			if (Attribute.IsDefined(propertyInfo, typeof(PropertyOrderAttribute)) &&
				((PropertyOrderAttribute)Attribute.GetCustomAttribute(propertyInfo, typeof(PropertyOrderAttribute))).PrimaryRank == 0)
			{
				column.Fixed = FixedStyle.Left;
			}

			// Nullable bool allows the grayed third state; check changes post the editor at once
			// through GridViewRepositoryItemChanged, so the value is stored without leaving the
			// cell.
			if (valueType == typeof(bool) || valueType == typeof(bool?))
			{
				column.UnboundType = UnboundColumnType.Boolean;
				column.ColumnEdit = new RepositoryItemCheckEdit();
				if (Attribute.IsDefined(propertyInfo, typeof(RadioAttribute)))
				{
					((RepositoryItemCheckEdit) column.ColumnEdit).CheckStyle = CheckStyles.Standard;
				}
				((RepositoryItemCheckEdit)column.ColumnEdit).AllowGrayed = propertyInfo.PropertyType== typeof(bool?);
				((RepositoryItemCheckEdit)column.ColumnEdit).CheckStateChanged += GridViewRepositoryItemChanged;
				((RepositoryItemCheckEdit)column.ColumnEdit).CheckedChanged += GridViewRepositoryItemChanged;
			}
			else if (valueType == typeof(Color))
			{
				column.UnboundType = UnboundColumnType.Object;
				column.ColumnEdit = new RepositoryItemColorEdit();
				((RepositoryItemColorEdit) column.ColumnEdit).ColorAlignment = HorzAlignment.Center;
				column.ColumnEdit.EditValueChanged += GridViewRepositoryItemChanged;
			}
			else if (valueType == typeof(Image))
			{
				column.UnboundType = UnboundColumnType.Object;
				column.ColumnEdit = new RepositoryItemPictureEdit();
			}
			else if (valueType == typeof(FileInfo) || valueType == typeof(DirectoryInfo) || valueType == typeof(FileSystemInfo))
			{
				column.UnboundType = UnboundColumnType.Object;
				column.ColumnEdit = new RepositoryItemButtonEdit();
				// The button column is at least 300 pixels wide, and its browse button is handled
				// by BindSupport_ButtonPressed.
				column.MinWidth = 300; // make sure string and button are nicely presented
				((RepositoryItemButtonEdit)column.ColumnEdit).TextEditStyle = TextEditStyles.Standard;
				((RepositoryItemButtonEdit) column.ColumnEdit).ButtonPressed += BindSupport_ButtonPressed;
			}
			else if (valueType.IsSubclassOf(typeof(Enum)) || valueType == typeof(Enum))
			{
				column.UnboundType = UnboundColumnType.Object;
				// Enum values are picked from a drop-down without typing; the displayed items are
				// DisplayItem wrappers produced by CustomUnboundColumnData.
				column.ColumnEdit = new RepositoryItemComboBox();
				((RepositoryItemComboBox)column.ColumnEdit).TextEditStyle = TextEditStyles.DisableTextEditor;
                column.ColumnEdit.EditValueChanged += GridViewRepositoryItemChanged;
				((RepositoryItemComboBox)column.ColumnEdit).ShowDropDown = ShowDropDown.SingleClick;
			}
			else if (valueType == typeof(int) || valueType == typeof(int?)) {
				column.UnboundType = UnboundColumnType.Integer;
				// Integers use a spin edit with its buttons removed and the mouse wheel disabled,
				// so scrolling the grid cannot change values by accident.
				column.ColumnEdit = new RepositoryItemSpinEdit();
				((RepositoryItemSpinEdit)column.ColumnEdit).Buttons.Clear(); //Get rid of spin edit Buttons 
				((RepositoryItemSpinEdit)column.ColumnEdit).AllowMouseWheel = false; // Deactivates scroll values
				((RepositoryItemSpinEdit) column.ColumnEdit).AllowNullInput = propertyInfo.AllowNullInput() ? DefaultBoolean.True : DefaultBoolean.False;
			}
			else if (valueType == typeof(double) || valueType == typeof(double?)) {
				// Exponential ("E") or general ("G") formats cannot be expressed as a spin mask,
				// so such doubles are edited as right-aligned text using that format; for example
				// a format of "E3" takes this branch, while "0.00" falls to the spin edit below.
				if (propertyInfo.GetFormat().ToUpper().StartsWith("E") || propertyInfo.GetFormat().ToUpper().StartsWith("G"))
				{
					column.UnboundType = UnboundColumnType.String;
					column.ColumnEdit = new RepositoryItemTextEdit();
					column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
					column.ColumnEdit.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
					column.ColumnEdit.EditFormat.FormatType = FormatType.Custom;
					column.ColumnEdit.EditFormat.FormatString = propertyInfo.GetFormat();
				}
				else
				{
					// Other doubles use a spin edit whose mask GridControlBinding_EditValueChanged
					// updates as the value changes.
					column.UnboundType = UnboundColumnType.Decimal;
					column.ColumnEdit = new RepositoryItemSpinEdit();
					column.ColumnEdit.EditValueChanged += GridControlBinding_EditValueChanged;
					((RepositoryItemSpinEdit) column.ColumnEdit).Buttons.Clear(); //Get rid of spin edit Buttons 
					((RepositoryItemSpinEdit) column.ColumnEdit).AllowMouseWheel = false; // Deactivates scroll values
					((RepositoryItemSpinEdit) column.ColumnEdit).AllowNullInput = propertyInfo.AllowNullInput() ? DefaultBoolean.True : DefaultBoolean.False;
				}
			}
			else if (valueType == typeof(DateTime) || valueType == typeof(DateTime?))
			{
				column.UnboundType = UnboundColumnType.DateTime;
				column.ColumnEdit = new RepositoryItemDateEdit();
				((RepositoryItemDateEdit) column.ColumnEdit).AllowNullInput = propertyInfo.AllowNullInput() ? DefaultBoolean.True : DefaultBoolean.False;
			}
			else if (valueType == typeof(string))
			{
				column.UnboundType = UnboundColumnType.String;
				column.AppearanceCell.TextOptions.WordWrap = WordWrap.NoWrap;
				// A format of "memo", in any letter case, selects a multi-line memo editor.
				if (propertyInfo.GetFormat().ToLower().Equals("memo"))
				{
					column.AppearanceCell.TextOptions.WordWrap = WordWrap.NoWrap;
					column.ColumnEdit = new RepositoryItemMemoEdit();
				}
				else
				{
					column.ColumnEdit = new RepositoryItemTextEdit();
				}
			}
			else if (BindSupport.GetPopupControl(propertyInfo.PropertyType) != null) 
			{
				// Associated-property types may be shown as formatted text by GetAssociatedValue,
				// so their unbound type is string.
				if (propertyInfo.PropertyType.GetInterface(typeof(IAssociatedProperty).FullName) != null)
				{
					column.UnboundType = UnboundColumnType.String;
				}
				else
				{
					column.UnboundType = UnboundColumnType.Object;
				}
				column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
				column.ColumnEdit = new RepositoryItemPopupContainerEdit();
				column.ColumnEdit.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
				// Each column gets its own popup container holding the control that BindSupport
				// supplies for the property type.
				var popupContainerControl = new PopupContainerControl();
				((RepositoryItemPopupContainerEdit)column.ColumnEdit).PopupControl = popupContainerControl;
				SetPopupContainerProperties(popupContainerControl);
				var popupControl = BindSupport.GetPopupControl(propertyInfo.PropertyType);
				popupContainerControl.Controls.Add(popupControl);
			}
			else
			{
				column.UnboundType = UnboundColumnType.Object;
				column.ColumnEdit = new RepositoryItemComboBox();
				((RepositoryItemComboBox) column.ColumnEdit).TextEditStyle = TextEditStyles.DisableTextEditor;
                column.ColumnEdit.EditValueChanged += GridViewRepositoryItemChanged;
				((RepositoryItemComboBox) column.ColumnEdit).ShowDropDown = ShowDropDown.SingleClick;
			}
			// A domain always wins: the editor becomes a combo box filled from the row's domain in
			// gridView_MouseDown. String values are posted on close-up, others on each value
			// change.
			if (propertyInfo.HasDomain)
			{
				column.ColumnEdit = new RepositoryItemComboBox();
				if (valueType == typeof(string))
				{
					column.UnboundType = UnboundColumnType.String;
					((RepositoryItemComboBox)column.ColumnEdit).TextEditStyle = TextEditStyles.DisableTextEditor;
					((RepositoryItemComboBox)column.ColumnEdit).CloseUp += GridViewRepositoryItemChanged;
				}
				else
				{
					column.UnboundType = UnboundColumnType.Object;
					((RepositoryItemComboBox)column.ColumnEdit).TextEditStyle = TextEditStyles.DisableTextEditor;
                    column.ColumnEdit.EditValueChanged += GridViewRepositoryItemChanged;
				}
				((RepositoryItemComboBox) column.ColumnEdit).MouseDown += gridView_MouseDown;
				((RepositoryItemComboBox)column.ColumnEdit).ShowDropDown = ShowDropDown.SingleClick;
			}
			column.Visible = true;
			column.Caption = "Caption" + "\n" + "[]";
			// Integer, decimal and double columns use the property's format for display, and a
			// spin edit also uses it as its edit mask.
			if (column.UnboundType == UnboundColumnType.Integer ||
				column.UnboundType == UnboundColumnType.Decimal ||
				valueType == typeof(double) || valueType == typeof(double?))
			{
				column.DisplayFormat.FormatType = FormatType.Custom;
				column.DisplayFormat.FormatString = propertyInfo.GetFormat();

				if (column.ColumnEdit is RepositoryItemSpinEdit repositoryItemSpinEdit)
				{
					repositoryItemSpinEdit.EditMask = propertyInfo.GetFormat();
					repositoryItemSpinEdit.Mask.UseMaskAsDisplayFormat = true;
				}
			}
			// The editor's tag carries the bind property, which is read back in
			// GridControlBinding_EditValueChanged.
			if (column.ColumnEdit != null)
				column.ColumnEdit.Tag = propertyInfo;
			// Sorting is offered only for property types that implement IComparable.
			column.OptionsColumn.AllowSort = typeof(IComparable).IsAssignableFrom(propertyInfo.PropertyType) ? DefaultBoolean.True : DefaultBoolean.False;
			column.OptionsColumn.AllowMove = true;
			// Memo columns stay editable even when the property is disabled;
			// gridView_ShowingEditor then opens them read-only instead of cancelling, so the text
			// can still be viewed.
			column.OptionsColumn.AllowEdit = propertyInfo.IsEnabled() || column.ColumnEdit is RepositoryItemMemoEdit;
			column.AppearanceHeader.TextOptions.WordWrap = WordWrap.Default;
			column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
			column.AppearanceHeader.TextOptions.VAlignment = VertAlignment.Center;
			column.AppearanceHeader.Options.UseTextOptions = true;
			column.Tag = propertyInfo;
			// Columns marked with GroupAttribute group the rows (group index 1); all others are
			// ungrouped (-1).
			column.GroupIndex = Attribute.IsDefined(propertyInfo, typeof(GroupAttribute)) ? 1 : -1;
		}

		/// <summary>
		/// Keeps a double spin edit's mask in step with its value, since the property may format
		/// different ranges differently. Once the mask changes, the caret position is put back to
		/// where it was before the change.
		/// </summary>
		private void GridControlBinding_EditValueChanged(object sender, EventArgs e)
		{

			var spinEdit = (SpinEdit) sender;
			var tag = spinEdit.Tag;
			if (tag is RepositoryItem item &&
				item.Tag is BindPropertyInfo propertyInfo)
			{
				var format = propertyInfo.GetFormatForValue(Convert.ToDouble(spinEdit.Value));
				if (format != spinEdit.Properties.EditMask)
				{
					var oldSelectStart = spinEdit.SelectionStart;
					spinEdit.Properties.EditMask = format;
					if (oldSelectStart >= 0)
						spinEdit.SelectionStart = oldSelectStart;
				}
			}
		}

		/// <summary>
		/// The popup sizes itself to its content, has no close button or resize grip, and closes
		/// when it loses focus or the user clicks outside it.
		/// </summary>
		private static void SetPopupContainerProperties(PopupContainerControl popupContainerControl)
		{
			popupContainerControl.AutoSize = true;
			popupContainerControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			popupContainerControl.PopupContainerProperties.ShowPopupCloseButton = false;
			popupContainerControl.PopupContainerProperties.PopupSizeable = false;
			popupContainerControl.PopupContainerProperties.CloseOnLostFocus = true;
			popupContainerControl.PopupContainerProperties.CloseOnOuterMouseClick = true;
		}

		/// <summary>
		/// Views added later are bound by matching each existing column's field name to a property
		/// of the element type; the field name is then replaced by the column's own name so the column becomes unbound.
		/// </summary>
		private void grid_ViewRegistered(object sender, ViewOperationEventArgs e)
		{
		    // Fresh container passed to BindSupport for the columns of this view.
		    Component prevColumns = new Panel();
			var view = (GridView) e.View;
			if (view.DataSource is IList list)
			{
				// Element type comes from the list's generic argument, else from the first item's
				// type; with neither, the columns are left unchanged but the handlers below are
				// still hooked.
				Type type = null;
				if (view.DataSource.GetType().IsGenericType)
				{
					type = view.DataSource.GetType().GetGenericArguments()[0];
				}
				else if (list.Count > 0)
				{
					type = list[0].GetType();
				}
				if (type != null)
				{
					foreach (GridColumn gridColumn in view.Columns)
					{
						PropertyInfo info = type.GetProperty(gridColumn.FieldName);
						gridColumn.FieldName = null;
						var bindInfo = new BindPropertyInfo(info);
						InitializeGridColumn(prevColumns, gridColumn, bindInfo);
						SetColumnCaptionAndName(gridColumn, bindInfo, view.Columns.IndexOf(gridColumn));
					}
				}
			}
			view.FocusedRowChanged += gridView_FocusedRowChanged;
			view.CustomUnboundColumnData += gridView_CustomUnboundColumnData;
			view.CustomDrawCell += gridView_CustomDrawCell;
			view.CustomColumnDisplayText += gridView_CustomColumnDisplayText;
			view.CustomRowCellEditForEditing += gridView_CustomRowCellEditForEditing;
			view.MouseDown += gridView_MouseDown;
			view.MouseMove += gridView_MouseMove;
			view.MouseUp += gridView_MouseUp;
			view.ShowingEditor += gridView_ShowingEditor;
			view.MouseLeave += gridView_LostFocus;
			view.LostFocus += gridView_LostFocus;
            BindSupport.Assign(prevColumns, new object());
		}


		/// <summary>
		/// Browse button of a file or directory column: the sender is the editor hosted in the
		/// grid, so its parent is the grid. The row is found by the data controller's current list
		/// index, edited by EditFileInfo and then shown again through Refresh.
		/// </summary>
		private void BindSupport_ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			var view = (GridView)((GridControl)((Control)sender).Parent).Views[0];
			var bindProperty = (BindPropertyInfo)view.FocusedColumn.Tag;
			var uiObject = ((IList)view.GridControl.DataSource)[view.DataController.CurrentListSourceIndex];
			EditFileInfo(uiObject, bindProperty);
			Refresh();
		}

		/// <summary>
		/// Publishes the last edited row once focus moves to another row, then clears it so that
		/// each edit is published only once.
		/// </summary>
		private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			if (editObject != null)
			{                
                DataEventPublisher.AfterObjectChange(editObject);
				editObject = null;
			}
		}

		/// <summary>
		/// When a repository item that manages its own value and an editor is hosted in the grid we need to post the editor.
		/// </summary>
		/// <param name="sender">The repository item</param>
		/// <param name="e">The event arguments.</param>
		private void GridViewRepositoryItemChanged(object sender, EventArgs e)
		{
			// Posting pushes the editor's value into CustomUnboundColumnData's set path right
			// away; editors not hosted directly in a GridControl are ignored.
			if (sender is Control control && control.Parent is GridControl gridControl)
				gridControl.Views[0].PostEditor();
		}

		/// <summary>
		/// Paints cells for data rows only; negative handles, such as group rows, are left to the
		/// grid. A cell whose property is hidden for that row is filled light gray and marked
		/// handled, so no value is drawn. Cells of selected rows keep the grid's selection colors,
		/// and all others get the property's own colors.
		/// </summary>
		private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			if (e.RowHandle < 0)
				return;

			var view = (GridView)sender;
			var sourceList = (IList)view.DataSource;
			var bindProperty = (BindPropertyInfo)e.Column.Tag;
			if (sourceList.Count <= e.RowHandle)
				return; // This may happen as the rowcount of the view is the maximum amount of rows, not
						// the amount of rows returned on filtering. Only for grids (i.e. not lists) as the IList API does this correctly
			var selection = sourceList[view.GetDataSourceRowIndex(e.RowHandle)];
			if (!bindProperty.IsVisible(selection))
			{
				e.Graphics.FillRectangle(Brushes.LightGray, e.Bounds);
				e.Handled = true;
				return;
			}
			var focused = false;
			foreach (var selectedRow in view.GetSelectedRows())
			{
				if (selectedRow == e.RowHandle)
					focused = true;
			}
			if (!focused)
				SetCellColors(selection, bindProperty, e);
		}

		/// <summary>
		/// Decides for each cell whether the editor may open. A cell is editable when the column
		/// allows editing, the property is enabled and visible for that row, and, unless
		/// BindSupport.enabledAll is set, the property's impact is not Hydraulic. Memo cells open
		/// read-only instead of being cancelled.
		/// </summary>
		private void gridView_ShowingEditor(object sender, CancelEventArgs e)
		{
			var view = (GridView)sender;
			var sourceList = (IList)view.DataSource;
			var bindProperty = (BindPropertyInfo)view.FocusedColumn.Tag;
			if (view.FocusedRowHandle >= 0)
			{
				var selection = sourceList[view.GetDataSourceRowIndex(view.FocusedRowHandle)];
				var visible = bindProperty.IsVisible(selection);
				var enabled = view.FocusedColumn.OptionsColumn.AllowEdit &&
				              bindProperty.IsEnabled(selection);
				if (!BindSupport.enabledAll)
				{
					if (bindProperty.GetImpact() == Impact.Hydraulic)
					{
						enabled = false;
					}
				}
				if (!enabled || !visible)
				{
					if (view.FocusedColumn.ColumnEdit is RepositoryItemMemoEdit)
					{
						view.FocusedColumn.ColumnEdit.ReadOnly = true;
					}
					else
					{
						e.Cancel = true;
					}
				}
				else
				{
					// The repository item is shared by every row of the column, so a read-only
					// flag left by an earlier disabled cell must be cleared here.
					view.FocusedColumn.ColumnEdit.ReadOnly = false;
				}
			}
		}

		/// <summary>
		/// Supplies and stores every cell value, since all columns are unbound. Property columns
		/// read through GetUserValue and write through SetUserValue after converting the editor
		/// value; method columns only return the method's label.
		/// </summary>
		private void gridView_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
		{
			if (e.Column.Tag is BindPropertyInfo && ((BindPropertyInfo)e.Column.Tag).MemberType == MemberTypes.Property)
			{
				var sourceList = (IList)((GridView)sender).DataSource;
				if (sourceList != null)
				{
					var bindProperty = (BindPropertyInfo)e.Column.Tag;
					var row = sourceList[e.ListSourceRowIndex];

					if (e.IsGetData)
					{
						// A hidden property leaves e.Value unset, so the cell shows nothing, and
						// gridView_CustomDrawCell grays it out.
						if (bindProperty.IsVisible(row))
						{
							object userValue = bindProperty.GetUserValue(row);
							if (e.Column.RealColumnEdit is RepositoryItemPopupContainerEdit)
							{
								if (userValue is IAssociatedProperty dataWithAssociatedProperty)
								{
									userValue = GetAssociatedValue(dataWithAssociatedProperty, row, userValue);
								}
							}

							// Enums are wrapped as DisplayItem so they match the combo items, file
							// system entries become text for the button edit, and NaN becomes null
							// so the cell shows blank.
							if (userValue is Enum value)
							{
								userValue = new DisplayItem(value);
							}

							if (userValue is FileSystemInfo)
								userValue = userValue.ToString();

							if (userValue is double aDouble && double.IsNaN(aDouble))
								userValue = null;

							e.Value = userValue;
							return;
						}
					}
					else if (e.IsSetData)
					{
						// Each write is one undo action with delayed notifications; the finally
						// block ends the delay and then the action, in reverse order of opening,
						// even when a conversion throws.
						try
						{
							UndoRedoManager.Instance.BeginAction(BindSupport.ForceBeginAction);
							Delayed.BeginDelay();
							if (bindProperty.IsEnabled(row))
							{
								var value = e.Value;
								// ok controls whether the converted value is stored; a failed
								// conversion leaves the property unchanged.
								var ok = true;

								if (value is DisplayItem)
								{
									value = ((DisplayItem) value).Value;
								}
								
								var prop = bindProperty.PropertyType;
								// Nullable types are reduced to their underlying type, so for
								// example an int? property is converted as int.
								if (prop.IsGenericType && prop.GetGenericTypeDefinition() == typeof(Nullable<>))
								{
									prop = GetGenericType(prop);
								}

								if (prop == typeof(FileInfo))
								{
									value = string.IsNullOrEmpty(value.ToString())? null : new FileInfo(value.ToString());
								}
								else if (prop == typeof(DirectoryInfo))
								{
									value = string.IsNullOrEmpty(value.ToString()) ? null : new DirectoryInfo(value.ToString());
								}
								else if (prop == typeof(Color) && value is string)
								{
									// Text colors are taken either as "R;G;B" or as a color name;
									// for example "255;0;0" gives FromArgb(255, 0, 0), and "Red"
									// goes to Color.FromName.
									var colorString = (string) value;
									if (colorString.Contains(";"))
									{
										var split = colorString.Split(';');
										value = Color.FromArgb(Convert.ToInt32(split[0]),
											                   Convert.ToInt32(split[1]), Convert.ToInt32(split[2]));
									}
									else
									{
										value = Color.FromName(colorString);
									}
								}

								else if (prop == typeof(FileSystemInfo))
								{
									// Empty text clears the value; text containing a dot is taken
									// as a file and anything else as a directory, so "report.txt"
									// gives a FileInfo and "data" a DirectoryInfo.
									if (string.IsNullOrEmpty(value.ToString()))
									{
										value = null;
									}
									else if (value.ToString().Contains("."))
									{
										value = new FileInfo(value.ToString());
									}
									else
									{
										value = new DirectoryInfo(value.ToString());
									}
								}
								else if (prop.IsSubclassOf(typeof(Enum)) && value is string)
								{
									// Text is matched without regard to case against each enum
									// name and each DisplayItem caption; with no match ok stays
									// false and nothing is stored.
									var useValue = ((string)value).ToLower();
									ok = false;
									foreach (var lower in Enum.GetValues(prop))
									{
										if (useValue.Equals(lower.ToString().ToLower()))
										{
											value = lower;
											ok = true;
											break;
										}
										if (useValue.Equals(new DisplayItem((Enum)lower).ToString().ToLower()))
										{
											value = lower;
											ok = true;
											break;
										}
									}
								}
                                else if(prop == typeof(double) && value is string && string.IsNullOrWhiteSpace(value.ToString()))
                                {
                                    // Blank text for a double stores NaN, which the get path then
                                    // shows as an empty cell.
                                    value = double.NaN;
                                }
								else if (prop == typeof(double) && value is string)
								{
									if (HasValidNumericValue((string) value))
										value = GetNumericValue((string) value);
									else
										ok = false;
								}
								else
								{
									// Converts between primitive types or to DateTime when the
									// types differ; for example a long 5 from the editor becomes
									// an int 5 for an int property.
									if (value != null && !value.GetType().Equals(prop) && !prop.IsInstanceOfType(value) && (prop.IsPrimitive || prop.Equals(typeof(DateTime))))
									{
										// convert to primitive -> needed for int32 <-> int64 etc
										value = Convert.ChangeType(value, prop);
									}
									else if (bindProperty.AllowNullInput() && value == null)
									{
										ok = true;
									}
									else
									{
										// IParse values parse the text into the existing object
										// returned by GetValue; ok is false so the property itself
										// is not reassigned afterwards.
										if (value is string && typeof(IParse).IsAssignableFrom(prop))
										{
											var p = (IParse) bindProperty.GetValue(row, null);
											p?.TryParse((string) value);
											ok = false;
										}
										else if (!prop.IsInstanceOfType(value))
										{
											ok = false;
										}
									}
								}

								// A null for a double property that allows empty input is stored
								// as NaN.
								if (bindProperty.AllowNullInput() && bindProperty.PropertyType == typeof(double) && value == null)
								{
									value = double.NaN;
								}

								if (ok && bindProperty.IsVisible(row) && bindProperty.IsEnabled(row))
								{
									bindProperty.SetUserValue(row, value);
								}
								// Set for every enabled row, so gridView_FocusedRowChanged
								// publishes the row even when the value was rejected.
								editObject = row; // Even if the field was not set, make sure the editObject is published.
							}
                            // Published for every write, including writes to rows where the
                            // property is disabled.
                            DataEventPublisher.Changed(row, bindProperty.Name);
						}
						finally
						{
							Delayed.EndDelay();
							UndoRedoManager.Instance.EndAction();
						}
					}
				}
			}
			else
			{
				var sourceList = (IList)((GridView)sender).DataSource;
				var bindProperty = (BindPropertyInfo)e.Column.Tag;
				// The list index can exceed the list count after filtering, so a null row is
				// passed to GetLabel in that case.
				var row = e.ListSourceRowIndex < sourceList.Count ? sourceList[e.ListSourceRowIndex] : null; // Can be larger after filtering
				if (e.IsGetData)
				{
					e.Value = bindProperty.GetLabel(row);
				}
			}
		}

		/// <summary>
		/// Replaces a cell's value with that of its associated property when
		/// IsAssociatedPropertyVisible allows it. Non-double values are returned as they are, and
		/// doubles are turned into text with the format chosen for that value and row; for example
		/// 0.5 with a format of "0.00" gives "0.50". Otherwise the original cell value is returned.
		/// </summary>
		private object GetAssociatedValue(IAssociatedProperty dataWithAssociatedProperty, object source, object currentColumnUserData)
		{
			Reflection.BindPropertyInfo linkedBindPropInfo = dataWithAssociatedProperty.GetAssociatedPropertyInfo();
			if (IsAssociatedPropertyVisible(source, linkedBindPropInfo))
			{
				currentColumnUserData = linkedBindPropInfo.GetUserValue(source);
				if (linkedBindPropInfo.PropertyType != typeof(double))
				{
					return currentColumnUserData;
				}
				var associatedCurrentColumnUserData = (double)currentColumnUserData;
			    var formatRule = linkedBindPropInfo.GetFormatForValue(associatedCurrentColumnUserData, source);
			    currentColumnUserData = associatedCurrentColumnUserData.ToString(formatRule);
			}
			return currentColumnUserData;
		}

		/// <summary>
		/// Returns the list item for a row handle, or null when there is no list or the handle or
		/// the derived data index falls outside the list.
		/// </summary>
		private object GetRowSource(int rowHandle)
		{
			var sourceList = ((GridView) gridControl.Views[0]).DataSource as IList;
			if (sourceList != null && rowHandle >= 0 && rowHandle < sourceList.Count)
			{
				int rowSourceIndex = gridView.GetDataSourceRowIndex(rowHandle);
				if (rowSourceIndex >= 0 && rowSourceIndex < sourceList.Count)
				{
					var container = sourceList[rowSourceIndex];
					return container;
				}
			}
			return null;
		}

		/// <summary>
		/// Sets the spin editor's mask from the cell's current double value just before editing, so
		/// editing begins in the format that value displays with.
		/// </summary>
		private void gridView_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
		{
			if (e.RepositoryItem is RepositoryItemSpinEdit repository && e.CellValue is double num)
			{
				var format = ((BindPropertyInfo)e.Column.Tag).GetFormatForValue(Convert.ToDouble(num), GetRowSource(e.RowHandle));
				repository.EditMask = format;
			}
		}

		/// <summary>
		/// Formats each double in the format chosen for that value and row, and also writes that
		/// format onto the column's shared spin editor mask.
		/// </summary>
		private void gridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{
			if (e.Column.ColumnEdit is RepositoryItemSpinEdit repository && e.Value is double num)
			{
				var format = ((BindPropertyInfo)e.Column.Tag).GetFormatForValue(Convert.ToDouble(num), GetRowSource(e.ListSourceRowIndex));
				repository.EditMask = format;
				e.DisplayText = ((double)e.Value).ToString(format);
			}
		}

		/// <summary>
		/// Gives single-click behavior to the special cell editors. The sender is either the view
		/// or a domain combo box; a combo box click is first translated to grid coordinates.
		/// Ctrl-clicks are left to the grid so multi-selection keeps working.
		/// </summary>
		private void gridView_MouseDown(object sender, MouseEventArgs e)
		{
			if ((Control.ModifierKeys & Keys.Control) == Keys.Control) 
                return;
			// Double click etc on combobox is not passed
			var p = e.Location;
			var self = sender as GridView;
			bool fromGridView = self != null;
			if (self == null)
			{ // combobox is someother grid, do some translations
				self = (GridView)gridControl.Views[0];
				var screenP = ((ComboBoxEdit)sender).PointToScreen(p);
				p = gridControl.PointToClient(screenP);
			}
			var hi = self.CalcHitInfo(p);
			if (hi.InRowCell)
			{
				// Data index of the clicked row; each branch checks it against the list count
				// before reading the row.
				var sourceHandle = self.GetDataSourceRowIndex(hi.RowHandle);

				// If user is clicking on enum column, do the drop down manually (similar to single click editing)
				if (hi.Column.RealColumnEdit is RepositoryItemComboBox)
				{
					self.FocusedRowHandle = hi.RowHandle;
					self.FocusedColumn = hi.Column;
					self.ShowEditor();
					RaiseLeave();
					var bindProperty = (BindPropertyInfo)hi.Column.Tag;
					var sourceList = (IList)self.DataSource;
					ICollection domain = null;
					if (sourceHandle >= 0 && sourceHandle < sourceList.Count)
					{
						var row = sourceList[sourceHandle];
						object owner = null;
						// The combo's items are refilled from this row's domain on every click,
						// since rows may offer different choices.
						domain = BindSupport.GetDomain(row, bindProperty, ref owner);
						if (domain != null)
						{
							((RepositoryItemComboBox)hi.Column.RealColumnEdit).Items.Clear();
							((RepositoryItemComboBox)hi.Column.RealColumnEdit).Items.AddRange(domain);
						}
					}
					if (self.ActiveEditor is ComboBoxEdit cbe)
					{
						var vi = (ButtonEditViewInfo)cbe.GetViewInfo();
						var gvi = (GridViewInfo)self.GetViewInfo();
						// The drop-down button occupies the right edge of the cell, as wide as the
						// editor's right buttons; for example a cell at X 100 with width 200 and a
						// 20-pixel button gives a button area from X 280 to 300.
						var b = new Rectangle(gvi.GetGridCellInfo(hi).Bounds.X +
							   gvi.GetGridCellInfo(hi).Bounds.Width - vi.RightButtons.Width,
							gvi.GetGridCellInfo(hi).Bounds.Y,
							vi.RightButtons.Width,
							gvi.GetGridCellInfo(hi).Bounds.Height);
						// A click on the button opens the drop-down and marks the mouse event
						// handled; a click elsewhere closes the editor again.
						if (b.X <= p.X && (b.X + b.Width) >= p.X)
						{  // press on button "have to translate relative point"
							var combo = fromGridView ? self.ActiveEditor as ComboBoxEdit :
								sender as ComboBoxEdit;
							if (!fromGridView)
							{
								self.CloseEditor();
							}
							if (domain != null)
							{
								combo.Properties.Items.Clear();
								combo.Properties.Items.AddRange(domain);
							}
							combo.ShowPopup();
							DXMouseEventArgs.GetMouseArgs(e).Handled = true;
						}
						else
						{
							self.CloseEditor();
						}
					}
				}
				else if (hi.Column.RealColumnEdit is RepositoryItemCheckEdit)
				{
					self.FocusedRowHandle = hi.RowHandle;
					self.FocusedColumn = hi.Column;
					self.ShowEditor();
					var radioCheckBox = self.ActiveEditor as CheckEdit;
					if (radioCheckBox != null)
					{
						// Is pressing the button outside the selection, clear selection -- make it more clear that this row will receive focus and will be edited
						if (!(self.IsCellSelected(hi.RowHandle, hi.Column)))
						{
							self.ClearSelection();
							self.SelectCell(hi.RowHandle, hi.Column);
							extendingSelection = true;
						}
						else
						{
							self.UnselectCell(hi.RowHandle, hi.Column);
						}

						if (radioCheckBox.Properties.AllowGrayed)
						{
							// Three-state boxes cycle Checked to Unchecked to Indeterminate and
							// back to Checked; two-state boxes just toggle.
							switch (radioCheckBox.CheckState)
							{
								case CheckState.Checked:
									radioCheckBox.CheckState = CheckState.Unchecked;
									break;
								case CheckState.Unchecked:
									radioCheckBox.CheckState = CheckState.Indeterminate;
									break;
								case CheckState.Indeterminate:
									radioCheckBox.CheckState = CheckState.Checked;
									break;
							}
						}
						else
						{
							radioCheckBox.Checked = !radioCheckBox.Checked;
						}

						// Closing the editor posts the toggled value through
						// CustomUnboundColumnData.
						self.CloseEditor();
					}
					DXMouseEventArgs.GetMouseArgs(e).Handled = true;
				}
				else if (hi.Column.RealColumnEdit is RepositoryItemHyperLinkEdit)
				{
					// this edit is used for for methods in a property grid (style button)
					RaiseLeave();
					var bindProperty = (BindPropertyInfo)hi.Column.Tag;
					var sourceList = (IList)self.DataSource;
					if (sourceHandle >= 0 && sourceHandle < sourceList.Count)
					{
						var row = sourceList[sourceHandle];
						// The method runs as one undo action with delayed notifications, which are
						// ended even if it throws.
						try
						{
							UndoRedoManager.Instance.BeginAction(BindSupport.ForceBeginAction);
							Delayed.BeginDelay();
							bindProperty.Invoke(row);
						}
						finally
						{
							Delayed.EndDelay();
							UndoRedoManager.Instance.EndAction();
						}
					}
				}
				else if (hi.Column.RealColumnEdit is RepositoryItemPopupContainerEdit)
				{
					// this edit is used for those classes that want a custom user interface
					self.FocusedRowHandle = hi.RowHandle;
					self.FocusedColumn = hi.Column;
					self.ShowEditor();
					var bindProperty = (PropertyInfo)hi.Column.Tag;
					var sourceList = (IList)self.DataSource;
					var cellEditor = self.ActiveEditor as PopupContainerEdit;
					if (cellEditor != null && sourceHandle >= 0 && sourceHandle < sourceList.Count)
					{
						var row = sourceList[sourceHandle];
						var value = bindProperty.GetValue(row, null);

						// Ensure we have initialized our editor using Assign
						if (cellEditor.Properties.PopupControl.Controls.Count == 0)
						{
							SetPopupContainerProperties(cellEditor.Properties.PopupControl);
							var popupControl = BindSupport.GetPopupControl(bindProperty.PropertyType);
							cellEditor.Properties.PopupControl.Controls.Add(popupControl);
						}
						BindSupport.Assign(cellEditor.Properties.PopupControl.Controls[0], value);
					}
				}
				else if (hi.Column.RealColumnEdit is RepositoryItemButtonEdit)
				{
					RaiseLeave();
					self.FocusedRowHandle = hi.RowHandle;
					self.FocusedColumn = hi.Column;
					self.ShowEditor();
					// the edit used in grid for the browse button
					if (ButtonPressedInEditor(self, p))
					{
						var bindProperty = (BindPropertyInfo)hi.Column.Tag;
						var sourceList = (IList)self.DataSource;
						if (sourceHandle >= 0 && sourceHandle < sourceList.Count)
						{
							var row = sourceList[sourceHandle];
							if (bindProperty.PropertyType == typeof(FileInfo) ||
								bindProperty.PropertyType == typeof(DirectoryInfo) ||
								bindProperty.PropertyType == typeof(FileSystemInfo))
							{
								EditFileInfo(row, bindProperty);
								self.CloseEditor();
							}
						}
					}
					else
					{
						self.CloseEditor();
					}
				}
				RaiseLeave();
			}
		}

		/// <summary>
		/// Any mouse up ends the drag-selection started on a check box.
		/// </summary>
		private void gridView_MouseUp(object sender, MouseEventArgs e)
		{
			extendingSelection = false;
		}

		/// <summary>
		/// Also handles MouseLeave. When the pointer is outside the grid and the editor holds a
		/// value that differs from the focused cell's value, focus is moved off the row and back to
		/// it, so the grid ends the edit for that row and raises FocusedRowChanged.
		/// </summary>
		private void gridView_LostFocus(object sender, EventArgs e)
		{
			var gridView = sender as GridView;
			if (gridView == null)
				return;
			var pInGrid = false;
			var pLocation = gridView.GridControl.PointToClient(Cursor.Position);

			// check if the mouse cursor is over the grid 
			if (pLocation.X >= gridView.GridControl.Left && pLocation.X <= gridView.GridControl.Left + gridView.GridControl.Width
				&& pLocation.Y >= gridView.GridControl.Top &&
				pLocation.Y <= gridView.GridControl.Top + gridView.GridControl.Height)
			{
				pInGrid = true;
			}

			// A new value is one the editor holds while the focused cell is still null.
			var newValue = gridView.EditingValue != null && gridView.FocusedValue == null;
			if ((!pInGrid && newValue) ||
				(!pInGrid && gridView.EditingValue != null && gridView.EditingValue.ToString() != gridView.FocusedValue.ToString()))
			{
				var sourceHandle = gridView.FocusedRowHandle;
				gridView.FocusedRowHandle = -1;
				gridView.FocusedRowHandle = sourceHandle;
			}
		}

		/// <summary>
		/// While a check-box selection is being dragged, each cell the pointer passes over becomes
		/// focused and selected.
		/// </summary>
		private void gridView_MouseMove(object sender, MouseEventArgs e)
		{
			if (extendingSelection)
			{
				var view = sender as GridView;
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
		/// Returns true when the location lies inside the right-hand button area of the active
		/// button editor's cell, computed as in the combo box branch of gridView_MouseDown; it
		/// returns false when there is no button editor or no cell information.
		/// </summary>
		private static bool ButtonPressedInEditor(GridView view, Point location)
		{
			if (view.ActiveEditor is ButtonEdit cellEditor)
			{
				var hi = view.CalcHitInfo(location);
				var vi = cellEditor.GetViewInfo() as ButtonEditViewInfo;
				var gvi = view.GetViewInfo() as GridViewInfo;
				if (vi != null && gvi != null)
				{
					var gci = gvi.GetGridCellInfo(hi);
					if (gci != null)
					{
						var b = new Rectangle(gci.Bounds.X + gci.Bounds.Width - vi.RightButtons.Width,
							gci.Bounds.Y, vi.RightButtons.Width, gci.Bounds.Height);
						return b.Contains(location); // in button?
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Gives each column the name and field name "Column" followed by its index, for example
		/// "Column3", so each unbound column has a distinct field name; a negative index, as
		/// IndexOf returns for a missing column, leaves the column unchanged.
		/// </summary>
		private void SetColumnName(GridColumn column, int index)
		{
			if (index < 0)
			{
				return;
			}
			column.Name = "Column" + index;
			column.FieldName = "Column" + index;
		}

		/// <summary>
		/// Rebuilds the captions of property columns in the new language; method columns keep their
		/// captions.
		/// </summary>
		private void LocalizationManager_CultureChanged(object sender, EventArgs e)
		{
			foreach (GridColumn column in gridView.Columns)
			{
				if (column.Tag is BindPropertyInfo propertyInfo && propertyInfo.MemberType == MemberTypes.Property)
				{
					column.Caption = GetColumnName(propertyInfo);
				}
			}
		}

		private void SetColumnCaptionAndName(GridColumn column, BindPropertyInfo memberInfo, int index)
		{
		    SetColumnName(column, index);
			column.Caption = GetColumnName(memberInfo);
		}

		/// <summary>
		/// Double properties get their unit on a second header line, for example a label "Length"
		/// with unit "m" gives "Length\nm"; every other type, including double?, shows only the
		/// label.
		/// </summary>
		private string GetColumnName(BindPropertyInfo propertyInfo)
		{
			var labelName = propertyInfo.GetLabel();
			var unitName = propertyInfo.GetUnitString();
			
			if (!(propertyInfo.PropertyType == typeof(double)))
				return labelName;

			return labelName + "\n" + unitName;
		}

		/// <summary>
		/// The background is filled only when the property defines a non-empty back color, and the
		/// fore color is always applied; the event is not marked handled, so the grid still draws
		/// the text on top.
		/// </summary>
		private void SetCellColors(object dataSource, BindPropertyInfo memberInfo, RowCellCustomDrawEventArgs e)
		{
			var foreColor = BindSupport.GetForeColor(null, dataSource, memberInfo);
			var backColor = BindSupport.GetBackColor(null, dataSource, memberInfo);
			if (!backColor.Equals(Color.Empty))
			{
				e.Graphics.FillRectangle(new SolidBrush(backColor), e.Bounds);
			}
			e.Appearance.ForeColor = foreColor;
		}

		/// <summary>
		/// Sizes each column to its content, then widens file and directory columns to at least 300
		/// pixels; for example a best fit of 180 becomes 300, while 350 stays 350.
		/// </summary>
		private void FitColumns()
		{
			var view = ((GridView)gridControl.Views[0]);
			foreach (GridColumn column in view.Columns)
			{
				column.BestFit();
				if (column.Tag is PropertyInfo info &&
					(info.PropertyType == typeof(FileInfo) ||
					 info.PropertyType == typeof(FileSystemInfo) ||
					 info.PropertyType == typeof(DirectoryInfo)))
				{
					column.Width = Math.Max(column.Width, 300);
				}
			}
		}

		/// <summary>
		/// With a registered target, each change restarts the debounce timer instead of updating
		/// the target at once.
		/// </summary>
		private void GridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (selectionComponent != null)
			{
				timer.Stop();
				timer.Start();
			}
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			// Stopped first, so one burst of selection changes results in a single tick; a null
			// selection leaves the target unchanged.
			timer.Stop();
			var selection = GetSelectedOrFocusedObject();
			if (selection != null)
			{
				// Timer is on the GUI thread so Invoke is not required. A BeginInvoke could cause trouble when DataListModified is
				// published from another thread and the timer ticks before the Invoke is executed.
				gridControl.Invoke(new TaskDelegate(RegisterSelectionAssignment), selection);
			}
		}

		/// <summary>
		/// Hands the selected row, or null, to the registered target component through
		/// BindSupport.Assign.
		/// </summary>
		private void RegisterSelectionAssignment(object selection)
		{
			BindSupport.Assign(selectionComponent, selection);
		}

		/// <summary>
		/// Prefers the first selected row, then the focused row if its handle lies between 0 and
		/// RowCount, else returns null.
		/// </summary>
		private object GetSelectedOrFocusedObject()
		{
			if (gridView.SelectedRowsCount > 0)
			{
				var selectedRows = gridView.GetSelectedRows();
				return gridView.GetRow(selectedRows[0]);
			}
			if (gridView.FocusedRowHandle >= 0 && gridView.FocusedRowHandle < gridView.RowCount)
			{
				return gridView.GetRow(gridView.FocusedRowHandle);
			}
			return null;
		}
	}
}
