/*
 * Binds a grid control to a list of domain objects. It builds one unbound column per bindable
 * member of the row type and moves every cell value through the view's unbound-data event: reads
 * apply visibility and formatting, and writes are converted, checked and stored inside an undo
 * action. Initialize builds the columns once. SetValue and Refresh then attach the list, rebuild
 * dictionary-driven dynamic columns from the first row, refit widths and restore focus, scrolling,
 * open editors and selection. Publisher events schedule refreshes when a row or the bound list
 * changes, and mouse handlers open combo, check, link, popup and file-button cells with one click.
 * A 200 ms timer hands the chosen row, optionally converted, to a registered target component.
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
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using DevExpress.Data;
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

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Every handler assumes the grid's first view is a GridView and reaches it through Views[0] or
    /// the cached gridView field.
    /// </summary>
    public class GridControlBinding : ControlBinding
    {
        private readonly GridControl gridControl;
        private readonly GridView gridView;
        /// <summary>
        /// Domain lists read from the first row during the last dynamic-column rebuild; a
        /// modification of any of them triggers another rebuild in
        /// DataEventPublisher_OnDataListModified.
        /// </summary>
        private readonly List<IList> dynamicColumnProviders = new List<IList>();
        /// <summary>
        /// Dictionary-like members of the row type gathered in Initialize; each one expands into
        /// one column per browsable entry of its domain.
        /// </summary>
        private readonly List<BindPropertyInfo> dynamicProperties = new List<BindPropertyInfo>();
        /// <summary>
        /// Set when a list arrives empty or null, so no dynamic columns could be built from a first
        /// row; Refresh clears it once the list has an item to build them from.
        /// </summary>
        private bool dirty;
        /// <summary>
        /// Row last written through the unbound-data event; the change notice for it is published
        /// when focus moves to another row, and then it is cleared.
        /// </summary>
        private object editObject;
        /// <summary>
        /// True from a check-box click that selected a fresh cell until the next mouse-up; while
        /// set, mouse moves add the cells passed over to the selection.
        /// </summary>
        private bool extendingSelection;
        private Type listType;
        /// <summary>
        /// Target that receives the selected row; while it is null, selection changes neither start
        /// the timer nor change anything in UpdateSelection.
        /// </summary>
        private Component selectionComponent;
        private IConverter selectionConverter;
        /// <summary>
        /// Debounces selection changes: every change restarts it, so only the last change within
        /// the 200 ms interval is assigned to the target.
        /// </summary>
        private readonly Timer timer = new Timer();

        /// <summary>
        /// Subscribes to the publisher's data events and to the first view's editor and selection
        /// events; the column-level and view-level handlers are attached later by
        /// InitializeGridControl.
        /// </summary>
        public GridControlBinding(Component component)
            : base(component)
        {
            // The component must be a grid control, or the cast throws.
            gridControl = (GridControl) component;
            gridView = gridControl.Views[0] as GridView;

            Trace.Assert(gridControl.Views.Count > 0,
                         "Hard assumption that GridViewControl.GridControl is used to bind with.");
            Trace.Assert(gridControl.Views[0] is GridView,
                         "Hard assumption that GridViewControl.GridControl is used to bind with.");

            // The publisher events are accessed through the type, so they are static; Dispose must
            // detach them or the publisher keeps this binding reachable.
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            gridView.ShownEditor += GridView_OnShownEditor;
            gridView.SelectionChanged += GridView_SelectionChanged;
            // The timer starts stopped; only GridView_SelectionChanged starts it, and its first
            // tick stops it again.
            timer.Interval = 200;
            timer.Tick += timer_Tick;
            timer.Stop();
        }

        /// <summary>
        /// Rereads the bound list while keeping the user's place: the top row, the focused item, an
        /// open editor and the selection are carried across the refresh.
        /// </summary>
        public override void Refresh()
        {
            // A data source that is not an IList yields null here, and that null replaces it
            // further down because the references differ.
            var value = gridControl.DataSource as IList;

            if (gridControl.Views.Count > 0)
            {
                var view = (GridView) gridControl.Views[0];
                // Starts as true, so any editor other than a popup container is reopened after the
                // refresh; a popup container is reopened only if its popup was showing.
                var popupContainerIsOpen = true;
                var popupContainerEdit = view.ActiveEditor as PopupContainerEdit;
                if (popupContainerEdit != null)
                {
                    popupContainerIsOpen = popupContainerEdit.IsPopupOpen;
                }

                // Dynamic columns are built from the first row, so a list that was empty when
                // assigned waits here until it gains an item.
                if (dirty)
                {
                    //there is no data yet! We need some objects to update dynamic columns, but no object->Force!
                    if (value != null && value.Count > 0)
                    {
                        dirty = false;
                        UpdateDynamicProperties(gridControl, listType, value[0]);
                    }
                }
                // The scroll position, the focused data-source index and the editing state are
                // captured before the rebind so they can be put back afterwards.
                var topRow = view.TopRowIndex;

                // BeginUpdate and EndUpdate bracket the rebind, regrouping and focus changes, so
                // the grid repaints once at the end.
                gridControl.BeginUpdate();
                FormsSupport.UpdateDirtyControls();
                var focusedSourceRowIndex = view.GetFocusedDataSourceRowIndex();
                var isEditing = view.IsEditing;
                // Example: editing a cell whose row is at data-source index 3 gives editorIndex 3;
                // when no editor is open it is -1 and no editor is reopened.
                var editorIndex = isEditing ? view.GetFocusedDataSourceRowIndex() : -1;
                // The list is set again only when it is a different instance. The rows are read
                // again either way, so items added to or removed from the same list show.
                if (!ReferenceEquals(gridControl.DataSource, value))
                {
                    gridControl.DataSource = value;
                }
                gridControl.RefreshDataSource();
                ((GridView) gridControl.Views[0]).ExpandAllGroups();
                // Restoring the top row keeps the visible part of the list where the user left it.
                view.TopRowIndex = topRow;
                if (gridControl.Views.Count > 0)
                {
                    FitColumns();
                }
                // Focus is restored by data-source index, not by row handle, because sorting or
                // grouping can show the same item at another handle; for example, item 4 sorted to
                // the top is mapped back to handle 0.
                if (focusedSourceRowIndex >= 0)
                {
                    var handle = view.GetRowHandle(focusedSourceRowIndex);
                    view.FocusedRowHandle = handle;
                }
                gridControl.EndUpdate();

                // Runs after EndUpdate, so the selection logic sees the final rows and focus.
                UpdateSelection();

                // The saved index is checked against the refreshed list: an editor at index 3 is
                // not reopened when the list now holds only 3 items.
                if (editorIndex >= 0 && editorIndex < ((IList) gridControl.DataSource).Count)
                {
                    var editorHandle = view.GetRowHandle(editorIndex);
                    // The selection is cleared and the row is scrolled into view before the editor
                    // opens again on the same data item.
                    view.ClearSelection();
                    view.MakeRowVisible(editorHandle, false);
                    view.FocusedRowHandle = editorHandle;
                    if (popupContainerIsOpen)
                    {
                        view.ShowEditor();
                    }
                }
            }
        }

        /// <summary>
        /// Uses rootObjectType itself as the row type instead of deriving it from the property
        /// type; columns are built only when the bound property is enumerable.
        /// </summary>
        public override void Initialize(BindPropertyInfo propertyInfo, Type rootObjectType,
                                        params string[] properties)
        {
            var propertyType = propertyInfo.PropertyType;

            if (typeof(IEnumerable).IsAssignableFrom(propertyType))
            {
                var genericType = rootObjectType;
                dynamicProperties.AddRange(PropertyInfoSupport.GetDynamicProperties(genericType));

                InitializeGridControl(gridControl, genericType, properties);
            }

            // Calls the base overload without the root type, after the grid has its columns.
            base.Initialize(propertyInfo, properties);
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            var propertyType = propertyInfo.PropertyType;

            if (typeof(IEnumerable).IsAssignableFrom(propertyType))
            {
                // The row type is obtained from the enumerable property type through
                // GetGenericType.
                var genericType = GetGenericType(propertyType);
                dynamicProperties.AddRange(PropertyInfoSupport.GetDynamicProperties(genericType));

                InitializeGridControl(gridControl, genericType, properties);
            }

            base.Initialize(propertyInfo, properties);
        }

        /// <summary>
        /// The comparison is by reference, so assigning the same list again does nothing and
        /// Refresh is the path for rereading it; a non-null value is treated as an IList.
        /// </summary>
        public override void SetValue(object value)
        {
            if (gridControl.DataSource != value)
            {
                // Dynamic columns need a sample row; without one, dirty defers building them to
                // the next Refresh.
                if (value != null && ((IList) value).Count > 0)
                {
                    UpdateDynamicProperties(gridControl, listType, ((IList) value)[0]);
                }
                else
                {
                    dirty = true;
                }
                gridControl.DataSource = value;
                ((GridView) gridControl.Views[0]).ExpandAllGroups();
                // Runs the same post-bind steps as Refresh, without restoring focus, scroll
                // position or an open editor.
                FitColumns();
                UpdateSelection();
            }
        }

        public override void SetEnabled(bool enabled)
        {
            // Only the embedded navigator is toggled; whether a cell can be edited is decided per
            // cell in gridView_ShowingEditor.
            gridControl.EmbeddedNavigator.Enabled = enabled;
        }

        public override void SetDescription(string description)
        {
        }

        /// <summary>
        /// Stores the target and the optional converter used by timer_Tick and UpdateSelection;
        /// calling it again replaces both.
        /// </summary>
        public override void RegisterSelectionAssignment(Component targetComponent, IConverter converter = null)
        {
            selectionComponent = targetComponent;
            selectionConverter = converter;
        }

        /// <summary>
        /// Opens a popup container's popup as soon as its editor is shown, so a single click on
        /// such a cell shows the nested view.
        /// </summary>
        private void GridView_OnShownEditor(object sender, EventArgs eventArgs)
        {
            var gridView = (GridView) gridControl.Views[0];
            var popupContainerEdit = gridView.ActiveEditor as PopupContainerEdit;
            if (popupContainerEdit != null && !popupContainerEdit.IsPopupOpen)
            {
                popupContainerEdit.ShowPopup();
            }
        }

        /// <summary>
        /// Detaches what the constructor, InitializeGridControl and InitializeGridColumn attached,
        /// including the per-column editor handlers, and clears the column tags so they no longer
        /// hold member info.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            if (gridControl.Views.Count > 0)
            {
                var gridView = (GridView) gridControl.Views[0];

                gridView.ShownEditor -= GridView_OnShownEditor;

                gridView.SelectionChanged -= GridView_SelectionChanged;
                foreach (GridColumn column in gridView.Columns)
                {
                    column.Tag = null;
                    column.ColumnEdit.EditValueChanged -= new EventHandler(GridViewRepositoryItemChanged);
                    if (column.ColumnEdit is RepositoryItemButtonEdit)
                    {
                        var repoItem = (RepositoryItemButtonEdit) column.ColumnEdit;
                        repoItem.ButtonPressed -= BindSupport_ButtonPressed;
                    }
                    if (column.ColumnEdit is RepositoryItemCheckEdit)
                    {
                        var repoItem = (RepositoryItemCheckEdit) column.ColumnEdit;
                        repoItem.CheckStateChanged -= GridViewRepositoryItemChanged;
                        repoItem.CheckedChanged -= GridViewRepositoryItemChanged;
                    }
                }
                gridView.FocusedRowChanged -= gridView_FocusedRowChanged;
                gridView.CustomUnboundColumnData -= gridView_CustomUnboundColumnData;
                gridView.CustomColumnDisplayText -= gridView_CustomColumnDisplayText;
                gridView.CustomRowCellEditForEditing -= gridView_CustomRowCellEditForEditing;
                gridView.CustomDrawCell -= gridView_CustomDrawCell;
                gridView.MouseDown -= gridView_MouseDown;
                gridView.MouseMove -= gridView_MouseMove;
                gridView.MouseUp -= gridView_MouseUp;
                gridView.ShowingEditor -= gridView_ShowingEditor;
            }
            // The view registration handlers come from InitializeGridControl and are detached here
            // whatever the view count.
            gridControl.ViewRegistered -= grid_ViewRegistered;
            gridControl.ViewRemoved -= grid_ViewRemoved;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fires for any changed object; a refresh is scheduled through Delayed.Invoke only when
        /// that object is one of the bound rows.
        /// </summary>
        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            if (gridControl.DataSource != null && ((IList) gridControl.DataSource).Contains(sender))
            {
                Delayed.Invoke(ThreadSafeRefresh);
            }
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // The event can be raised off the UI thread, so the call is sent again through Invoke
            // and all grid access below runs on the grid's thread.
            if (gridControl.InvokeRequired)
            {
                gridControl.Invoke(
                    new DataEventPublisherEventDelegate(DataEventPublisher_OnDataListModified),
                    sender, e);
                return;
            }

            // Reference comparison: only a modification of the exact bound list schedules a
            // refresh.
            if (gridControl.DataSource == sender)
            {
                Delayed.Invoke(ThreadSafeRefresh);
            }

            // A change in one of the domain lists behind the dynamic columns can add or remove
            // columns, so they are rebuilt from the first row when the grid has a list data
            // source.
            if (sender is IList && dynamicColumnProviders.Contains((IList) sender) &&
                gridControl.DataSource is IList source && source.Count > 0)
            {
                UpdateDynamicProperties(gridControl, listType, source[0]);
            }
        }

        /// <summary>
        /// Keeps the target in step with the grid after the list changes. If the first selected row
        /// still belongs to the list, nothing changes; otherwise the focused row, or else row 0, is
        /// selected, and an empty grid assigns null to the target. Events raised while doing this
        /// are not published.
        /// </summary>
        private void UpdateSelection()
        {
            if (selectionComponent != null)
            {
                var selectedRows = gridView.GetSelectedRows();
                // Only the first selected row is checked for membership in the list.
                var selection = selectedRows.Length > 0 ? gridView.GetRow(selectedRows[0]) : null;
                DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                                                                     {
                                                                         if (selection != null &&
                                                                             ((IList)
                                                                              gridControl.DataSource).
                                                                                 Contains(selection))
                                                                         {
                                                                             return;
                                                                         }
                                                                         if (gridView.FocusedRowHandle >= 0)
                                                                         {
                                                                             gridView.SelectRow(
                                                                                 gridView.FocusedRowHandle);
                                                                         }
                                                                         else if (gridView.RowCount > 0)
                                                                         {
                                                                             gridView.SelectRow(0);
                                                                         }
                                                                         else
                                                                         {
                                                                             // The explicit cast picks the private object
                                                                             // overload, which passes null through the converter,
                                                                             // if one is set, before assigning it.
                                                                             RegisterSelectionAssignment((object) null);
                                                                         }
                                                                     });
            }
        }

        /// <summary>
        /// Reconciles the dynamic columns with the current domains of firstEntry. Columns tagged as
        /// DictionaryPropertyInfo start as removal candidates. Each browsable domain entry that
        /// matches one (compared with ==) keeps it, unmatched entries get a new column, and
        /// candidates left over are removed. Example: existing columns A, B and C with entries B, C
        /// and D keep B and C, add D and remove A.
        /// </summary>
        private void UpdateDynamicProperties(GridControl grid, Type type, object firstEntry)
        {
            gridControl.BeginUpdate();

            var gridView = (GridView) grid.Views[0];
            List<GridColumn> columnsToDelete = new List<GridColumn>();
            foreach (GridColumn column in gridView.Columns)
            {
                if (column.Tag is DictionaryPropertyInfo)
                {
                    columnsToDelete.Add(column);
                }
            }
            var gridColumnsComponent = new Panel(); //to bind the domains

            // The provider list is rebuilt from scratch, so OnDataListModified watches only the
            // domains used by this rebuild.
            dynamicColumnProviders.Clear();
            foreach (var property in dynamicProperties)
            {
                object domainProviderData = null;
                // The domain is asked of the first row only, and every row shares the resulting
                // columns; the result is treated as an IList.
                var dynamicIList = (IList)BindSupport.GetDomain(firstEntry, property, ref domainProviderData);
                dynamicColumnProviders.Add(dynamicIList);
                var subItems = GetDictionaryProperties(dynamicIList, property);
                foreach (var subProperty in subItems)
                {
                    if (subProperty.IsBrowsable())
                    {
                        GridColumn foundColumn = null;
                        foreach (GridColumn gridColumn in columnsToDelete)
                        {
                            var bindPropertyInfo = ((BindPropertyInfo)gridColumn.Tag);
                            // A matched column is taken off the removal list and left as it is.
                            if (bindPropertyInfo == subProperty)
                            {
                                foundColumn = gridColumn;
                                break;
                            }
                        }
                        if (foundColumn != null)
                        {
                            columnsToDelete.Remove(foundColumn);
                            continue;
                        }

                        gridView.Columns.Add();

                        // Columns.Add appends, so the new column is the last one, and its index
                        // becomes its generated name.
                        var column = gridView.Columns[gridView.Columns.Count - 1];
                        InitializeGridColumn(type, gridColumnsComponent, column, subProperty);
                        SetColumnCaptionAndName(column, subProperty, gridView.Columns.Count - 1);
                    }
                }
            }

            // Candidates that were never matched belong to entries that are no longer in any
            // domain.
            foreach (var gridColumn in columnsToDelete)
            {
                gridView.Columns.Remove(gridColumn);
            }

            gridControl.EndUpdate();
        }

        /// <summary>
        /// Rebuilds the view from scratch. It clears the columns and sets the header and row
        /// layout, then adds one column per member returned by GetProperties, in that order, and
        /// finally hooks the view events. Property members get typed editors; method members become
        /// read-only link columns whose click invokes the method.
        /// </summary>
        private void InitializeGridControl(GridControl grid, Type type, string[] columns)
        {
            var gridView = (GridView) grid.Views[0];

            gridView.Columns.Clear();
            gridView.ColumnPanelRowHeight = 40; //for spacing below the header
            // Editors open on mouse-up rather than mouse-down; gridView_MouseDown opens the
            // editors it handles itself.
            gridView.OptionsBehavior.EditorShowMode = EditorShowMode.MouseUp;
            gridView.OptionsView.RowAutoHeight = true;
            // BestFit measures at most 50 rows, which limits how much work FitColumns does on long
            // lists.
            gridView.BestFitMaxRowCount = 50;

            // Column position used for the generated names Column0, Column1, and so on.
            int columnIndex = 0;
            List<BindPropertyInfo> properties = PropertyInfoSupport.GetProperties(type, columns);

            //unfortunately BindSupport only works with IComponents, but we have no concrete one:
            var gridColumnsComponent = new Panel(); //to bind the domains
            foreach (BindPropertyInfo propertyInfo in properties)
            {
                if (propertyInfo.MemberType == MemberTypes.Property)
                {
                    gridView.Columns.Add();
                    var gridColumn = gridView.Columns[columnIndex];
                    InitializeGridColumn(type, gridColumnsComponent, gridColumn, propertyInfo);
                    SetColumnCaptionAndName(gridColumn, propertyInfo, columnIndex);
                }
                else if (propertyInfo.MemberType == MemberTypes.Method)
                {
                    // A method becomes a read-only hyperlink column; its text comes from GetLabel
                    // in the unbound-data event, and gridView_MouseDown invokes the method on a
                    // click.
                    gridView.Columns.Add();
                    var gridColumn = gridView.Columns[columnIndex];
                    SetColumnName(gridColumn, columnIndex);
                    gridColumn.OptionsColumn.ReadOnly = true;
                    gridColumn.OptionsColumn.AllowEdit = false;
                    gridColumn.Tag = propertyInfo;
                    gridColumn.UnboundType = UnboundColumnType.Object;
                    gridColumn.ColumnEdit = new RepositoryItemHyperLinkEdit();
                    gridColumn.ColumnEdit.AppearanceFocused.ForeColor = Color.White;
                    gridColumn.AppearanceCell.BackColor = Color.White;
                    BindSupport.Bind(gridColumnsComponent, gridColumn, type, propertyInfo.Name, BindingType.Label);
                }
                columnIndex++;
            }

            // The same handler set that grid_ViewRegistered attaches to later views and that
            // grid_ViewRemoved and Dispose detach.
            gridView.FocusedRowChanged += gridView_FocusedRowChanged;
            gridView.CustomUnboundColumnData += gridView_CustomUnboundColumnData;
            gridView.CustomDrawCell += gridView_CustomDrawCell;
            gridView.CustomColumnDisplayText += gridView_CustomColumnDisplayText;
            gridView.CustomRowCellEditForEditing += gridView_CustomRowCellEditForEditing;
            gridView.MouseDown += gridView_MouseDown;
            gridView.MouseMove += gridView_MouseMove;
            gridView.MouseUp += gridView_MouseUp;
            gridView.ShowingEditor += gridView_ShowingEditor;
            grid.ViewRegistered += grid_ViewRegistered;
            grid.ViewRemoved += grid_ViewRemoved;

            //To get the right domains
            BindSupport.Assign(gridColumnsComponent, new object());
        }

        /// <summary>
        /// Detaches the view handlers from a view the grid removes, so it no longer calls into this
        /// binding.
        /// </summary>
        private void grid_ViewRemoved(object sender, ViewOperationEventArgs e)
        {
            var gridView = (GridView) e.View;
            gridView.FocusedRowChanged -= gridView_FocusedRowChanged;
            gridView.CustomUnboundColumnData -= gridView_CustomUnboundColumnData;
            gridView.CustomColumnDisplayText -= gridView_CustomColumnDisplayText;
            gridView.CustomRowCellEditForEditing -= gridView_CustomRowCellEditForEditing;
            gridView.CustomDrawCell -= gridView_CustomDrawCell;
            gridView.MouseDown -= gridView_MouseDown;
            gridView.MouseMove -= gridView_MouseMove;
            gridView.MouseUp -= gridView_MouseUp;
            gridView.ShowingEditor -= gridView_ShowingEditor;
        }

        /// <summary>
        /// Picks the unbound type and in-place editor from the member type, checked in this order:
        /// bool, Color, Image, file-system types, enums, int, double, DateTime, string, types with
        /// a popup control, and a combo box for anything else. A domain then replaces the editor
        /// with a combo box. After that, the shared format, sort, edit, header and grouping options
        /// are set, and the member is stored in Tag for the event handlers.
        /// </summary>
        private void InitializeGridColumn(Type type, Component gridColumnsComponent, GridColumn column,
                                          BindPropertyInfo propertyInfo)
        {
            var propertyType = propertyInfo.PropertyType;

            // Members carrying UnitAttribute are bound with BindingType.Unit, all others with
            // BindingType.Data.
            BindingType bindingType = (propertyInfo.HasAttribute<UnitAttribute>()) ? BindingType.Unit : BindingType.Data;
            BindSupport.Bind(gridColumnsComponent, column, propertyInfo, bindingType); //bind caption stuff

            if (Attribute.IsDefined(propertyInfo, typeof (PropertyOrderAttribute)))
            {
                var orderAttribute = ((PropertyOrderAttribute) Attribute.GetCustomAttribute(
                                                                   propertyInfo, typeof (PropertyOrderAttribute)));
                // Only a primary rank of 0 pins the column to the left edge.
                if (orderAttribute.PrimaryRank == 0)
                {
                    column.Fixed = FixedStyle.Left;
                }
            }

            // Nullable bools allow the grayed third state, which gridView_MouseDown cycles
            // through.
            if (propertyType == typeof (bool) || propertyType == typeof (bool?))
            {
                column.UnboundType = UnboundColumnType.Boolean;
                column.ColumnEdit = new RepositoryItemCheckEdit();
                if (Attribute.IsDefined(propertyInfo, typeof (RadioAttribute)))
                {
                    ((RepositoryItemCheckEdit) column.ColumnEdit).CheckStyle =
                        CheckStyles.Radio;
                }
                ((RepositoryItemCheckEdit) column.ColumnEdit).AllowGrayed = (propertyInfo.PropertyType == typeof(bool?));
                ((RepositoryItemCheckEdit) column.ColumnEdit).CheckStateChanged +=
                    GridViewRepositoryItemChanged;
                ((RepositoryItemCheckEdit) column.ColumnEdit).CheckedChanged +=
                    new EventHandler(GridViewRepositoryItemChanged);
            }
            else if (propertyType == typeof (Color))
            {
                // Color edits are posted at once through GridViewRepositoryItemChanged.
                column.UnboundType = UnboundColumnType.Object;
                column.ColumnEdit = new RepositoryItemColorEdit();
                ((RepositoryItemColorEdit) column.ColumnEdit).ColorAlignment = HorzAlignment.Center;
                    //BestFit of column does not find correct width
                column.ColumnEdit.EditValueChanged += GridViewRepositoryItemChanged;
            }
            else if (propertyType == typeof (Image))
            {
                column.UnboundType = UnboundColumnType.Object;
                column.ColumnEdit = new RepositoryItemPictureEdit();
            }
            else if (propertyType == typeof (FileInfo) ||
                     propertyType == typeof (DirectoryInfo) || propertyType == typeof(FileSystemInfo))
            {
                // File and folder columns get a button editor at least 300 wide; its button opens
                // EditFileInfo from gridView_MouseDown or BindSupport_ButtonPressed.
                column.UnboundType = UnboundColumnType.Object;
                column.ColumnEdit = new RepositoryItemButtonEdit();
                column.MinWidth = 300;
                ((RepositoryItemButtonEdit) column.ColumnEdit).TextEditStyle = TextEditStyles.Standard;
                ((RepositoryItemButtonEdit) column.ColumnEdit).ButtonPressed += BindSupport_ButtonPressed;
            }
            else if (propertyType.IsSubclassOf(typeof (Enum)) || propertyType == typeof(Enum))
            {
                // Enums use a combo box that accepts no typing and drops down on one click; the
                // read path supplies the values as DisplayItem wrappers.
                column.UnboundType = UnboundColumnType.Object;
                column.ColumnEdit = new RepositoryItemComboBox();
                ((RepositoryItemComboBox) column.ColumnEdit).TextEditStyle = TextEditStyles.DisableTextEditor;


                column.ColumnEdit.EditValueChanged += GridViewRepositoryItemChanged;
                ((RepositoryItemComboBox) column.ColumnEdit).ShowDropDown =
                    ShowDropDown.SingleClick;
            }
            else if (propertyType == typeof (int) || propertyType == typeof(int?))
            {
                // With the spin buttons and the mouse wheel removed, the cell behaves as a
                // formatted numeric box; null input follows AllowNullInput.
                column.UnboundType = UnboundColumnType.Integer;
                column.ColumnEdit = new RepositoryItemSpinEdit();
                ((RepositoryItemSpinEdit) column.ColumnEdit).Buttons.Clear();
                ((RepositoryItemSpinEdit) column.ColumnEdit).AllowMouseWheel = false;
                ((RepositoryItemSpinEdit)column.ColumnEdit).AllowNullInput = 
                    propertyInfo.AllowNullInput()? DefaultBoolean.True : DefaultBoolean.False;
            }
            else if (propertyType == typeof (double) || propertyType == typeof(double?))
            {
                // A format starting with E or G, in either case, gets a text editor with a string
                // unbound type; other formats use a decimal spin editor. Example: "e3" selects the
                // text editor and "0.00" the spin editor.
                if (propertyInfo.GetFormat().ToUpper().StartsWith("E") ||
                    propertyInfo.GetFormat().ToUpper().StartsWith("G"))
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
                    // With a decimal unbound type, the set-data branch receives a decimal and
                    // converts it to the double member through Convert.ChangeType.
                    column.UnboundType = UnboundColumnType.Decimal;
                    column.ColumnEdit = new RepositoryItemSpinEdit();

                    //http://www.devexpress.com/Support/Center/p/Q127830.aspx, SpinEdit won't spin but behave incosistent with this option.
                    column.ColumnEdit.EditValueChanged += GridControlBinding_EditValueChanged;
                    ((RepositoryItemSpinEdit) column.ColumnEdit).Buttons.Clear();
                    ((RepositoryItemSpinEdit) column.ColumnEdit).AllowMouseWheel = false;
                    ((RepositoryItemSpinEdit)column.ColumnEdit).AllowNullInput =
                        propertyInfo.AllowNullInput() ? DefaultBoolean.True : DefaultBoolean.False;
                }
            }
            else if (propertyType == typeof (DateTime) || propertyType == typeof(DateTime?))
            {
                column.UnboundType = UnboundColumnType.DateTime;
                column.ColumnEdit = new RepositoryItemDateEdit();
                ((RepositoryItemDateEdit) column.ColumnEdit).AllowNullInput =
                    propertyInfo.AllowNullInput() ? DefaultBoolean.True : DefaultBoolean.False;
            }
            else if (propertyType == typeof (string))
            {
                column.UnboundType = UnboundColumnType.String;
                column.AppearanceCell.TextOptions.WordWrap = WordWrap.NoWrap;
                // The format "memo", in any case, selects a multi-line memo editor; every string
                // column starts without word wrap.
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
                // Associated-property types are unbound as strings because the read path may
                // replace them with the formatted text of the associated member.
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

                // Each column gets its own popup container holding the type's popup control;
                // gridView_MouseDown assigns the row's value to that control when the cell is
                // clicked.
                var popupContainerControl = new PopupContainerControl();
                ((RepositoryItemPopupContainerEdit) column.ColumnEdit).PopupControl = popupContainerControl;
                SetPopupContainerProperties(popupContainerControl);
                Control view = BindSupport.GetPopupControl(propertyInfo.PropertyType);
                popupContainerControl.Controls.Add(view);
            }
            else
            {
                column.UnboundType = UnboundColumnType.Object;
                column.ColumnEdit = new RepositoryItemComboBox();
                ((RepositoryItemComboBox) column.ColumnEdit).TextEditStyle = TextEditStyles.DisableTextEditor;
                column.ColumnEdit.EditValueChanged += GridViewRepositoryItemChanged;
                ((RepositoryItemComboBox) column.ColumnEdit).ShowDropDown =
                    ShowDropDown.SingleClick;
            }

            // A domain replaces whatever editor was chosen above with a combo box. String members
            // commit on CloseUp and other types on EditValueChanged, and the combo box's MouseDown
            // is routed to gridView_MouseDown with the combo box as sender.
            if (propertyInfo.HasDomain)
            {
                column.ColumnEdit = new RepositoryItemComboBox();
                if (propertyType == typeof(string))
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
                ((RepositoryItemComboBox) column.ColumnEdit).ShowDropDown = ShowDropDown.SingleClick;
            }
            column.Visible = true;
            //for default column widths:
            column.Caption = "Caption" + "\n" + "[]";

            // Integer and decimal columns and every double member, including the text-edited E and
            // G doubles, display with the member's format; spin editors also use it as their edit
            // mask and display format.
            if (column.UnboundType == UnboundColumnType.Integer || column.UnboundType == UnboundColumnType.Decimal ||
                propertyType == typeof(double) || propertyType == typeof(double?))
            {
                column.DisplayFormat.FormatType = FormatType.Custom;
                column.DisplayFormat.FormatString = propertyInfo.GetFormat();

                var spinEdit = column.ColumnEdit as RepositoryItemSpinEdit;
                if (spinEdit != null)
                {
                    spinEdit.EditMask = propertyInfo.GetFormat();
                    spinEdit.Mask.UseMaskAsDisplayFormat = true;
                }
            }

            if (column.ColumnEdit != null)
            {
                // The editor's Tag also holds the member, so handlers working on the editor can
                // reach it.
                column.ColumnEdit.Tag = propertyInfo;
            }
            // Sorting is offered only when the declared member type implements IComparable, for
            // example int or string.
            column.OptionsColumn.AllowSort = typeof (IComparable).IsAssignableFrom(propertyInfo.PropertyType) ?
                                                 DefaultBoolean.True : DefaultBoolean.False;
            column.OptionsColumn.AllowMove = true;
            // IsEnabled(null) is the check that does not depend on a row; memo columns stay
            // editable here because gridView_ShowingEditor turns a disabled memo into a read-only
            // editor instead of cancelling it.
            column.OptionsColumn.AllowEdit = propertyInfo.IsEnabled(null) || column.ColumnEdit is RepositoryItemMemoEdit;

            column.AppearanceHeader.TextOptions.WordWrap = WordWrap.Default;
            column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            column.AppearanceHeader.TextOptions.VAlignment = VertAlignment.Center;
            column.AppearanceHeader.Options.UseTextOptions = true; //give the options above to make it work
            // Every handler reads the member back from this Tag, so it must be set on each column
            // built here.
            column.Tag = propertyInfo;

            // Members with GroupAttribute group the view at index 1; -1 leaves the column
            // ungrouped.
            column.GroupIndex = Attribute.IsDefined(propertyInfo, typeof (GroupAttribute)) ? 1 : -1;
        }

        /// <summary>
        /// Event to display units and formats properly
        /// </summary>
        private void GridControlBinding_EditValueChanged(object sender, EventArgs e)
        {
            // Picks the edit mask again as the typed value changes, because the member's format
            // can depend on the value. Changing the mask moves the caret, so the caret position is
            // saved and restored. Only editors whose Tag is a repository item tagged with a member
            // are handled.
            var spinEdit = (SpinEdit)sender;
            object treebindProperty = spinEdit.Tag;
            if (treebindProperty is RepositoryItem &&
                (treebindProperty as RepositoryItem).Tag is BindPropertyInfo)
            {
                BindPropertyInfo member = (BindPropertyInfo)(treebindProperty as RepositoryItem).Tag;

                string format = member.GetFormatForValue((double) spinEdit.Value);
                if (format != spinEdit.Properties.EditMask)
                {
                    int selectionStart = spinEdit.SelectionStart;
                    spinEdit.Properties.EditMask = format;
                    if (selectionStart >= 0)
                    {
                        spinEdit.SelectionStart = selectionStart;
                    }
                }
            }
        }

        /// <summary>
        /// Popups size themselves to the hosted control, have no close button and close on loss of
        /// focus or on a click outside them.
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
        /// Handles views the grid registers later. The row type comes from the list's generic
        /// argument or, for a non-generic list, from its first item, and each existing column is
        /// then rebuilt like the columns of the first view. Without a row type (an empty
        /// non-generic list or a source that is not a list) the columns are left alone, but the
        /// handlers are still attached.
        /// </summary>
        private void grid_ViewRegistered(object sender, ViewOperationEventArgs e)
        {
            var gridColumnsComponent = new Panel(); //to bind the domains
            var view = (GridView) e.View;
            if (view.DataSource is IList)
            {
                Type genericType = null;

                if (view.DataSource.GetType().IsGenericType)
                {
                    genericType = view.DataSource.GetType().GetGenericArguments()[0];
                }
                else if (((IList) view.DataSource).Count > 0)
                {
                    genericType = ((IList)view.DataSource)[0].GetType();
                }
                if (genericType != null)
                {
                    foreach (GridColumn column in view.Columns)
                    {
                        // The member is looked up by the column's existing field name before that
                        // name is cleared.
                        var propertyInfo = genericType.GetProperty(column.FieldName);
                        // FieldName is replaced by the column's own name so the column becomes
                        // unbound and its data flows through CustomUnboundColumnData.
                        column.FieldName = null;
                        var bindPropertyInfo = new BindPropertyInfo(propertyInfo);
                        InitializeGridColumn(genericType, gridColumnsComponent, column, bindPropertyInfo);
                        SetColumnCaptionAndName(column, bindPropertyInfo, view.Columns.IndexOf(column));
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

            //To get the right domains
            BindSupport.Assign(gridColumnsComponent, new object());
        }

        /// <summary>
        /// Raised by a file button. The in-place editor's parent is the grid control, and the row
        /// comes from the data controller's current list index; Refresh afterwards shows the edited
        /// path.
        /// </summary>
        private void BindSupport_ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            var ctrl = (Control) sender;
            var gridControl = (GridControl) ctrl.Parent;
            var gridView = (GridView) gridControl.Views[0];
            var column = (BindPropertyInfo) gridView.FocusedColumn.Tag;
            var datasource = (IList) gridView.GridControl.DataSource;
            var entry = datasource[gridView.DataController.CurrentListSourceIndex];
            EditFileInfo(entry, column);
            Refresh();
        }

        /// <summary>
        /// A row-level change notice: after cell edits in a row, moving focus to another row
        /// publishes AfterObjectChange once for that row.
        /// </summary>
        private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (editObject == null)
            {
                return;
            }

            //Assume that we should fire all changed events each time another row is selected:
            DataEventPublisher.AfterObjectChange(editObject);
            editObject = null;
        }

        private void GridViewRepositoryItemChanged(object sender, EventArgs e)
        {
            //quick hack to get refreshed on control change:
            var control = sender as Control;
            // PostEditor pushes the editor value into the cell, so the set-data branch runs right
            // away instead of when the cell loses focus.
            if (control != null && control.Parent is GridControl)
            {
                ((GridControl) (control.Parent)).Views[0].PostEditor();
            }
        }

        /// <summary>
        /// Paints per-row visibility and colors. Negative handles (group and special rows) are
        /// skipped, hidden cells are filled light grey and marked handled, and visible cells in
        /// unselected rows get the member's colors, while selected rows keep the grid's own
        /// highlight.
        /// </summary>
        private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.RowHandle < 0)
            {
                return;
            }
            var view = (GridView) sender;
            var dataSource = ((IList) view.DataSource);
            var propertyInfo = (BindPropertyInfo) e.Column.Tag;

            //Prevent exceptions from inconsistensies with the data:
            if (dataSource.Count <= e.RowHandle)
            {
                return;
            }
            // The handle is mapped to the list index because sorting and grouping reorder the
            // rows.
            var source = dataSource[view.GetDataSourceRowIndex(e.RowHandle)];

            var isVisible = propertyInfo.IsVisible(source);
            if (!isVisible)
            {
                //Clear other drawings:
                e.Graphics.FillRectangle(Brushes.LightGray, e.Bounds);
                e.Handled = true;
                return;
            }

            var isSelected = false;
            int[] selectedRows = view.GetSelectedRows();
            foreach (int selectedRow in selectedRows)
            {
                if (selectedRow == e.RowHandle)
                {
                    isSelected = true;
                }
            }
            if (!isSelected)
            {
                SetCellColors(source, propertyInfo, e);
            }
        }

        /// <summary>
        /// Decides for each cell whether an editor may open. The column must allow editing, the
        /// member must be visible and enabled for the row, and members with output impact are
        /// blocked unless BindSupport.enabledAll is set. A memo cell that fails is opened read-only
        /// instead of being cancelled, and a passing check clears that read-only flag again.
        /// </summary>
        private void gridView_ShowingEditor(object sender, CancelEventArgs e)
        {
            var view = (GridView) sender;
            var dataSource = ((IList) view.DataSource);
            var propertyInfo = (BindPropertyInfo) view.FocusedColumn.Tag;

            // Negative handles (group or new-item rows) skip all these checks, so the editor opens
            // as the grid decides.
            if (view.FocusedRowHandle >= 0)
            {
                var source = dataSource[view.GetDataSourceRowIndex(view.FocusedRowHandle)];

                var isVisible = propertyInfo.IsVisible(source);
                var isEnabled = view.FocusedColumn.OptionsColumn.AllowEdit && propertyInfo.IsEnabled(source);
                if (!BindSupport.enabledAll && (propertyInfo.GetImpact(null) == Impact.Output))
                {
                    isEnabled = false;
                }

                var cancel = !isEnabled || !isVisible;
                if (cancel)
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
                    view.FocusedColumn.ColumnEdit.ReadOnly = false;
                }
            }
        }

        /// <summary>
        /// Supplies and stores every cell: property columns read through GetUserValue and write
        /// through SetUserValue, and the other columns are method links that only read a label.
        /// </summary>
        private void gridView_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            //It might be best to move this logic to a specialized CustomProperty
            //like the ValueFileInfo for UndoRedo.

            if (e.Column.Tag is BindPropertyInfo && ((BindPropertyInfo)e.Column.Tag).MemberType == MemberTypes.Property)
            {
                var view = (GridView)sender;
                var dataSource = ((IList)view.DataSource);
                if (dataSource != null)
                {
                    var propertyInfo = (BindPropertyInfo)e.Column.Tag;
                    var source = dataSource[e.ListSourceRowIndex];
                    if (e.IsGetData)
                    {
                        // Hidden members leave e.Value unset, so the cell reads as empty.
                        if (propertyInfo.IsVisible(source))
                        {
                            var value = propertyInfo.GetUserValue(source);
                            if (e.Column.RealColumnEdit is RepositoryItemPopupContainerEdit)
                            {
                                var dataWithAssociatedProperty = value as IAssociatedProperty;
                                if (dataWithAssociatedProperty != null)
                                {
                                    value = GetAssociatedValue(dataWithAssociatedProperty, source, value);
                                }
                            }

                            // Enums are wrapped as DisplayItem so the combo box shows display
                            // text; the set path unwraps them again.
                            if (value is Enum)
                            {
                                value = new DisplayItem((Enum) value);
                            }

                            // File-system values travel as path strings, and the set path rebuilds
                            // a FileInfo or DirectoryInfo from them.
                            if (value is FileSystemInfo)
                            {
                                value = value.ToString();
                            }

                            // NaN is shown as an empty cell, and writing blank text back turns it
                            // into NaN again.
                            if (value is double && double.IsNaN((double) value)) value = null;

                            e.Value = value;
                            return;
                        }
                    }
                    else if (e.IsSetData)
                    {
                        // The write runs inside an undo action and a delay bracket; the finally
                        // block closes both in reverse order, even when a conversion throws.
                        try
                        {
                            UndoRedoManager.Instance.BeginAction(BindSupport.ForceBeginAction);
                            Delayed.BeginDelay();

                            // Disabled members are not written, but the change notice below is
                            // still published.
                            if (propertyInfo.IsEnabled(source))
                            {
                                var value = e.Value;
                                var valueIsOk = true;

                                if (value is DisplayItem)
                                {
                                    value = ((DisplayItem) value).Value;
                                }
                                var type = propertyInfo.PropertyType;
                                // Nullable members are converted as their underlying type, for
                                // example int? as int.
                                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
                                {
                                    type = GetGenericType(type);
                                }

                                // Empty text clears the file or folder.
                                if (type == typeof (FileInfo))
                                {
                                    value = string.IsNullOrEmpty(value.ToString())
                                                ? null
                                                : new FileInfo(value.ToString());
                                }
                                else if (type == typeof (DirectoryInfo))
                                {
                                    value = string.IsNullOrEmpty(value.ToString())
                                                ? null
                                                : new DirectoryInfo(value.ToString());
                                }
                                else if (type == typeof (Color) && value is string)
                                {
                                    // Text with semicolons is read as red;green;blue, so "255;0;0"
                                    // gives Color.FromArgb(255, 0, 0); other text is taken as a
                                    // known color name such as "Red".
                                    var colorString = (string) value;
                                    if(colorString.Contains(';'))
                                    {
                                        var argb = colorString.Split(';');
                                        value = Color.FromArgb(Convert.ToInt32(argb[0]), Convert.ToInt32(argb[1]), Convert.ToInt32(argb[2]));
                                    }
                                    else
                                    {
                                        value = Color.FromName(colorString);
                                    }
                                }
                                else if (type == typeof(FileSystemInfo))
                                {
                                    // A plain FileSystemInfo member is decided by a dot:
                                    // "report.txt" becomes a FileInfo and "reports" becomes a
                                    // DirectoryInfo.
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
                                else if (type.IsSubclassOf(typeof (Enum)) && value is string)
                                {
                                    // The text is matched without regard to case against each
                                    // value's name and its DisplayItem text, and no match rejects
                                    // the write; for example, "red" matches a value named Red.
                                    var valueAsString = ((string)value).ToLower();
                                    valueIsOk = false;
                                    foreach (var val in Enum.GetValues(type))
                                    {
                                        if (valueAsString.Equals(val.ToString().ToLower()))
                                        {
                                            value = val;
                                            valueIsOk = true;
                                            break;
                                        }
                                        if (valueAsString.Equals(new DisplayItem((Enum)val).ToString().ToLower()))
                                        {
                                            value = val;
                                            valueIsOk = true;
                                            break;
                                        }
                                    }
                                }
                                else if (type == typeof (double) &&
                                         value is string && string.IsNullOrWhiteSpace(value.ToString()))
                                {
                                    // Blank text for a double is stored as NaN, which matches the
                                    // empty display of NaN.
                                    value = double.NaN;
                                }
                                else if (type == typeof (double) && value is string)
                                {
                                    // Other text must pass HasValidNumericValue; invalid text
                                    // rejects the write and leaves the old value in place.
                                    if (HasValidNumericValue((string) value))
                                    {
                                        value = GetNumericValue((string) value);
                                    }
                                    else
                                    {
                                        valueIsOk = false;
                                    }
                                }
                                else if (value != null && value.GetType() != type && !type.IsInstanceOfType(value) &&
                                         (type.IsPrimitive || type.Equals(typeof (DateTime))))
                                {
                                    // Primitive and DateTime members convert values of another
                                    // type, for example the decimal 2.5 from a spin editor into
                                    // the double 2.5.
                                    value = Convert.ChangeType(value, type);
                                }
                                else if (propertyInfo.AllowNullInput() && value == null)
                                {
                                    // Null is accepted only when the member allows null input.
                                    valueIsOk = true;
                                }
                                else if (value is string && typeof(IParse).IsAssignableFrom(type))
                                {
                                    // An IParse member is parsed into the existing object in
                                    // place, and the setter is then skipped because that object
                                    // has already changed.
                                    var parse = (IParse)propertyInfo.GetValue(source, null);
                                    if (parse != null)
                                    {
                                        parse.TryParse((string)value);
                                    }
                                    valueIsOk = false;
                                }
                                else if (!type.IsInstanceOfType(value))
                                {
                                    // Anything still not of the member type is rejected.
                                    valueIsOk = false;
                                }
                                // An allowed null on a plain double member is stored as NaN, while
                                // double? members keep the null.
                                if (propertyInfo.AllowNullInput() && propertyInfo.PropertyType == typeof(double) && value == null)
                                {
                                    value = Double.NaN;
                                }
                                // Visibility and enablement are checked again for the same row
                                // just before the setter runs.
                                if (valueIsOk && propertyInfo.IsVisible(source) && propertyInfo.IsEnabled(source))
                                {
                                    propertyInfo.SetUserValue(source, value);
                                }
                                // The row is recorded even when the value was rejected, so
                                // gridView_FocusedRowChanged publishes it when focus leaves the
                                // row.
                                editObject = source;
                            }
                            DataEventPublisher.Changed(source, propertyInfo.Name);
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
                // Method columns answer reads only, with the label for the row; an index beyond
                // the list passes a null row.
                var view = (GridView) sender;
                var dataSource = ((IList) view.DataSource);
                var methodInfo = (BindPropertyInfo) e.Column.Tag;

                var source = e.ListSourceRowIndex < dataSource.Count ? dataSource[e.ListSourceRowIndex] : null;

                if (e.IsGetData)
                {
                    e.Value = methodInfo.GetLabel(source);
                }
            }
        }

        /// <summary>
        /// Replaces a popup cell's value with the value of its associated member when that member
        /// is visible, formatting doubles with the format for that value and row; otherwise the
        /// original value is returned.
        /// </summary>
        private object GetAssociatedValue(IAssociatedProperty dataWithAssociatedProperty, object source, object currentColumnUserData)
        {
            var associatedPropertyInfo = dataWithAssociatedProperty.GetAssociatedPropertyInfo();
            if (IsAssociatedPropertyVisible(source, associatedPropertyInfo))
            {
                currentColumnUserData = associatedPropertyInfo.GetUserValue(source);
                if (associatedPropertyInfo.PropertyType == typeof(double))
                {
                    var associatedDoubleValue = (double) currentColumnUserData;
                    currentColumnUserData = associatedDoubleValue.
                        ToString(associatedPropertyInfo.GetFormatForValue(associatedDoubleValue, source));
                }
            }
            return currentColumnUserData;
        }

        /// <summary>
        /// Maps a row handle to its list item, returning null for negative handles, for handles
        /// past the list size and for an index that does not map.
        /// </summary>
        private object GetRowSource(int rowHandle)
        {
            var gridView = (GridView) gridControl.Views[0];
            var dataSource = ((IList)gridView.DataSource);
            if (dataSource != null && rowHandle >= 0 && rowHandle < dataSource.Count)
            {
                int visibleListSourceRowIndex = gridView.GetDataSourceRowIndex(rowHandle);
                if (visibleListSourceRowIndex >= 0 && visibleListSourceRowIndex < dataSource.Count)
                {
                    return dataSource[visibleListSourceRowIndex];
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the spin editor's mask from the member's per-value format for the value being
        /// edited, so editing uses the same format as the display text below.
        /// </summary>
        private void gridView_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
        {
            var editor = e.RepositoryItem as RepositoryItemSpinEdit;
            if (editor != null && e.CellValue is double)
            {
                var propertyInfo = (BindPropertyInfo) e.Column.Tag;
                string format = propertyInfo.GetFormatForValue(Convert.ToDouble(e.CellValue), GetRowSource(e.RowHandle));
                editor.EditMask = format;
            }
        }

        /// <summary>
        /// Formats double display text with the per-value format; the shared repository item's mask
        /// is also set here.
        /// </summary>
        private void gridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            var editor = e.Column.ColumnEdit as RepositoryItemSpinEdit;
            if (editor != null && e.Value is double)
            {
                var propertyInfo = (BindPropertyInfo) e.Column.Tag;
                string format = propertyInfo.GetFormatForValue(Convert.ToDouble(e.Value), GetRowSource(e.RowHandle));
                editor.EditMask = format;
                e.DisplayText = ((double) e.Value).ToString(format);
            }
        }

        /// <summary>
        /// Gives single-click editing; holding Ctrl skips all of it and leaves the grid's own
        /// selection behavior. The sender is either the view or a domain combo box, whose point is
        /// converted from combo to grid coordinates. A hit on a row cell is dispatched by the
        /// column's editor type: combo box, check box, hyperlink, popup container or button edit.
        /// </summary>
        private void gridView_MouseDown(object sender, MouseEventArgs e)
        {
            if ((Control.ModifierKeys & Keys.Control) != Keys.Control)
            {
                Point location = e.Location;
                var grid = sender as GridView;
                // True when the click came through the view itself, false when it came from a
                // domain combo box's MouseDown.
                bool editingLookupEditGridControl = (grid != null);
                if (grid == null)
                {
                    grid = (GridView) gridControl.Views[0];
                    var comboBoxEdit = (ComboBoxEdit) sender;
                    Point screenPoint = comboBoxEdit.PointToScreen(location);
                    location = gridControl.PointToClient(screenPoint);
                }
                var gridHitInfo = grid.CalcHitInfo(location);
                if (gridHitInfo.InRowCell)
                {
                    // List index of the clicked row, checked against the list size before each
                    // use.
                    var dataSourceRowIndex = grid.GetDataSourceRowIndex(gridHitInfo.RowHandle);
                    if (gridHitInfo.Column.RealColumnEdit is RepositoryItemComboBox)
                    {
                        // Focuses the cell, opens its editor and loads the row's domain into the
                        // combo box items, because the domain can differ from row to row.
                        grid.FocusedRowHandle = gridHitInfo.RowHandle;
                        grid.FocusedColumn = gridHitInfo.Column;
                        grid.ShowEditor();
                        RaiseLeave();
                        var propertyInfo = (BindPropertyInfo) gridHitInfo.Column.Tag;
                        var dataSource = ((IList) grid.DataSource);

                        ICollection values = null;
                        if (dataSourceRowIndex >= 0 && dataSourceRowIndex < dataSource.Count)
                        {
                            var entry = dataSource[dataSourceRowIndex];
                            object domainProviderData = null;
                            values = BindSupport.GetDomain(entry, propertyInfo, ref domainProviderData);
                            if (values != null)
                            {
                                ((RepositoryItemComboBox) gridHitInfo.Column.RealColumnEdit).Items.Clear();
                                ((RepositoryItemComboBox) gridHitInfo.Column.RealColumnEdit).Items.
                                    AddRange(values);
                            }
                        }

                        //do we have a button press event? Then we do not technically need to press the click.
                        var comboBoxEdit = grid.ActiveEditor as ComboBoxEdit;
                        if (comboBoxEdit != null)
                        {
                            var buttonViewInfo = comboBoxEdit.GetViewInfo() as ButtonEditViewInfo;
                            var gridViewInfo = grid.GetViewInfo() as GridViewInfo;
                            // The drop-down button occupies the right edge of the cell: with a
                            // cell at X 100, a width of 80 and a button 17 wide, clicks from X 163
                            // to 180 open the list.
                            var buttonRect = new Rectangle(gridViewInfo.GetGridCellInfo(gridHitInfo).Bounds.X
                                                           + gridViewInfo.GetGridCellInfo(gridHitInfo).Bounds.Width - buttonViewInfo.RightButtons.Width,
                                                           gridViewInfo.GetGridCellInfo(gridHitInfo).Bounds.Y,
                                                           buttonViewInfo.RightButtons.Width, gridViewInfo.GetGridCellInfo(gridHitInfo).Bounds.Height);
                            if (buttonRect.X <= location.X && buttonRect.X + buttonRect.Width >= location.X)
                            {
                                // From the view, the active editor is opened; from a combo box,
                                // the grid editor is closed and that combo box is opened with the
                                // loaded values.
                                var comboBoxToOpen = editingLookupEditGridControl ? grid.ActiveEditor as ComboBoxEdit : sender as ComboBoxEdit;
                                if (!editingLookupEditGridControl)
                                {
                                    grid.CloseEditor();
                                }
                                if (values != null)
                                {
                                    comboBoxToOpen.Properties.Items.Clear();
                                    comboBoxToOpen.Properties.Items.AddRange(values);
                                }
                                comboBoxToOpen.ShowPopup();
                                ((DXMouseEventArgs) e).Handled = true;
                            }
                            else
                            {
                                // Clicks outside the button close the editor again, leaving a
                                // plain cell click.
                                grid.CloseEditor();
                            }
                        }
                    }
                    else if (gridHitInfo.Column.RealColumnEdit is RepositoryItemCheckEdit)
                    {
                        //Curiously editing is not yet possible;
                        grid.FocusedRowHandle = gridHitInfo.RowHandle;
                        grid.FocusedColumn = gridHitInfo.Column;
                        grid.ShowEditor();
                        var checkEdit = grid.ActiveEditor as CheckEdit;
                        if (checkEdit != null)
                        {
                            // A click on an unselected check cell starts a new selection there and
                            // arms drag-extending; a click on a selected cell deselects it.
                            if (!grid.IsCellSelected(gridHitInfo.RowHandle, gridHitInfo.Column))
                            {
                                grid.ClearSelection();
                                grid.SelectCell(gridHitInfo.RowHandle, gridHitInfo.Column);
                                extendingSelection = true; //kind of blocking reset of selection later on
                            }
                            else
                            {
                                grid.UnselectCell(gridHitInfo.RowHandle, gridHitInfo.Column);
                            }
                            // Three-state boxes cycle from Checked to Unchecked to Indeterminate
                            // and back to Checked; two-state boxes flip.
                            if (checkEdit.Properties.AllowGrayed)
                            {
                                switch (checkEdit.CheckState)
                                {
                                    case CheckState.Checked:
                                        checkEdit.CheckState = CheckState.Unchecked;
                                            break;
                                    case CheckState.Unchecked:
                                        checkEdit.CheckState = CheckState.Indeterminate;
                                            break;
                                    case CheckState.Indeterminate:
                                        checkEdit.CheckState = CheckState.Checked;
                                            break;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                checkEdit.Checked = !checkEdit.Checked;
                            }
                            // Closing the editor commits the toggled state through the set-data
                            // branch.
                            grid.CloseEditor();
                        }
                        ((DevExpress.Utils.DXMouseEventArgs) e).Handled = true;
                    }
                    else if (gridHitInfo.Column.RealColumnEdit is RepositoryItemHyperLinkEdit)
                    {
                        //just invoke the method if the cell is pressed:

                        RaiseLeave();
                        // The member is a method: a click invokes it on the row inside an undo
                        // action and a delay bracket, both closed even if the method throws.
                        var propertyInfo = (BindPropertyInfo)(gridHitInfo.Column.Tag);

                        var dataSource = ((IList)grid.DataSource);

                        if (dataSourceRowIndex >= 0 && dataSourceRowIndex < dataSource.Count)
                        {
                            var source = dataSource[dataSourceRowIndex];
                            try
                            {
                                UndoRedoManager.Instance.BeginAction(BindSupport.ForceBeginAction);
                                Delayed.BeginDelay();
                                propertyInfo.Invoke(source, null);
                            }
                            finally
                            {
                                Delayed.EndDelay();
                                UndoRedoManager.Instance.EndAction();
                            }
                        }
                    }
                    else if (gridHitInfo.Column.RealColumnEdit is RepositoryItemPopupContainerEdit)
                    {
                        grid.FocusedRowHandle = gridHitInfo.RowHandle;
                        grid.FocusedColumn = gridHitInfo.Column;
                        grid.ShowEditor();

                        // Reads the raw value by reflection and hands it to the column's popup
                        // view; an empty popup container is first filled with the type's popup
                        // control.
                        var propertyInfo = (PropertyInfo) (gridHitInfo.Column.Tag);
                        var dataSource = ((IList) grid.DataSource);
                        var popupContainerEdit = grid.ActiveEditor as PopupContainerEdit;
                        if (popupContainerEdit != null && dataSourceRowIndex >= 0 && dataSourceRowIndex < dataSource.Count)
                        {
                            var source = dataSource[dataSourceRowIndex];
                            var value = propertyInfo.GetValue(source, null);

                            if (popupContainerEdit.Properties.PopupControl.Controls.Count == 0)
                            {
                                SetPopupContainerProperties(popupContainerEdit.Properties.PopupControl);
                                Control view =
                                    BindSupport.GetPopupControl(propertyInfo.PropertyType);
                                    popupContainerEdit.Properties.PopupControl.Controls.Add(view);
                            }
                            Control viewControl = popupContainerEdit.Properties.PopupControl.Controls[0];

                            BindSupport.Assign(viewControl, value);
                        }
                    }
                    else if (gridHitInfo.Column.RealColumnEdit is RepositoryItemButtonEdit)
                    {
                        RaiseLeave();
                        grid.FocusedRowHandle = gridHitInfo.RowHandle;
                        grid.FocusedColumn = gridHitInfo.Column;
                        grid.ShowEditor();
                        // Only a click on the button area edits the file or folder; a click
                        // elsewhere closes the editor.
                        if (ButtonPressedInEditor(grid, location))
                        {
                            var propertyInfo = (BindPropertyInfo) (gridHitInfo.Column.Tag);

                            var dataSource = ((IList) grid.DataSource);
                            if (dataSourceRowIndex >= 0 && dataSourceRowIndex < dataSource.Count)
                            {
                                var source = dataSource[dataSourceRowIndex];

                                if (propertyInfo.PropertyType == typeof(FileInfo) ||
                                    propertyInfo.PropertyType == typeof(DirectoryInfo) ||
                                    propertyInfo.PropertyType == typeof(FileSystemInfo)) 
                                {
                                    EditFileInfo(source, propertyInfo);
                                    grid.CloseEditor();
                                }
                            }
                        }
                        else
                        {
                            grid.CloseEditor();
                        }
                    }
                    // RaiseLeave runs for every handled cell click, even when a branch has already
                    // called it.
                    RaiseLeave(); //just one:
                }
            }
        }

        /// <summary>
        /// Ends drag-extending of the check-cell selection.
        /// </summary>
        private void gridView_MouseUp(object sender, MouseEventArgs e)
        {
            extendingSelection = false;
        }

        /// <summary>
        /// While extending, each cell the mouse passes over becomes focused and selected.
        /// </summary>
        private void gridView_MouseMove(object sender, MouseEventArgs e)
        {
            if (extendingSelection)
            {
                var gridView = sender as GridView;
                var info = gridView.CalcHitInfo(e.Location);
                if (info.InRowCell)
                {
                    gridView.FocusedRowHandle = info.RowHandle;
                    gridView.FocusedColumn = info.Column;
                    gridView.SelectCell(info.RowHandle, info.Column);
                }
            }
        }

        /// <summary>
        /// True when the location falls in the right-button strip of the active button editor's
        /// cell; false when there is no button editor or the view info is missing. Example: a cell
        /// at X 200 with a width of 150 and buttons 20 wide gives the strip from X 330 to 350.
        /// </summary>
        private static bool ButtonPressedInEditor(GridView view, Point location)
        {
            var editor = view.ActiveEditor as ButtonEdit;
            if (editor != null)
            {
                var hitInfo = view.CalcHitInfo(location);
                ButtonEditViewInfo be = ((BaseEdit) editor).GetViewInfo() as ButtonEditViewInfo;
                GridViewInfo gv = view.GetViewInfo() as GridViewInfo;
                if (be != null && gv != null)
                {
                    var cur = gv.GetGridCellInfo(hitInfo);
                    if (cur != null)
                    {
                        var buttonRect = new Rectangle(cur.Bounds.X + cur.Bounds.Width - be.RightButtons.Width,
                                                       cur.Bounds.Y, be.RightButtons.Width, cur.Bounds.Height);
                        return buttonRect.Contains(@location);
                    }
                }
            }
            return false;
        }

        private void SetColumnName(GridColumn column, int index)
        {
            if (index < 0)
            {
                return;
            }

            //Hack:
            //Column names are needed for GridControl.SaveLayoutToRegistry/GridControl.RestoreLayoutToRegistry 
            //That call destroy the whole grid and should be avoided, but it does allow to find the right column
            //which is not bounded, but only there for information purposes.
            column.Name = "Column" + index;
            // Name and FieldName are both set, so index 2 gives "Column2"; the field name matches
            // no member, and the data comes through the unbound-data event.
            column.FieldName = "Column" + index;
        }

        /// <summary>
        /// The caption comes from the member's label after the name is set; doubles get a second
        /// line with the unit, which the 40-pixel header height leaves room for.
        /// </summary>
        private void SetColumnCaptionAndName(GridColumn column, BindPropertyInfo memberInfo, int index)
        {
            SetColumnName(column, index);
            column.Caption = GetColumnName(memberInfo);
        }

        /// <summary>
        ///  We need some way to show units in the header of a column:
        /// </summary>
        private string GetColumnName(BindPropertyInfo propertyInfo)
        {
            var name = propertyInfo.GetLabel(null);
            var unit = propertyInfo.GetUnitString();

            // Only double members show the unit; double? members and all other members show the
            // plain label.
            if (!(propertyInfo.PropertyType == typeof (double)))
            {
                return name;
            }

            return name + "\n" + unit;
        }

        /// <summary>
        /// A Color.Empty background keeps the default fill, and the foreground color is applied in
        /// every case.
        /// </summary>
        private void SetCellColors(object dataSource, BindPropertyInfo memberInfo, RowCellCustomDrawEventArgs e)
        {
            var foreColor = BindSupport.GetForeColor(null, dataSource, memberInfo);
            Color backColor = BindSupport.GetBackColor(null, dataSource, memberInfo);
            if (!backColor.Equals(Color.Empty))
            {
                e.Graphics.FillRectangle(new SolidBrush(backColor), e.Bounds);
            }
            e.Appearance.ForeColor = foreColor;
        }

        /// <summary>
        /// Best-fits every column, then keeps file and folder columns at least 300 wide; columns
        /// whose Tag is not a PropertyInfo keep the fitted width.
        /// </summary>
        private void FitColumns()
        {
            var gridView = (GridView) gridControl.Views[0];
            foreach (GridColumn gridColumn in gridView.Columns)
            {
                gridColumn.BestFit();

                var gridPropertyInfo = gridColumn.Tag as PropertyInfo;
                if (gridPropertyInfo != null)
                {
                    if (gridPropertyInfo.PropertyType == typeof (FileInfo) ||
                        gridPropertyInfo.PropertyType == typeof(FileSystemInfo) || 
                        gridPropertyInfo.PropertyType == typeof(DirectoryInfo))
                    {
                        //FixedWith + extended mouse area for click
                        gridColumn.Width = Math.Max(gridColumn.Width, 300);
                    }
                }
            }
        }

        /// <summary>
        /// Restarting the timer debounces changes: three changes 50 ms apart produce a single tick
        /// 200 ms after the last one.
        /// </summary>
        private void GridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (selectionComponent != null)
            {
                timer.Stop();
                timer.Start();
            }
        }

        /// <summary>
        /// Stops first, so the tick fires once per burst; a null selection leaves the target
        /// unchanged, and Invoke runs the assignment on the grid's thread.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            var selection = GetSelectedOrFocusedObject();
            if (selection != null)
            {
                gridControl.Invoke(new TaskDelegate(RegisterSelectionAssignment), selection);
            }
        }

        /// <summary>
        /// Applies the optional converter to the row, then assigns the result to the target
        /// component.
        /// </summary>
        private void RegisterSelectionAssignment(object selection)
        {
            object target = selection;
            if (selectionConverter != null)
            {
                target = selectionConverter.Convert(selection);
            }
            BindSupport.Assign(selectionComponent, target);
        }

        /// <summary>
        /// Prefers the first selected row, then a valid focused row; group rows (negative handles)
        /// and an empty grid give null.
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
