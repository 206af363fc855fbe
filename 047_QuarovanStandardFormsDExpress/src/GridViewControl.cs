/*
 * Hosts a DevExpress grid bound to a generic IList, with a toolbar and context menu for adding,
 * inserting, deleting, copying, pasting, bulk-editing, unit-editing and exporting rows, plus
 * category and column-filter combos that decide which columns are shown. Toolbar items are bound
 * by member name through BindSupport to the protected command methods, and IsVisible and IsEnabled
 * answer for those same names from flags that UpdateButtons recomputes from the selection. The
 * control listens to the static DataEventPublisher so that outside changes to items of its item
 * type refresh the grid, and it publishes its own adds, inserts, deletes, pastes and selection
 * changes back through that publisher. Grid selection changes are held back by a timer and
 * broadcast once it fires, and the IsSelectionChanging and isAddRemove flags stop the control
 * reacting to notifications it caused itself. UpdateColumns recomputes column visibility whenever
 * the data source, category, filter or published data change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Enum;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Forms.DExpress.Interfaces;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Scrolling;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;


namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// A grid view user control with a toolbar for editing, copying, pasting and exporting table data.
    /// </summary>
    public partial class GridViewControl : UserControl, 
        IVisibleEnabled, 
        IHasBindableChildren
    {
        /// <summary>
        /// Supported exported file types.
        /// </summary>
        public static ExportFileTypes[] SupportedExportedFileTypes = new[]
        {
            ExportFileTypes.csv,
            ExportFileTypes.txt,
            ExportFileTypes.pdf,
            ExportFileTypes.xls,
            ExportFileTypes.xlsx,
            ExportFileTypes.shp,
        };

        /// <summary>
        /// This delegate gives implementers the option to prevent/allow deletion of items
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public delegate bool OnCanDelete(Object obj);

        /// <summary>
        /// Lets UpdateColumns call itself again through Invoke when it is reached from a thread
        /// other than the one that owns the control.
        /// </summary>
        private delegate void UpdateColumnDelegate(bool argument);

        /// <summary>
        /// Starting value of the color editor in EditCommand when the selected cells do not all
        /// show the same display text.
        /// </summary>
        private const string whiteEditValue = "255;255;255";

        /// <summary>
        /// Raises when row is added.
        /// </summary>
        public event EventHandler<GridViewChangeArgs> AfterRowAdd;
        /// <summary>
        /// Raises when row is deleted.
        /// </summary>
        public event EventHandler<GridViewChangeArgs> AfterRowDelete;
        /// <summary>
        /// Raises when row is inserted.
        /// </summary>
        public event EventHandler<GridViewChangeArgs> AfterRowInsert;
        /// <summary>
        /// Raises after row is updated.
        /// </summary>
        public event EventHandler<GridViewCellChangeArgs> AfterRowUpdate;

        /// <summary>
        /// EditCommand compares the shared display text of the selected boolean cells with this
        /// value to decide whether the check editor starts checked.
        /// </summary>
        private const string checkedEditValue = "Checked";
        /// <summary>
        /// Static, so one exporter serves every GridViewControl; SetShapeFileExporter assigns it.
        /// ConvertToShapeFile returns without writing anything while it is null, and ExportTable
        /// can drop the shp choice depending on it.
        /// </summary>
        private static IShapeFileExporter shapeFileExporter;
        /// <summary>
        /// When set, FilterUndeletableIndecesOut passes each selected row's list item to it and
        /// keeps only rows for which it returns true; when null, every selected row may be deleted.
        /// </summary>
        public OnCanDelete CanDelete;
        /// <summary>
        /// Set in GridView_DataSourceChanged from the data source's generic argument and reset to
        /// null when the data source is removed. The publisher handlers compare a sender's exact
        /// runtime type with it, so senders of a derived type do not trigger a refresh.
        /// </summary>
        protected Type ItemType;
        /// <summary>
        /// The "All" category entry. IsColumnCategoryVisible checks it by reference, so the
        /// selected category must be this very instance for every column to pass the category test.
        /// </summary>
        protected readonly CategoryDisplayItem CategoryAll = new CategoryDisplayItem("All", Language.LocalizationManager.GetTranslatedText(typeof(GridViewControl), "All"));
        /// <summary>
        /// Binding context for the toolbar: the constructor links it to this control with
        /// BindSupport.Assign, every bar item is bound against it, and each
        /// BindSupport.Update(ControlPanel) call refreshes the items' visible and enabled state.
        /// </summary>
        protected readonly Panel ControlPanel = new Panel();
        /// <summary>
        /// Items of the category combo, rebuilt by UpdateCategories; when it holds a single entry
        /// IsVisible hides the category combo.
        /// </summary>
        private readonly List<CategoryDisplayItem> categories = new List<CategoryDisplayItem>();
        /// <summary>
        /// Items of the column-filter combo; the first entry is always showAllColumnFilterItem, so
        /// a count above one means real filters exist.
        /// </summary>
        private readonly List<UserColumnFilterDisplayItem> columnFilters = new List<UserColumnFilterDisplayItem>();
        /// <summary>
        /// One UserColumnFilterAggregator per item type, created on first use by GetFilterSet or
        /// GetPropertyFilterLookup and kept for the life of the control.
        /// </summary>
        private readonly Dictionary<Type, UserColumnFilterAggregator> filterAggregationCache = new Dictionary<Type, UserColumnFilterAggregator>();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// allowCopy, allowEdit, allowPaste and allowUnitEdit are recomputed together by
        /// UpdateButtons and returned by IsEnabled for the matching commands.
        /// </summary>
        private bool allowCopy;
        private bool allowEdit;
        private bool allowPaste;
        private bool allowUnitEdit;
        /// <summary>
        /// True while the non-ICreatingList branch of Append, or RemoveAt, changes the list, so
        /// that DataEventPublisher_OnDataListModified ignores the notification those changes raise.
        /// </summary>
        private bool isAddRemove;
        /// <summary>
        /// Re-entry guard for GridViewControl_EnabledChanged, which sets Enabled itself and would
        /// otherwise handle its own change.
        /// </summary>
        private bool isSetEnabled;
        /// <summary>
        /// The "show all" filter entry. UpdateColumnFilters replaces it with a new instance, and
        /// IsUserColumnFilterVisible compares the selection with it by reference.
        /// </summary>
        private UserColumnFilterDisplayItem showAllColumnFilterItem = new UserColumnFilterDisplayItem("All", Language.LocalizationManager.GetTranslatedText(typeof(GridViewControl), "All"));
        private CategoryDisplayItem selectedCategory;
        private UserColumnFilterDisplayItem selectedFilter;
        /// <summary>
        /// Row object that HandleSelection publishes as the sender of the selection change;
        /// GridView_SelectionChanged sets it.
        /// </summary>
        private object selection;
        /// <summary>
        /// A sample item used to ask CurrentContext and BindPropertyInfo which columns to show.
        /// UpdateColumns takes it from the first grid row or, for an empty grid, builds one with
        /// the item type's parameterless constructor; once set it is kept for later calls.
        /// </summary>
        private object defaultRow;
        private bool adjustHeightToFit;
        private bool showToolbar = true;

        /// <summary>
        /// Recorded in GridView_SelectionChanged from the publisher's stopped state.
        /// HandleSelection publishes nothing while it is false, then sets it back to true.
        /// </summary>
        private bool canSendEvents = true;
        /// <summary>
        /// A single dialog instance reused by every EditUnitCommand call.
        /// </summary>
        private readonly SingleUnitDialog unitTypeDialog = new SingleUnitDialog();

        /// <summary>
        /// Whether a selection changed event is sent when the selection changes (disabling this is useful when a grid view is listening to another)
        /// </summary>
        public bool SendSelectionChanged { get; set; } = true;

        /// <summary>
        /// Passed into the SelectionEventArgs that HandleSelection publishes, so listeners know how
        /// a property editor should react to this grid's selection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(default(PropertyEditorReactionType))]
        public PropertyEditorReactionType PropertyEditorReactionType { get; set; } = PropertyEditorReactionType.SelectionBroadcast;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridViewControl"/> class.
        /// </summary>
        public GridViewControl()
        {
            // These two are set before InitializeComponent, and InitializeComponent must run
            // before InitializeBinding because InitializeBinding subscribes to the grid, view,
            // dock controls and bar items that InitializeComponent creates.
            AllowAddDeleteOnly = false;
            HideUnusedColumns = false;
            InitializeComponent();

            IsSelectionChanging = false;

            // Allowing drops is what makes gridControl_DragOver and gridControl_DragDrop receive
            // events.
            GridControl.AllowDrop = true;
            AllowInserts = true;
            AllowUserColumnFilterEdit = true;
            // Starting on the "All" entries makes the category and filter checks pass every column
            // until the user picks something else.
            selectedCategory = CategoryAll;
            selectedFilter = showAllColumnFilterItem;
            // Subscribes, among others, to static publisher events; Dispose removes those
            // subscriptions again.
            InitializeBinding();
            BindSupport.Assign(ControlPanel, this);
        }

        /// <summary>
        /// Gets a value indicating whether selection is currently changing.
        /// </summary>
        public bool IsSelectionChanging { get; private set; }

        /// <summary>
        /// Gets or sets allowed user column filters.
        /// </summary>
        public UserColumnFilters[] AllowedUserColumnFilters { get; set; }

        private List<int> selectedRowIndexList = new List<int>();
        private List<object> selectedObjectList = new List<object>();
        private Dictionary<string, bool> columnValueChangedList = new Dictionary<string, bool>();
        private List<GridCell> selectedCellList = new List<GridCell>();
        private List<GridColumn> selectedColumnIndexList = new List<GridColumn>();
        private List<ValidationResult> inValidObjects = new List<ValidationResult>();
        
        /// <summary>
        /// Gets the caption of this control
        /// </summary>
        public string Caption
        {
            // Returns the control's Text, which is empty unless a caller sets it.
            get { return Text; }
        }

        /// <summary>
        /// Allow rows to be added (in other cases pressing the insert key causes an error).
        /// </summary>
        public bool AllowInserts { get; set; }
        
        /// <summary>
        /// Allow to edit of the user column filters.
        /// </summary>
        public bool AllowUserColumnFilterEdit { get; set; }

        /// <summary>
        /// Redraw the UI
        /// </summary>
        public void ReloadUI()
        {
            // Goes through the overridden Refresh, so the grid's data is reloaded before the
            // control repaints.
            Refresh();
        }

        /// <summary>
        /// Gets the object wrapped by this component's control
        /// </summary>
        /// <returns>The wrapped control</returns>
        public object GetControl()
        {
            // The control itself is the wrapped object.
            return this;
        }

        /// <summary>
        /// redraws the contained grid and the general view
        /// </summary>
        public override void Refresh()
        {
            // GridView is null when the grid has no views or its first view is not a GridView, so
            // the data refresh is skipped in that case.
            if (GridView != null)
            {
                GridView.RefreshData();
            }
            base.Refresh();
        }

        /// <summary>
        /// Retrieves the grid controls
        /// </summary>
        /// <returns>The grid controls within this component</returns>
        public IEnumerable<Component> GetChildComponents()
        {
            // Only the GridControl is returned, not the toolbar or its items.
            return new[]{GridControl};
        }

        /// <summary>
        /// Determines whether a specified element is visible
        /// </summary>
        /// <param name="property">Specifies the element</param>
        /// <returns>True when the element is visible</returns>
        public bool IsVisible(string property)
        {
            // Every toolbar element is reported hidden while the toolbar is hidden. The names
            // compared below come from StaticReflection on the same lambdas that InitializeBinding
            // passes to BindSupport.Bind, so the two sides stay in step if a command is renamed.
            if (!ShowToolbar)
            {
                return false;
            }

            if (StaticReflection.GetMemberName<GridViewControl>(x => x.AddRowCommand()).Equals(property) ||
                StaticReflection.GetMemberName<GridViewControl>(x => x.DeleteRowCommand()).Equals(property))
            {
                // Add and Delete are shown only while the grid's embedded navigator is enabled.
                return GridControl.EmbeddedNavigator.Enabled;
            }

            // Copy, paste, edit, insert, fit columns and export are hidden in add/delete-only
            // mode. EditUnitCommand is not in this list and falls through to the final true.
            if (new[]
            {
                StaticReflection.GetMemberName<GridViewControl>(x => x.CopyCommand()),
                StaticReflection.GetMemberName<GridViewControl>(x => x.PasteCommand()),
                StaticReflection.GetMemberName<GridViewControl>(x => x.EditCommand()),
                StaticReflection.GetMemberName<GridViewControl>(x => x.InsertRowCommand()),
                StaticReflection.GetMemberName<GridViewControl>(x => x.ShowColumnsCommand()),
                StaticReflection.GetMemberName<GridViewControl>(x => x.ExportTable())
            }.Contains(property))
            {
                return !AllowAddDeleteOnly;
            }

            if (StaticReflection.GetMemberName<GridViewControl>(x => x.CutCommand()).Equals(property))
            {
                // Cut is always reported hidden.
                return false;
            }
            
            if (StaticReflection.GetMemberName<GridViewControl>(x => x.SelectedFilter).Equals(property))
            {
                // The filter combo needs at least one real filter beside "All", and it must be
                // editable.
                return columnFilters.Count > 1 && AllowUserColumnFilterEdit;
            }

            if (StaticReflection.GetMemberName<GridViewControl>(x => x.SelectedCategory).Equals(property))
            {
                // The category combo is shown only when the filter combo has no real filters, so
                // at most one of the two combos is visible. For example three categories and one
                // filter entry show the category combo, while three categories and four filter
                // entries show only the filter combo, if it is editable.
                return categories.Count > 1 && columnFilters.Count <= 1;
            }

            return true;
        }

        /// <summary>
        /// Determines whether a specified element is de-/activated
        /// </summary>
        /// <param name="property">Specifies the element</param>
        /// <returns>True when the element is activated</returns>
        public bool IsEnabled(string property)
        {
            // Enabled states mirror the flags computed by UpdateButtons; Add and Delete follow the
            // embedded navigator instead.
            if (StaticReflection.GetMemberName<GridViewControl>(x => x.AddRowCommand()).Equals(property))
            {
                return GridControl.EmbeddedNavigator.Enabled;
            }

            if (StaticReflection.GetMemberName<GridViewControl>(x => x.DeleteRowCommand()).Equals(property))
            {
                return GridControl.EmbeddedNavigator.Enabled;
            }

            if (StaticReflection.GetMemberName<GridViewControl>(x => x.CopyCommand()).Equals(property))
            {
                return allowCopy;
            }

            if (StaticReflection.GetMemberName<GridViewControl>(x => x.PasteCommand()).Equals(property))
            {
                return allowPaste;
            }

            if (StaticReflection.GetMemberName<GridViewControl>(x => x.EditCommand()).Equals(property))
            {
                return allowEdit;
            }

            if (StaticReflection.GetMemberName<GridViewControl>(x => x.EditUnitCommand()).Equals(property))
            {
                return allowUnitEdit;
            }

            if (StaticReflection.GetMemberName<GridViewControl>(x => x.SelectedFilter).Equals(property))
            {
                // The filter combo stays visible whenever IsVisible allows it but is greyed out
                // when user filter editing is off.
                return AllowUserColumnFilterEdit;
            }
            
            // Any other element, including Insert, Fit columns and Export, is always enabled.
            return true;
        }

        /// <summary>
        /// Dispose the control
        /// </summary>
        /// <param name="disposing">When true, this method is called from within the Dispose method, otherwise from finalizer</param>
        protected override void Dispose(bool disposing)
        {
            // The publisher and localization events are static, so their handler lists keep
            // references to this instance until the handlers are removed here; the grid-level
            // subscriptions belong to child controls and end with them.
            EventPublisher.DataEventPublisher.OnChanged -= OnpublisherChanged;
            EventPublisher.DataEventPublisher.OnCreated -= OnDataListChanged;
            EventPublisher.DataEventPublisher.OnDeleted -= OnDataListChanged;
            EventPublisher.DataEventPublisher.OnAfterChange -= OnPublisherAfterChange;
            EventPublisher.DataEventPublisher.OnSelectionChanged -= DataEventPublisher_OnSelectionChanged;
            EventPublisher.DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
            Language.LocalizationManager.CultureChanged -= LocalizationManager_CultureChanged;
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the binding.
        /// </summary>
        private void InitializeBinding()
        {
            // The handler keeps the control enabled; per-command enabling is done through
            // IsEnabled.
            EnabledChanged += GridViewControl_EnabledChanged;
            EventPublisher.DataEventPublisher.OnChanged += OnpublisherChanged;
            EventPublisher.DataEventPublisher.OnCreated += OnDataListChanged;
            EventPublisher.DataEventPublisher.OnDeleted += OnDataListChanged;
            EventPublisher.DataEventPublisher.OnAfterChange += OnPublisherAfterChange;
            EventPublisher.DataEventPublisher.OnSelectionChanged += DataEventPublisher_OnSelectionChanged;
            EventPublisher.DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            Language.LocalizationManager.CultureChanged += LocalizationManager_CultureChanged;

            // Selection changes go through a timer before they are broadcast; see
            // GridView_SelectionChanged and HandleSelection.
            GridView.SelectionChanged += GridView_SelectionChanged;
            GridView.DataSourceChanged += GridView_DataSourceChanged;

            GridView.CellValueChanged += GridViewCellValueChanged;

            // Row count, master row expand and collapse, control resize and toolbar height changes
            // all lead to ResizeIfNeeded, which only acts when AdjustHeightToFit is on.
            GridView.RowCountChanged += GridViewOnRowCountChanged;
            GridView.MasterRowCollapsed += GridViewOnMasterRowCollapsedOrExpanded;
            GridView.MasterRowExpanded += GridViewOnMasterRowCollapsedOrExpanded;
            // Key presses inside an open cell editor and on the grid itself both go to OnKeyDown.
            GridControl.EditorKeyDown += GridControl_EditorKeyDown;
            GridControl.KeyDown += GridControl_KeyDown;

            GridControl.DragOver += gridControl_DragOver;
            GridControl.DragDrop += gridControl_DragDrop;
            GridView.MouseDown += GridViewOnMouseDown;
            GridView.GotFocus += GridViewOnGotFocus;
            GridView.LostFocus += GridViewOnLostFocus;

            // The navigator's enabled state feeds IsVisible and IsEnabled for Add and Delete, so
            // the toolbar is recomputed when it changes.
            GridControl.EmbeddedNavigator.EnabledChanged += EmbeddedNavigator_EnabledChanged;
            Resize += OnResize;

            // The toolbar is multi-line, so its dock height can change and with it the height
            // AdjustGridSize computes.
            barDockControlTop.SizeChanged += BarDockControlTopOnSizeChanged;

            // Each bar item is tied to a command method or property by member name; its visibility
            // and enabled state come from IsVisible and IsEnabled with that name.
            BindSupport.Bind<GridViewControl>(ControlPanel, CutBarItem, x => x.CutCommand());
            BindSupport.Bind<GridViewControl>(ControlPanel, CopyBarItem, x => x.CopyCommand());
            BindSupport.Bind<GridViewControl>(ControlPanel, PasteBarItem, x => x.PasteCommand());
            BindSupport.Bind<GridViewControl>(ControlPanel, AddBarItem, x => x.AddRowCommand());
            BindSupport.Bind<GridViewControl>(ControlPanel, InsertBarItem, x => x.InsertRowCommand());
            BindSupport.Bind<GridViewControl>(ControlPanel, DeleteBarItem, x => x.DeleteRowCommand());
            BindSupport.Bind<GridViewControl>(ControlPanel, ShowAllColumnBarItem, x => x.ShowColumnsCommand());
            BindSupport.Bind<GridViewControl>(ControlPanel, EditSelectedCellsBarItem, x => x.EditCommand());
            BindSupport.Bind<GridViewControl>(ControlPanel, EditUnitSelectedCellsBarItem, x => x.EditUnitCommand());
            BindSupport.Bind<GridViewControl>(ControlPanel, ExportBarItem, x => x.ExportTable());
            BindSupport.Bind<GridViewControl>(ControlPanel, CategoryBarEditItem, x => x.SelectedCategory);
            BindSupport.Bind<GridViewControl>(ControlPanel, userColumnFilterBarEditItem, x => x.SelectedFilter);

            // The timer is set up on Load, so selection broadcasts use the configured interval
            // only after the control has loaded.
            Load += GridViewControl_Load;
        }

        private void GridViewOnLostFocus(object sender, EventArgs eventArgs)
        {
            // Removing the shortcuts while the grid has no focus keeps the toolbar from taking
            // Ctrl+C, Ctrl+V and Ctrl+X away from other controls; GridViewOnGotFocus puts them
            // back.
            PasteBarItem.ItemShortcut = null;
            CopyBarItem.ItemShortcut = null;
            CutBarItem.ItemShortcut = null;
        }

        private void GridViewOnGotFocus(object sender, EventArgs eventArgs)
        {
            PasteBarItem.ItemShortcut = new BarShortcut(Keys.Control | Keys.V);
            CopyBarItem.ItemShortcut = new BarShortcut(Keys.Control | Keys.C);
            CutBarItem.ItemShortcut = new BarShortcut(Keys.Control | Keys.X);
        }

        private void GridViewOnMouseDown(object sender, MouseEventArgs mouseEventArgs)
        {
            // Only a left click with Alt as the sole modifier starts dragging a row; any other
            // click is left to the grid.
            if (ModifierKeys != Keys.Alt
                || mouseEventArgs.Button != MouseButtons.Left)
            {
                return;
            }

            var hitInfo = GridView.CalcHitInfo(new Point(mouseEventArgs.X, mouseEventArgs.Y));

            // Clicks on headers, empty space or other non-row areas do not start a drag.
            if (hitInfo.InRow)
            {
                var selectedIndex = hitInfo.RowHandle;
                GridView.SelectRow(selectedIndex);
                // The row's data object itself is the drag payload, which gridControl_DragOver and
                // gridControl_DragDrop of another grid can accept.
                DoDragDrop(GridView.GetRow(selectedIndex), DragDropEffects.Link);
            }
        }

        private void EmbeddedNavigator_EnabledChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void GridViewControl_Load(object sender, EventArgs e)
        {
            // 200 ms is the wait between the last grid selection change and the broadcast in
            // HandleSelection.
            timer.Interval = 200;
            timer.Tick += timer_Tick;
        }

        private void LocalizationManager_CultureChanged(object sender, EventArgs e)
        {
            // Category and filter texts are translated when the lists are rebuilt, so both lists
            // are rebuilt after the culture changes.
            UpdateCategories();
            UpdateColumnFilters();
        }

        private void OnResize(object sender, EventArgs eventArgs)
        {
            ResizeIfNeeded();
        }

        private void BarDockControlTopOnSizeChanged(object sender, EventArgs args)
        {
            ResizeIfNeeded();
        }

        private void GridViewOnMasterRowCollapsedOrExpanded(object sender, CustomMasterRowEventArgs rowAllowEventArgs)
        {
            ResizeIfNeeded();
        }

        private void GridViewOnRowCountChanged(object sender, EventArgs eventArgs)
        {
            ResizeIfNeeded();
        }

        /// <summary>
        /// Does nothing unless this control or the static AlwaysAdjustHeightToFit asks for it, and
        /// does nothing for a fill-docked control, whose height docking sets.
        /// </summary>
        private void ResizeIfNeeded()
        {
            if (!AdjustHeightToFit)
            {
                return;
            }
            if (Dock == DockStyle.Fill)
            {
                return;
            }
            AdjustGridSize();
        }

        /// <summary>
        /// Sums the pixel height the view needs: 5 pixels of margin, the horizontal scrollbar if
        /// shown, the column header row, each visible row's calculated height, and for each
        /// expanded master row 25 more when detail tabs are shown plus its detail view's height,
        /// found recursively. For example a 20-pixel header and three 18-pixel rows without a
        /// scrollbar give 5 + 20 + 54 = 79. Returns 0 when no GridViewInfo is available.
        /// </summary>
        private static int GetGridViewHeight(Graphics gr, GridView gridView)
        {
            var viewInfo = gridView.GetViewInfo() as GridViewInfo;
            if (viewInfo == null)
            {
                return 0;
            }
            var height = 5;

            // The scroll information is read through reflection from a non-public field; if the
            // field is not found, the scrollbar adds nothing.
            var di = typeof(GridView).GetField("scrollInfo", BindingFlags.NonPublic | BindingFlags.Instance);
            if (di != null)
            {
                var info = (ScrollInfo)di.GetValue(gridView);
                if (info.HScrollVisible)
                {
                    height += info.HScroll.Height;
                }
            }

            var columnPanelRowHeight = gridView.ColumnPanelRowHeight;
            height += columnPanelRowHeight;

            for (var i = 0; i < gridView.RowCount; i++)
            {
                // i is a visible row index, so it is turned into a row handle before the row
                // height is asked for.
                var rh = gridView.GetVisibleRowHandle(i);
                height += viewInfo.CalcRowHeight(gr, rh, 0, 0);
                if (gridView.IsMasterRow(rh)
                    && gridView.GetMasterRowExpanded(rh))
                {
                    if (gridView.OptionsDetail.ShowDetailTabs)
                    {
                        height += 25;
                    }
                    // Only the first detail view (relation index 0) is measured, and only when it
                    // is a GridView.
                    var view = gridView.GetDetailView(rh, 0) as GridView;
                    if (view != null)
                    {
                        height += GetGridViewHeight(gr, view);
                    }
                }
            }

            return height;
        }

        private void AdjustGridSize()
        {
            // Starts from the toolbar's dock height so the grid below it is not cut off; with the
            // designer's 35-pixel toolbar and the 79-pixel grid above, Height becomes 114.
            var height = barDockControlTop.Height;
            var gr = CreateGraphics();

            height += GetGridViewHeight(gr,gridView1);

            if (gridView1.RowCount <= 0) // add extra for showing help text
            {
                height += 50;
            }

            Height = height;
        }

        private void GridViewCellValueChanged(object sender, CellValueChangedEventArgs args)
        {
            // Nothing is computed when no one listens to AfterRowUpdate.
            if (AfterRowUpdate == null)
            {
                return;
            }
            var rowIndex = args.RowHandle;
            // The row object is taken from the view at the row handle, so sorting and filtering
            // are respected.
            var collection = GridView.DataSource as IList;
            // rowObject stays null when the data source is not an IList.
            object rowObject = null;
            if (collection != null)
            {
                rowObject = GridView.GetRow(rowIndex);
            }
            // The reported property name is the name of the PropertyInfo in the column's Tag when
            // there is one, otherwise the column's FieldName.
            var propertyName = args.Column.FieldName;
            var propertyInfo = args.Column.Tag as PropertyInfo;
            if (propertyInfo != null)
            {
                propertyName = propertyInfo.Name;
            }
            AfterRowUpdate(this,new GridViewCellChangeArgs(rowObject, rowIndex, propertyName, args.Value));
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // The notification comes from this control's own Append or RemoveAt, which handle the
            // grid themselves.
            if (isAddRemove)
            {
                return;
            }
            // Only changes to the list bound to this grid matter; other lists are compared by
            // reference and ignored.
            if (sender != GridControl.DataSource)
            {
                return;
            }
            if (GridControl.InvokeRequired)
            {
                // The publisher may raise this event on another thread, and the grid must be
                // refreshed on its own thread.
                GridControl.Invoke(new DataEventPublisherEventDelegate(DataEventPublisher_OnDataListModified), sender, e);
                return;
            }
            // Set during the refresh so that selection events raised by reloading the rows are not
            // broadcast or acted upon.
            IsSelectionChanging = true;

            try
            {
                GridView.RefreshData();
            }
            catch
            {
                //NOSONAR documented
            }

            // false keeps the positions of columns that were already visible; only columns that
            // become visible get their index back.
            UpdateColumns(false);
            IsSelectionChanging = false;
        }

        private void GridControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Handled is true when OnKeyDown added a row or blocked Delete.
            e.Handled = OnKeyDown(e.KeyCode, e.Modifiers);
        }

        private void GridControl_EditorKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = OnKeyDown(e.KeyCode, e.Modifiers);
        }

        private bool OnKeyDown(Keys keyCode, Keys modifiers)
        {
            // Enter or Tab without modifiers on the last visible column of the last row adds a new
            // row, but only while the navigator allows adding.
            if (modifiers == Keys.None && (keyCode == Keys.Enter || keyCode == Keys.Tab)
            && GridControl.EmbeddedNavigator.Enabled
            && GridView.IsLastRow
            && GridView.FocusedColumn.VisibleIndex == GridView.VisibleColumns.Count - 1)
            {
                //To commit the current edited value to datasource
                gridView1.PostEditor();

                // AddRow also publishes the new item and opens an editor on its first editable
                // column.
                AddRow();

                return true;
            }
            // With the navigator disabled, an unmodified Delete key is reported handled so the
            // grid does not act on it; every other key passes through.
            return modifiers == Keys.None && keyCode == Keys.Delete && !GridControl.EmbeddedNavigator.Enabled;
        }

        private void GridViewControl_EnabledChanged(object sender, EventArgs e)
        {
            // Whenever something disables the control it is enabled again at once; isSetEnabled
            // stops the nested Enabled = true from re-entering this logic.
            if (Enabled || isSetEnabled)
            {
                return;
            }
            isSetEnabled = true;
            Enabled = true;
            isSetEnabled = false;
        }

        private void GridView_DataSourceChanged(object sender, EventArgs e)
        {
            if (GridControl.DataSource == null)
            {
                // With no data source there is no item type; buttons, categories, filters and
                // columns are left as they were.
                ItemType = null;
                return;
            }
            Type type = GridControl.DataSource.GetType();
            // The item type is the first generic argument of the data source's first generic
            // superclass.
            ItemType = TypeHelper.GetGenericArgumentsFromFirstGenericSuperClass(type)[0];
            // Order matters: categories and filters are rebuilt before UpdateColumns(true) reads
            // them, and reset puts every visible column back in its collection order for the new
            // data.
            UpdateButtons();
            UpdateCategories();
            UpdateColumnFilters();
            UpdateColumns(true);

            //This is here since it is possible to add this object into the Project in a less strict mode
            UniqueNameProvider.Register(GridControl.DataSource as IList);
        }

        private IEnumerable<string> GetFilterSet(Type type)
        {
            // A non-empty AllowedUserColumnFilters list replaces the filters found by the
            // aggregator; an empty or null list falls back to them.
            if (AllowedUserColumnFilters != null && AllowedUserColumnFilters.Any())
            {
                return AllowedUserColumnFilters.Select(f => f.ToString()).ToList();
            }

            if (!filterAggregationCache.ContainsKey(type))
            {
                filterAggregationCache.Add(type, new UserColumnFilterAggregator(type));
            }
            return filterAggregationCache[type].GetFilterSet();
        }

        /// <summary>
        /// The per-property lookup always comes from the aggregator, even when
        /// AllowedUserColumnFilters limits the offered filter set.
        /// </summary>
        private ILookup<string, string> GetPropertyFilterLookup(Type type)
        {
            if (!filterAggregationCache.ContainsKey(type))
            {
                filterAggregationCache.Add(type, new UserColumnFilterAggregator(type));
            }
            return filterAggregationCache[type].GetPropertyFilterLookup();
        }

        private void UpdateColumnFilters()
        {
            // Without a data source the old filter list is kept and only the combo is refilled
            // from it.
            if (GridControl.DataSource != null)
            {
                var t = GetCollectionItemType();
                // A new "All" entry with the current translation replaces the old instance; the
                // loop below moves the selection onto it.
                showAllColumnFilterItem = new UserColumnFilterDisplayItem("All", Language.LocalizationManager.GetTranslatedText(typeof(GridViewControl), "All"));
                columnFilters.Clear();
                columnFilters.Add(showAllColumnFilterItem);
                foreach (var f in GetFilterSet(t))
                {
                    // Each filter's display text is translated against the item type, while the
                    // entry's Text stays the untranslated filter key.
                    columnFilters.Add(new UserColumnFilterDisplayItem(f, Language.LocalizationManager.GetTranslatedText(t, f)));
                }
            }

            userColumnFilterComboBox.Items.Clear();
            userColumnFilterComboBox.Items.AddRange(columnFilters);
            // The selection is moved onto the entry in the new list with the same Text. For
            // example, when "All" was selected, selectedFilter becomes the new
            // showAllColumnFilterItem, so the reference test in IsUserColumnFilterVisible still
            // holds. The field is set directly, so no change notification or column update happens
            // here.
            foreach (UserColumnFilterDisplayItem filter in userColumnFilterComboBox.Items)
            {
                if (filter.Text == selectedFilter.Text)
                {
                    selectedFilter = filter;
                    break;
                }
            }
            BindSupport.Update(ControlPanel);
        }

        private void UpdateCategories()
        {
            var list = new List<string>();
            
            // Categories come from the columns currently in the view, read from each column's Tag
            // member, with empty ones skipped and duplicates removed.
            foreach (GridColumn column in GridView.Columns)
            {
                var category = (column.Tag as MemberInfo).GetCategory();
                if (!string.IsNullOrEmpty(category))
                {
                    list.Add(category);
                }
            }
            var categoriesVisibleInCollection = new List<string>(list.Distinct());

            var visibleCategories = categoriesVisibleInCollection.ToArray();
            if (GridControl.DataSource != null)
            {
                // The category list is rebuilt only while a data source is bound; otherwise the
                // combo is refilled from the previous list.
                var type = GetCollectionItemType();
                categories.Clear();
                categories.Add(CategoryAll);
                bool allCategoriesInCollection = false;
                foreach (var category in visibleCategories)
                {
                    if (CategoryAll.Text == category)
                    {
                        allCategoriesInCollection = true; // no need to show all separately.
                    }
                    // Entries keep the raw category as Text, which IsColumnCategoryVisible
                    // compares with CategoryAttribute, and a translation for display.
                    categories.Add(new CategoryDisplayItem(category, Language.LocalizationManager.GetTranslatedText(type, category)));
                }
                if (allCategoriesInCollection)
                {
                    // A real category whose text equals the "All" entry's Text takes that entry's
                    // place in the list.
                    categories.Remove(CategoryAll);
                }
                else
                {
                    // Refreshes the shared "All" entry's display text for the current culture.
                    CategoryAll.TranlatedText = Language.LocalizationManager.GetTranslatedText(typeof(GridViewControl), "All");
                }
            }

            // Update combobox categories.
            int selectedCategoryIndex = CategoryComboBox.Items.IndexOf(CategoryBarEditItem.EditValue);
            // The previous selection is found by looking the bar item's current value up in the
            // old combo items before they are cleared.
            var previousCategory = selectedCategoryIndex > -1 ? CategoryComboBox.Items[selectedCategoryIndex] as CategoryDisplayItem : null;
            CategoryComboBox.Items.Clear();
            CategoryComboBox.Items.AddRange(categories);
            if (previousCategory != null)
            {
                // Reselection goes through the SelectedCategory setter, which also runs
                // UpdateColumns(true); if the old category no longer exists, the field keeps its
                // old value.
                var matchingCategory = categories.FirstOrDefault(c => c.Text == previousCategory.Text);
                if (matchingCategory != null)
                {
                    SelectedCategory = matchingCategory;
                }
            }
            BindSupport.Update(ControlPanel);
        }

        private Type GetCollectionItemType()
        {
            // Uses the data source's own generic argument first, then its first generic
            // superclass: a List<Foo> gives Foo directly, and a class derived from List<Foo> with
            // no type parameters of its own gives Foo through the superclass.
            var type = GridControl.DataSource.GetType().GetGenericArguments().FirstOrDefault() ?? 
                       TypeHelper.GetGenericArgumentsFromFirstGenericSuperClass(GridControl.DataSource.GetType()).FirstOrDefault();

            if(type == null)
            {
                throw new InvalidOperationException("Could not retrieve the type of the elements in the collection");
            }
            return type;
        }

        internal void UpdateButtons()
        {
            // Copy is allowed as soon as any cell is selected.
            allowCopy = GridView.GetSelectedCells().Length > 0;
            allowPaste = true;
            // When a context is set, it can decide paste permission; the answer for the first
            // item, when the list has one, replaces the answer for the list, and a null answer
            // leaves paste allowed.
            if (GridView.DataSource != null && CurrentContext != null)
            {
                var list = (IList) GridView.DataSource;

                bool? isEnabled = CurrentContext.IsEnabled(list, null);
                if (list.Count > 0)
                {
                    isEnabled = CurrentContext.IsEnabled(list[0], null);
                }

                if (isEnabled != null)
                {
                    allowPaste = (bool) isEnabled;
                }
            }

            // Paste that is still allowed is narrowed by the columns: with rows present, at least
            // one selected cell must lie in a column that is editable, not read-only and whose
            // editor is not read-only; with no rows, any editable, non-read-only column is enough.
            if (allowPaste)
            {
                allowPaste = false;
                if (GridView.RowCount > 0)
                {
                    foreach (var cell in GridView.GetSelectedCells())
                    {
                        if (cell.Column.OptionsColumn.AllowEdit
                            && !cell.Column.OptionsColumn.ReadOnly
                            && !cell.Column.ColumnEdit.ReadOnly)
                        {
                            allowPaste = true;
                            break;
                        }
                    }
                }
                else
                {
                    foreach (GridColumn column in GridView.Columns)
                    {
                        if (column.OptionsColumn.AllowEdit
                            && !column.OptionsColumn.ReadOnly)
                        {
                            allowPaste = true;
                            break;
                        }
                    }
                }
            }
            // Bulk edit needs paste permission and at least one row; unit edit starts from the
            // same value and is narrowed below.
            allowEdit = allowPaste && GridView.RowCount > 0;
            allowUnitEdit = allowEdit;

            Type cellType = null;
            UnitType? unitType = null;
            // Selected cells from columns of different types disable bulk edit. Unit edit is
            // disabled by any BindPropertyInfo column without a unit type or by two such columns
            // with different unit types; for example two double columns holding lengths in
            // different unit types keep Edit enabled and disable Edit Unit.
            foreach (var cell in GridView.GetSelectedCells())
            {
                if (cellType == null)
                {
                    try
                    {
                        // If reading the column type throws, the type stays unknown and the next
                        // cell's column type is tried instead.
                        cellType = cell.Column.ColumnType;
                    }
                    catch
                    {
                        cellType = null;
                    }
                }
                else if (cell.Column.ColumnType != cellType)
                {
                    allowEdit = false;
                }
                // Columns whose Tag is not a BindPropertyInfo do not affect unit edit.
                var propertyInfo = cell.Column.Tag as BindPropertyInfo;
                if (propertyInfo != null)
                {
                    var unitTypeOfColumn = propertyInfo.GetUnitType();
                    if (unitTypeOfColumn == UnitType.None)
                    {
                        allowUnitEdit = false;
                    }
                    else if (null == unitType)
                    {
                        unitType = unitTypeOfColumn;
                    }
                    else if (unitType != unitTypeOfColumn)
                    {
                        allowUnitEdit = false;
                    }
                }
            }

            // Pushes the recomputed flags to the bound toolbar items.
            BindSupport.Update(ControlPanel);
        }

        /// <summary>
        /// Hides or shows the toolbar.
        /// </summary>
        public bool ShowToolbar
        {
            get { return showToolbar; }
            set
            {
                showToolbar = value;
                // The field feeds IsVisible, which reports every toolbar element hidden while it
                // is false.
                Toolbar.Visible = value;
            }
        }

        /// <summary>
        /// ALWAYS adjust the grid view height to fit. Used to switch to always before the control is shown.
        /// </summary>
        public static bool AlwaysAdjustHeightToFit { get; set; }

        /// <summary>
        /// Adjust the grid view height to fit.
        /// </summary>
        public bool AdjustHeightToFit
        {
            get
            {
                // The static switch turns fitting on for every instance regardless of its own
                // setting.
                return AlwaysAdjustHeightToFit || adjustHeightToFit;
            }
            set
            {
                adjustHeightToFit = value;
                if (value)
                {
                    // Turning fitting on resizes at once, even for a fill-docked control, which
                    // ResizeIfNeeded would skip; turning it off leaves the current height as it
                    // is.
                    AdjustGridSize();
                }

            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CategoryDisplayItem SelectedCategory
        {
            get { return selectedCategory; }
            set
            {
                // Every assignment, even of the same value, runs UpdateColumns(true), which puts
                // every visible column back in its collection order.
                selectedCategory = value;
                UpdateColumns(true);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserColumnFilterDisplayItem SelectedFilter
        {
            get { return selectedFilter; }
            set
            {
                // Assigns through the publisher so listeners are notified of the change, then
                // rebuilds column visibility with reset on every assignment.
                DataEventPublisher.SetValueAndNotifyChange(this, ref selectedFilter, value, nameof(SelectedFilter), true);
                UpdateColumns(true);
            }
        }

        /// <summary>
        /// When set, its IsVisible and IsEnabled answers take precedence in UpdateColumns and
        /// UpdateButtons; null answers fall back to the control's own rules.
        /// </summary>
        public IContext CurrentContext { get; set; }

        /// <summary>
        /// Read by IsColumnVisible: when true, a column is shown only if at least one row, or the
        /// sample row, reports its property visible.
        /// </summary>
        public bool HideUnusedColumns { get; set; }

        /// <summary>
        /// When true, IsVisible hides every toolbar command except Add and Delete.
        /// </summary>
        public bool AllowAddDeleteOnly { get; set; }

        public bool EnableMasterViewMode
        {
            // Forwards to the designer-created main view's detail options.
            get { return this.gridView1.OptionsDetail.EnableMasterViewMode; }
            set { this.gridView1.OptionsDetail.EnableMasterViewMode = value; }
        }

        public void SelectColumnFilterAll()
        {
            // Goes through the property so the change is published and the columns are rebuilt.
            SelectedFilter = showAllColumnFilterItem;
        }

        public static double ParseDouble(string value)
        {
            // NaN is the failure marker, so input whose parsed value is NaN is rejected in the
            // same way as text that cannot be parsed.
            var parseResult = ParseDouble(value, double.NaN);
            if (double.IsNaN(parseResult))
            {
                throw new ArgumentException(Language.LocalizationManager.GetTranslatedText(typeof(GridViewControl), "GridViewValueError"), "value");
            }
            return parseResult;
        }

        public static double ParseDouble(string value, double defaultValue)
        {
            double parseResult;
            // Tries the current culture, then en-US, then the invariant culture, and takes the
            // first that succeeds. NumberStyles.Any accepts group separators, so under an en-US
            // current culture "1,5" parses as 15, while under a culture with a comma decimal
            // separator it gives 1.5.
            if (!double.TryParse(value, NumberStyles.Any, CultureInfo.CurrentCulture, out parseResult) &&
                !double.TryParse(value, NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out parseResult) &&
                !double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out parseResult))
            {
                parseResult = defaultValue;
            }
            return parseResult;
        }

        protected GridView GridView
        {
            get
            {
                // Returns the first registered view; the designer registers gridView1 as the only
                // one.
                if (GridControl.Views.Count <= 0)
                {
                    return null;
                }
                return GridControl.Views[0] as GridView;
            }
        }

        [LabelAttribute("Cut")]
        protected void CutCommand()
        {
        }

        /// <summary>
        /// The command methods are protected and reached through BindSupport by member name;
        /// LabelAttribute supplies the caption.
        /// </summary>
        [LabelAttribute("Copy")]
        protected void CopyCommand()
        {
            OnCopy();
        }

        [LabelAttribute("Paste")]
        protected void PasteCommand()
        {
            OnPaste();
        }

        [LabelAttribute("Add")]
        protected void AddRowCommand()
        {
            AddRow();
        }

        [LabelAttribute("Insert")]
        protected void InsertRowCommand()
        {
            InsertRow();
        }

        [LabelAttribute("Delete")]
        protected void DeleteRowCommand()
        {
            DeleteRow();
        }

        [LabelAttribute("Fits columns")]
        [System.ComponentModel.Description("Resizes all columns to fit all contents")]
        protected void ShowColumnsCommand()
        {
            // Sizes every column, including hidden ones, to its content.
            foreach (GridColumn column in GridView.Columns)
            {
                column.BestFit();
            }
        }

        [LabelAttribute("Edit")]
        protected void EditCommand()
        {
            // Nothing happens without a selected cell, and a read-only focused column shows a
            // warning first.
            if (!CheckCanEdit())
            {
                return;
            }

            // The first selected cell's column chooses between the color editor and the value
            // combo for Object columns.
            var column = GridView.GetSelectedCells()[0].Column;
            // Bulk edit writes one value into every selected cell, so all cells must share a
            // column type.
            if (GetCellTypes().Count() > 1)
            {
                Messenger.Show(Language.LocalizationManager.GetTranslatedText(this, "ColumnTypeMismatch"), About.Product, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Distinct compares the anonymous objects by their values, so a count of one means
            // every selected cell shows the same text, and that text then fills the editor.
            var cellValues = GridView.GetSelectedCells()
                                     .Select(t => new
                                     {
                                         CellValue = GridView.GetRowCellDisplayText(t.RowHandle, t.Column),
                                         ColumnType = t.Column.ColumnType
                                     })
                                     .Distinct()
                                     .ToList();
            var hasSingleValue = cellValues.Count == 1;
            var singleValue = hasSingleValue ? cellValues[0].CellValue : null;
            var columnType = cellValues[0].ColumnType;

            // The dialog is built on first use and kept for later calls.
            if (EditForm == null)
            {
                InitEditDialog();
            }
            // All editors share one position on the dialog, so all are hidden before the one
            // matching the column type is shown.
            HideControls();

            switch (columnType.Name)
            {
                case "Decimal":
                case "Double":
                    EditPrefixCombo.Visible = true;
                    EditSelectedDoubleCells.Visible = true;
                    // The prefix combo holds a strategy object; its DefaultForSelected gives the
                    // starting number for the selected cells.
                    EditSelectedDoubleCells.EditValue = ((GridEditValueStrategy<double?>)EditPrefixCombo.EditValue).DefaultForSelected(GridView);
                    break;
                case "Object":
                    if (column.ColumnEdit is RepositoryItemColorEdit)
                    {
                        EditColorCombo.Visible = true;
                        EditColorCombo.EditValue = hasSingleValue ? singleValue : whiteEditValue;
                    }
                    else
                    {
                        // Non-color Object columns are expected to use a combo repository item,
                        // whose items fill the dialog's combo.
                        FillComboBox(hasSingleValue ? singleValue : string.Empty, (RepositoryItemComboBox)column.ColumnEdit);
                        EditSelectedValuesCombo.Visible = true;
                    }
                    break;
                case "Boolean":
                    EditSelectedCheckEdit.Visible = true;
                    // Checked only when every selected cell shows the checked text; mixed or
                    // unchecked cells start unchecked.
                    EditSelectedCheckEdit.Checked = hasSingleValue && singleValue == checkedEditValue;
                    break;
                default:
                    EditSelectedTextCells.Visible = true;
                    EditSelectedTextCells.EditValue = hasSingleValue ? singleValue : string.Empty;
                    break;
            }

            if (EditForm != null)
            {
                // The dialog is modal; OnClickEditDialogOkButton writes the values and closes it.
                EditForm.ShowDialog();
            }
        }

        [LabelAttribute("Edit Unit")]
        protected void EditUnitCommand()
        {
            if (!CheckCanEdit())
            {
                return;
            }

            // Uses the unit type of the first selected cell's property; UpdateButtons enables this
            // command only when all selected BindPropertyInfo columns share that unit type.
            // Columns without a BindPropertyInfo tag open no dialog.
            var propertyInfo = GridView.GetSelectedCells()[0].Column.Tag as BindPropertyInfo;
            if (propertyInfo != null)
            {
                var unitType = AttributesExtensionHelper.GetUnitType(propertyInfo);
                unitTypeDialog.SetUnit(unitType.ToString());
                unitTypeDialog.ShowDialog();
            }
        }

        private void UpdateColumns(bool reset)
        {
            if (InvokeRequired)
            {
                Invoke(new UpdateColumnDelegate(UpdateColumns), reset);
                return;
            }

            // Layout is suspended while visibility and positions of many columns change and
            // resumed at the end.
            GridControl.SuspendLayout();
            // The sample row is taken once from the first grid row and kept for later calls.
            defaultRow = defaultRow ?? gridView1.GetRow(gridView1.GetRowHandle(0));
            if (defaultRow == null && GridControl.DataSource != null)
            {
                // For an empty grid a sample item is built with the parameterless constructor,
                // with publishing off; item types without such a constructor leave it null.
                DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                {
                    if (ItemType != null && ItemType.GetConstructor(Type.EmptyTypes) != null)
                    {
                        defaultRow = Activator.CreateInstance(ItemType);
                    }
                });
            }

            foreach (GridColumn column in gridView1.Columns)
            {
                var wasVisible = column.Visible;
                bool? isVisible = null;
                if (defaultRow != null && CurrentContext != null)
                {
                    // The context is asked per column with the column Tag's text as the property
                    // key; a null answer means the context has no opinion.
                    isVisible = CurrentContext.IsVisible(defaultRow, column.Tag.ToString());
                }
                if (isVisible == null)
                {
                    // Otherwise a column must pass the category, the user filter and the
                    // unused-column tests.
                    isVisible = IsColumnCategoryVisible(column) && IsUserColumnFilterVisible(column) && IsColumnVisible(column);
                }
                column.Visible = isVisible.Value;
                // A column that becomes visible, or every visible column on reset, gets its
                // collection index as visible position. For example, with columns A, B, C where
                // only B was hidden, showing B again with reset false sets its VisibleIndex to 1,
                // while a column the user moved keeps its place until a reset.
                if (column.Visible && (!wasVisible || reset))
                {
                    column.VisibleIndex = column.AbsoluteIndex;
                }
            }

            GridView.Invalidate();
            GridControl.ResumeLayout();
        }

        private bool IsUserColumnFilterVisible(GridColumn column)
        {
            // The "All" filter, checked by reference, shows every column.
            if (selectedFilter == showAllColumnFilterItem)
            {
                return true;
            }

            var memberInfo = (MemberInfo)column.Tag;
            // Primary-rank columns stay visible under any filter.
            if (IsPrimaryRank(memberInfo))
            {
                return true;
            }

            var itemType = GetCollectionItemType();
            var filterLookup = GetPropertyFilterLookup(itemType);
            // An ILookup returns an empty sequence for a missing key, so a column whose property
            // is not listed under any filter is hidden.
            return filterLookup[memberInfo.Name].Contains(selectedFilter.Text);
        }

        private static bool IsPrimaryRank(MemberInfo propertyInfo)
        {
            // True only when the member carries a PropertyOrderAttribute, looked up with
            // inheritance, whose PrimaryRank is 0.
            return Attribute.IsDefined(propertyInfo, typeof(PropertyOrderAttribute), true) &&
                   ((PropertyOrderAttribute)Attribute.GetCustomAttribute(propertyInfo, typeof(PropertyOrderAttribute), true)).PrimaryRank == 0;
        }

        private bool IsColumnCategoryVisible(GridColumn column)
        {
            // The "All" category shows every column.
            if (selectedCategory == CategoryAll)
            {
                return true;
            }

            var memberInfo = (MemberInfo)column.Tag;
            if (IsPrimaryRank(memberInfo))
            {
                return true;
            }

            // The category attribute is compared with the selected entry's untranslated Text, so
            // members without a CategoryAttribute are hidden whenever a specific category is
            // chosen.
            return Attribute.IsDefined(memberInfo, typeof(System.ComponentModel.CategoryAttribute), true) &&
                   ((System.ComponentModel.CategoryAttribute)Attribute.GetCustomAttribute(memberInfo, typeof(System.ComponentModel.CategoryAttribute), true)).Category.Equals(selectedCategory.Text);
        }

        private bool IsColumnVisible(GridColumn column)
        {
            // Without HideUnusedColumns, or with a data source that is not an IList, this test
            // always passes.
            if (HideUnusedColumns)
            {
                var list = (IList)GridControl.DataSource;
                if (list != null)
                {
                    var propertyInfo = (BindPropertyInfo)column.Tag;
                    // One row that reports the property visible is enough to show the column.
                    foreach (var item in list)
                    {
                        if (propertyInfo.IsVisible(item))
                        {
                            return true;
                        }
                    }
                    // When no row reports it visible, the sample row decides; with no sample row
                    // the column is shown only for an empty list. For example three rows that all
                    // report false and no sample row hide the column.
                    if (defaultRow != null)
                    {
                        return propertyInfo.IsVisible(defaultRow);
                    }
                    return list.Count == 0;
                }
            }
            return true;
        }

        private void EditPrefixCombo_EditValueChanged(object sender, EventArgs e)
        {
            // Changing the arithmetic strategy recomputes the suggested number, but only while the
            // numeric editor is the one in use.
            if (EditPrefixCombo.Visible && EditSelectedDoubleCells.Visible)
            {
                EditSelectedDoubleCells.EditValue = ((GridEditValueStrategy<double?>)EditPrefixCombo.EditValue).DefaultForSelected(GridView);
            }
        }

        private bool CheckCanEdit()
        {
            // Without selected cells the caller stops silently.
            if (GridView.GetSelectedCells().Length == 0)
            {
                return false;
            }
            // The read-only test looks at the focused column and shows a warning before refusing.
            if (GridView.FocusedColumn.ReadOnly)
            {
                Messenger.Show(Language.LocalizationManager.GetTranslatedText(this, "ReadOnlyColumn"), About.Product, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        private IEnumerable<Type> GetCellTypes()
        {
            return GridView.GetSelectedCells().Select(t => t.Column.ColumnType).Distinct().ToList();
        }

        private void FillComboBox(string selectedValue, RepositoryItemComboBox repository)
        {
            var items = new List<object>();
            object selectedItem = null;
            // The dialog combo gets a copy of the column repository's items; the item whose
            // ToString equals the cell text becomes the preselected one.
            foreach (var item in repository.Items)
            {
                items.Add(item);
                if (selectedValue == item.ToString())
                {
                    selectedItem = item;
                }
            }

            EditSelectedValuesCombo.Properties.Items.Clear();
            EditSelectedValuesCombo.Properties.Items.AddRange(items);
            // With a non-blank text but no matching item, selectedItem stays null and IndexOf
            // gives -1, leaving nothing selected; a blank text clears the selection directly.
            if (!string.IsNullOrWhiteSpace(selectedValue))
            {
                EditSelectedValuesCombo.SelectedItem = selectedItem;
                EditSelectedValuesCombo.SelectedIndex = items.IndexOf(selectedItem);
                return;
            }
            EditSelectedValuesCombo.SelectedItem = null;
        }

        private void OnClickEditDialogCancelButton(object sender, EventArgs e)
        {
            EditForm.Close();
        }

        private void OnClickEditDialogOkButton(object sender, EventArgs e)
        {
            // All cell writes below form one undo action. ForceBeginAction is cleared while they
            // run and set back to true on every exit path before EndAction.
            UndoRedoManager.Instance.BeginAction(true);
            BindSupport.ForceBeginAction = false;
            if (EditSelectedDoubleCells.Visible)
            {
                // An empty numeric value ends the action and returns without closing the dialog,
                // so the user can enter a value.
                if (EditSelectedDoubleCells.EditValue == null || EditSelectedDoubleCells.ToString() == string.Empty)
                {
                    BindSupport.ForceBeginAction = true;
                    UndoRedoManager.Instance.EndAction();
                    return;
                }
                var strategy = (GridEditValueStrategy<double?>)EditPrefixCombo.EditValue;
                // ParseDouble throws when the text is not a number in any of its three cultures.
                var value = ParseDouble(EditSelectedDoubleCells.EditValue.ToString());
                // Divide with a value that is almost zero is refused with an error, and the dialog
                // still closes below.
                if (strategy is DivideStrategy<double?> && ObjectExtensions.AlmostEquals(value, 0d))
                {
                    Messenger.Show(Language.LocalizationManager.GetTranslatedText(this, "CannotDivideByZero"), About.Product, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // The strategy combines the entered value with each selected cell's current
                    // value.
                    strategy.EvaluateForSelected<double>(GridView, value);
                }
            }
            else if (EditSelectedTextCells.Visible)
            {
                foreach (var cell in GridView.GetSelectedCells())
                {
                    // Text cells receive the text as a string; the column's binding converts it.
                    GridView.SetRowCellValue(cell.RowHandle, cell.Column, EditSelectedTextCells.EditValue.ToString());
                }
            }
            else if (EditSelectedCheckEdit.Visible)
            {
                foreach (var cell in GridView.GetSelectedCells())
                {
                    GridView.SetRowCellValue(cell.RowHandle, cell.Column, EditSelectedCheckEdit.EditValue);
                }
            }
            else if (EditSelectedValuesCombo.Visible)
            {
                // With nothing chosen in the combo no cell is changed, but the dialog still
                // closes.
                if (EditSelectedValuesCombo.SelectedItem != null)
                {
                    foreach (var cell in GridView.GetSelectedCells())
                    {
                        GridView.SetRowCellValue(cell.RowHandle, cell.Column, EditSelectedValuesCombo.SelectedItem);
                    }
                }
            }
            else if (EditColorCombo.Visible)
            {
                foreach (var cell in GridView.GetSelectedCells())
                {
                    GridView.SetRowCellValue(cell.RowHandle, cell.Column, EditColorCombo.EditValue);
                }
            }
            BindSupport.ForceBeginAction = true;
            UndoRedoManager.Instance.EndAction();
            EditForm.Close();
        }

        public void SetLocalizedString()
        {
        }

        public void InsertRow()
        {
            // Inserts after the focused row; see InsertRow(int).
            var focusedRowHandle = GridView.FocusedRowHandle;
            InsertRow(focusedRowHandle);
        }

        public void AddRow()
        {
            var focusedRowHandle = GridView.FocusedRowHandle;
            var selectedRowsCount = GridView.SelectedRowsCount;
            // When a row other than the last is focused and at least one row is selected, and
            // inserts are allowed, the new row goes after the focused one through InsertRow. For
            // example with five rows and handle 2 focused and selected, the item lands at list
            // index 3; with handle 4 focused, 4 + 1 < 5 fails and Append adds at the end.
            if (focusedRowHandle >= 0 && selectedRowsCount > 0 && focusedRowHandle + 1 < GridView.RowCount && AllowInserts)
            {
                InsertRow();
                return;
            }

            // Append returns null when no item could be created, and then no event is raised or
            // editor opened.
            var newObject = Append(focusedRowHandle);
            if (newObject != null)
            {
                if (AfterRowAdd != null)
                {
                    AfterRowAdd(this, new GridViewChangeArgs(newObject));
                }
                // Subscribers hear of the addition through AfterRowAdd first, then through the
                // publisher; finally an editor opens on the first editable column.
                DataEventPublisher.DataListModified(GridControl.DataSource, ListModifyAction.Add, new[] { newObject });
                Edit(newObject);
            }
        }

        public void InsertRow(int index)
        {
            // The row is selected and focused first, then Append places the new item after the
            // list item shown at that handle.
            GridView.SelectRow(index);
            GridView.FocusedRowHandle = index;
            var newObject = Append(index);
            if (newObject != null)
            {
                if (AfterRowInsert != null)
                {
                    // The event carries the row handle that was passed in, not the new item's list
                    // position.
                    AfterRowInsert(this, new GridViewChangeArgs(index, newObject));
                }
                DataEventPublisher.DataListModified(GridControl.DataSource, ListModifyAction.Insert, new[] { newObject });
                Edit(newObject);
            }
        }

        public void DeleteRow(int index)
        {
            // Selects the row, then deletes the selection through the common path with its
            // CanDelete filter.
            GridView.SelectRow(index);
            DeleteRow();
        }

        private int[] FilterUndeletableIndecesOut(int[] indeces)
        {
            if (CanDelete == null)
            {
                return indeces;
            }

            var deletableIndeces = new List<int>();
            foreach (var rowHandle in indeces)
            {
                // Each row handle is turned into the list item through the row object's position
                // in the list, and CanDelete judges that item.
                var row = GridControl.DefaultView.DataController.GetRow(rowHandle);
                // With a data source that is not an IList, no row is kept, so nothing is deleted.
                var list = GridControl.DataSource as IList;
                if (list != null)
                {
                    var listIndex = list.IndexOf(row);
                    var item = list[listIndex];
                    if (CanDelete(item))
                    {
                        deletableIndeces.Add(rowHandle);
                    }
                }
            }
            return deletableIndeces.ToArray();
        }

        private void DeleteRow()
        {
            var selectedRows = GridView.GetSelectedRows();
            selectedRows = FilterUndeletableIndecesOut(selectedRows);
            if (selectedRows.Length != 0)
            {
                selectedRowIndexList.Clear();
                foreach (var rowHandle in selectedRows)
                {
                    // Row handles are turned into data source indexes, because sorting or
                    // filtering can make them differ.
                    selectedRowIndexList.Add(GridView.GetDataSourceRowIndex(rowHandle));
                }
                // Removing from the highest index down keeps lower indexes valid: for indexes 1
                // and 4, removing 4 then 1 takes the right items, while removing 1 first would
                // move the item at 5 to 4.
                selectedRowIndexList.Sort();
                selectedRowIndexList.Reverse();
                foreach (var index in selectedRowIndexList)
                {
                    RemoveAt(index);
                }

                // Focus moves to the highest deleted row handle, or the last remaining row if that
                // is past the end; deleting handles 2 and 5 from six rows leaves four and focuses
                // handle min(3, 5) = 3.
                var focusIndex = Math.Min(GridView.RowCount - 1, selectedRows.Max());
                GridView.ClearSelection();
                GridView.SelectRow(focusIndex);
                GridView.FocusedRowHandle = focusIndex;
            }
        }

        private void OnCopy()
        {
            var gridView = (GridView)GridControl.Views[0];
            var text = new StringBuilder();
            var separator = "";
            var previousRowHandle = -1;
            // Cells are joined with tabs and a new row handle starts a new line; for cells (r0,A),
            // (r0,B), (r1,A) this gives "a\tb\nc". The display text is copied, not the raw value.
            foreach (var cell in gridView.GetSelectedCells())
            {
                if (cell.RowHandle != previousRowHandle && previousRowHandle != -1)
                {
                    separator = "\n";
                }
                text.Append(separator);
                text.Append(gridView.GetRowCellDisplayText(cell.RowHandle, cell.Column));
                separator = "\t";
                previousRowHandle = cell.RowHandle;
            }
            // The clipboard is left alone when nothing was selected.
            if (text.Length > 0)
            {
                Clipboard.SetText(text.ToString());
            }
        }

        private void OnPaste()
        {
            var gridView = (GridView)GridControl.Views[0];
            var clipboardText = Clipboard.GetText();
            if (string.IsNullOrEmpty(clipboardText))
            {
                return;
            }

            var newRecordsCreated = false;
            // Pasting starts at the focused row, or row 0 when the focused handle is negative, and
            // at the leftmost visible column among the focused column and the selected cells.
            var rowIndex = Math.Max(gridView.FocusedRowHandle, 0);
            var initialColumnIndex = gridView.FocusedColumn.VisibleIndex;
            foreach (var cell in gridView.GetSelectedCells())
            {
                if (cell.Column.VisibleIndex < initialColumnIndex)
                {
                    initialColumnIndex = cell.Column.VisibleIndex;
                }
            }

            // With an empty grid, pasting starts at the first visible editable column. The value
            // stored is that column's VisibleIndex.
            if (gridView.RowCount == 0)
            {
                for (var i = 0; i < GridView.Columns.Count; i++)
                {
                    var column = GridView.Columns[i];
                    var isEditable = !AttributesExtensionHelper.IsReadOnly((BindPropertyInfo)column.Tag);
                    if (column.Visible && isEditable)
                    {
                        initialColumnIndex = column.VisibleIndex;
                        break;
                    }
                }
            }

            // The clipboard is split on line feeds; a trailing carriage return on each value is
            // trimmed below, so CRLF text from spreadsheets works, and empty lines such as the
            // final one are skipped.
            var lines = clipboardText.Split('\n');
            var newObjects = new List<object>();
            var modifiedObjects = new List<object>();
            // Publishing is off while cells are written; the changes are published once after the
            // loop.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                foreach (var line in lines.Where(l => !string.IsNullOrEmpty(l)))
                {
                    if (rowIndex >= gridView.RowCount)
                    {
                        // Lines past the last row create new items through Append(-1), and the
                        // following writes fill them.
                        newObjects.Add(Append(-1));
                        newRecordsCreated = true;
                    }
                    else
                    {
                        modifiedObjects.Add(GridView.GetRow(rowIndex));
                    }

                    var values = line.Split('\t');
                    var columnIndex = initialColumnIndex;
                    foreach (var rawValue in values)
                    {
                        var value = rawValue.Trim('\r');
                        // Values map to columns by visible position, so values past the last
                        // visible column are dropped.
                        var column = GridView.Columns.OfType<GridColumn>().FirstOrDefault(x => x.VisibleIndex == columnIndex);
                        if (column != null)
                        {
                            try
                            {
                                object cellValue;
                                // An empty value clears a decimal cell instead of failing
                                // conversion.
                                if (string.IsNullOrEmpty(value) && column.ColumnType.Equals(typeof(decimal)))
                                {
                                    cellValue = null;
                                }
                                else if (value.ToLower().EndsWith("checked") && column.ColumnType.Equals(typeof(bool)))
                                {
                                    cellValue = value.ToLower().Equals("checked");
                                }
                                else
                                {
                                    // Other values use Convert.ChangeType with the current
                                    // culture.
                                    cellValue = Convert.ChangeType(value, column.ColumnType);
                                }
                                gridView.SetRowCellValue(rowIndex, column, cellValue);
                            }
                            catch
                            {
                                // values that cannot be converted are skipped
                            }
                        }
                        columnIndex++;
                    }
                    rowIndex++;
                }
            });

            // Each existing row that received pasted values gets one AfterChange, and all new rows
            // share one DataListModified add notification.
            foreach (var modifiedObject in modifiedObjects)
            {
                DataEventPublisher.AfterChange(modifiedObject);
            }
            if (newRecordsCreated)
            {
                DataEventPublisher.DataListModified(GridControl.DataSource, new object[] { new DataListModifiedArgs(ListModifyAction.Add, newObjects.ToArray()) });
            }
            GridControl.Views[0].RefreshData();
        }

        /// <summary>
        /// Optional factory used by CreateInstance in place of the item type's parameterless
        /// constructor; its result must be assignable to the item type.
        /// </summary>
        public Func<object> CreateNew { private get; set; }

        public static void SetShapeFileExporter(IShapeFileExporter aShapeFileExporter)
        {
            // Static, so the exporter set here is used by every GridViewControl.
            shapeFileExporter = aShapeFileExporter;
        }

        public object Append(int index = -1)
        {
            // The row at the handle is turned into its list position; if the row is not found in
            // the list, index becomes -1, which means add at the end.
            var row = GridControl.DefaultView.DataController.GetRow(index);
            var list = (IList)GridControl.DataSource;
            var itemType = TypeHelper.GetGenericArgumentsFromFirstGenericSuperClass(list.GetType())[0];
            var creatingList = GridControl.DataSource as ICreatingList;
            index = list.IndexOf(row);
            // A list that creates its own items gets the new item at the found position, or at the
            // end for -1; this branch does not set isAddRemove or call BeforeChange.
            if (creatingList != null)
            {
                var createdItem = creatingList.Create();
                index = index == -1 ? creatingList.Count : index;
                creatingList.Insert(index, createdItem);
                DataEventPublisher.Create(createdItem);
                return createdItem;
            }

            if (itemType != null)
            {
                // isAddRemove stays true until the item is added, so this control ignores the
                // list-modified notification its own change raises.
                isAddRemove = true;
                DataEventPublisher.BeforeChange(list);
                object newItem = null;
                // The new item is copied from the row at the index, or from the last row when the
                // index is out of range, trying IListCloneable first, then ICloneable, then a
                // fresh instance; an empty list always gets a fresh instance.
                if (list.Count > 0)
                {
                    object source = null;
                    if (index >= 0 && index < list.Count)
                    {
                        source = list[index];
                    }
                    else
                    {
                        source = list[list.Count - 1];
                    }

                    var listCloneable = source as IListCloneable;
                    if (listCloneable != null)
                    {
                        newItem = listCloneable.Clone(list);
                    }
                    var cloneable = source as ICloneable;
                    if (newItem == null && cloneable != null)
                    {
                        newItem = cloneable.Clone();
                    }
                    if (newItem == null)
                    {
                        newItem = CreateInstance(itemType);
                    }
                }
                else
                {
                    newItem = CreateInstance(itemType);
                }

                var named = newItem as IName;
                if (named != null)
                {
                    // Named items get a name unique within the list.
                    UniqueNameProvider.ProvideUniqueName(list, named, null);
                }

                // The new item goes after the source row: for [a, b, c] with b at index 1 it
                // becomes [a, b, new, c]; with index -1 or the last row it is appended.
                if (index == -1 || index + 1 == list.Count)
                {
                    list.Add(newItem);
                }
                else
                {
                    list.Insert(index + 1, newItem);
                }
                DataEventPublisher.Create(newItem);
                isAddRemove = false;
                return newItem;
            }
            return null;
        }

        public object RemoveAt(int index)
        {
            // index is a data source index, not a row handle; DeleteRow converts handles before
            // calling this.
            isAddRemove = true;
            var list = (IList)GridControl.DataSource;
            DataEventPublisher.BeforeChange(list);
            var item = list[index];
            list.RemoveAt(index);
            if (AfterRowDelete != null)
            {
                // AfterRowDelete gets the removed item's former index; the publisher then hears of
                // the deletion and of the list change.
                AfterRowDelete(this, new GridViewChangeArgs(index, item));
            }
            DataEventPublisher.Delete(item);
            DataEventPublisher.DataListModified(GridControl.DataSource, ListModifyAction.Delete, new[] { item });
            isAddRemove = false;
            return item;
        }

        [LabelAttribute("Export")]
        protected void ExportTable()
        {
            var fileTypes = SupportedExportedFileTypes;
            // The shp choice is dropped when no exporter is set or it cannot handle the item type;
            // this check runs only when pdf is among the supported types and the data source type
            // is generic.
            if (SupportedExportedFileTypes.Contains(ExportFileTypes.pdf) && GridView.DataSource.GetType().IsGenericType)
            {
                var itemType = TypeHelper.GetGenericArgumentsFromFirstGenericSuperClass(GridView.DataSource.GetType())[0];
                if (shapeFileExporter == null || !shapeFileExporter.CanHandle(itemType))
                {
                    fileTypes = SupportedExportedFileTypes.ToList().Except(new[] { ExportFileTypes.shp }).ToArray();
                }
            }

            var saveFileDialog = new SaveFileDialog
            {
                Filter = ExportFileTypesExtensions.ExportFileTypesToFilter(fileTypes),
                Title = Language.LocalizationManager.GetTranslatedText(this, "FileExport")
            };
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Export runs under the invariant culture, restored in finally, so numbers and
                // dates are written the same whatever the user's settings.
                var currentCulture = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                {
                    try
                    {
                        // The format comes from the text after the last dot, lower-cased:
                        // "Report.Data.XLSX" gives "xlsx". A name without a dot gives the whole
                        // name, and an extension without a case exports nothing.
                        var extension = saveFileDialog.FileName.Substring(saveFileDialog.FileName.LastIndexOf('.') + 1).ToLower();
                        switch (extension)
                        {
                            case "csv":
                                string[] headers;
                                // CSV headers are saved and flattened to one line before export
                                // and put back afterwards, so line feeds in captions do not split
                                // the header row.
                                RetainHeaders(out headers);
                                RemoveLineFeedsFromHeaders();
                                // Fields are separated by semicolons and the file is written as
                                // Unicode.
                                GridView.Export(ExportTarget.Csv, saveFileDialog.FileName, new CsvExportOptions(";", Encoding.Unicode));
                                RestoreHeaders(headers);
                                break;
                            case "pdf":
                                GridView.Export(ExportTarget.Pdf, saveFileDialog.FileName);
                                break;
                            case "rtf":
                                GridView.Export(ExportTarget.Rtf, saveFileDialog.FileName);
                                break;
                            case "xls":
                                GridView.Export(ExportTarget.Xls, saveFileDialog.FileName);
                                break;
                            case "xlsx":
                                GridView.Export(ExportTarget.Xlsx, saveFileDialog.FileName);
                                break;
                            case "html":
                                GridView.Export(ExportTarget.Html, saveFileDialog.FileName);
                                break;
                            case "txt":
                                GridView.Export(ExportTarget.Text, saveFileDialog.FileName);
                                break;
                            case "shp":
                                ConvertToShapeFile(saveFileDialog.FileName, (IList)GridView.DataSource);
                                break;
                        }
                    }
                    catch (Exception exception)
                    {
                        // Any export error is reported in a message box instead of being thrown to
                        // the caller.
                        Messenger.Show(string.Format("Error exporting '{0}' {1}", saveFileDialog.FileName, exception.Message), "Export error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        Thread.CurrentThread.CurrentCulture = currentCulture;
                    }
                });
            }
        }

        private void Edit(object dataObject)
        {
            // The first non-read-only column in collection order is brought into view and focused;
            // with no editable column nothing happens.
            foreach (GridColumn column in GridView.Columns)
            {
                if (!AttributesExtensionHelper.IsReadOnly((BindPropertyInfo)column.Tag))
                {
                    GridView.MakeColumnVisible(column);
                    GridView.FocusedColumn = column;
                    Edit(dataObject, column);
                    return;
                }
            }
        }

        private void Edit(object dataObject, GridColumn column)
        {
            // The row is found by reference, or through ISelectObject; int.MinValue means the
            // object is not in the view.
            var rowHandle = FindRowHandleByRowObject(GridView, dataObject);
            if (rowHandle != int.MinValue)
            {
                // The new row becomes the only selected row, scrolls into view and gets focus
                // before the editor opens.
                GridView.ClearSelection();
                GridView.SelectRow(rowHandle);
                GridView.MakeRowVisible(rowHandle, false);
                GridView.FocusedRowHandle = rowHandle;
                GridView.FocusedColumn = column;
                GridView.ShowEditor();
                // A combo editor is closed right after opening, so only other editor kinds stay
                // open on the new row.
                if (GridView.ActiveEditor is ComboBoxEdit)
                {
                    GridView.CloseEditor();
                }
            }
        }

        private object CreateInstance(Type listType)
        {
            // The factory wins when set; a result of the wrong type makes the call throw.
            if (CreateNew != null)
            {
                var created = CreateNew();
                if (!listType.IsAssignableFrom(created.GetType()))
                {
                    throw new ArgumentNullException("Created object is not of type " + listType.Name);
                }
                return created;
            }
            // Interface types cannot be instantiated, so null is returned; Activator throws for a
            // type without a parameterless constructor.
            if (!listType.IsInterface)
            {
                return Activator.CreateInstance(listType);
            }
            return null;
        }

        private void OnDataListChanged(object aSender, EventArgs aResult)
        {
            // Creation or deletion of an item of exactly the item type reloads the data source and
            // repaints.
            if (aSender.GetType() == ItemType)
            {
                GridControl.RefreshDataSource();
                Refresh();
            }
        }

        private void OnpublisherChanged(object aSender, PublishEventArgs e)
        {
            // A change to one item only reloads the data source.
            if (aSender != null && aSender.GetType() == ItemType)
            {
                GridControl.RefreshDataSource();
            }
        }

        private void OnPublisherAfterChange(object sender, EventArgs e)
        {
            // After a change column visibility is rebuilt too, because CurrentContext or
            // HideUnusedColumns can depend on item values.
            if (sender != null && sender.GetType() == ItemType)
            {
                GridControl.RefreshDataSource();
                UpdateColumns(false);
            }
        }

        private void DataEventPublisher_OnSelectionChanged(object sender, PublishEventArgs e)
        {
            // Selections this control itself is making or broadcasting are ignored, so a broadcast
            // is not echoed back into the grid.
            if (IsSelectionChanging)
            {
                return;
            }

            IsSelectionChanging = true;
            GridView.ClearSelection();
            // With more than one object, each row found is selected and focused, so the last one
            // found ends focused; the objects are used only when the first one's type is
            // assignable to the data source's own generic argument.
            if (e != null && e.Objects != null && e.Objects.Length > 1)
            {
                var isMatchingType = e.Objects.Length != 0 && GridView.DataSource is IList;
                if (isMatchingType)
                {
                    var objectType = e.Objects[0].GetType();
                    var dataSourceType = GridView.DataSource.GetType();
                    isMatchingType = dataSourceType.IsGenericType && dataSourceType.GetGenericArguments()[0].IsAssignableFrom(objectType);
                }
                if (isMatchingType)
                {
                    foreach (var selectedObject in e.Objects)
                    {
                        var rowHandle = FindRowHandleByRowObject(GridView, selectedObject);
                        if (rowHandle != int.MinValue)
                        {
                            GridView.SelectRow(rowHandle);
                            GridView.FocusedRowHandle = rowHandle;
                        }
                    }
                    // The row of the sender object is scrolled into view.
                    var senderRowHandle = FindRowHandleByRowObject(GridView, sender);
                    if (senderRowHandle != int.MinValue)
                    {
                        GridView.MakeRowVisible(senderRowHandle, false);
                    }
                }
            }
            else if (sender != null)
            {
                GridView.ClearSelection();
                var rowHandle = FindRowHandleByRowObject(GridView, sender);
                if (rowHandle != int.MinValue)
                {
                    GridView.SelectRow(rowHandle);
                    GridView.FocusedRowHandle = rowHandle;
                    GridView.MakeRowVisible(rowHandle, false);
                }
            }
            IsSelectionChanging = false;
        }

        private int FindRowHandleByRowObject(GridView view, object row)
        {
            if (row != null)
            {
                // Data row handles run from 0 to DataRowCount - 1, so i serves as the row handle;
                // rows match by reference or through the row's ISelectObject.
                for (var i = 0; i < view.DataRowCount; i++)
                {
                    var rowObject = view.GetRow(i);
                    if (row == rowObject)
                    {
                        return i;
                    }
                    var selectObject = rowObject as ISelectObject;
                    if (selectObject != null && row == selectObject.SelectObject)
                    {
                        return i;
                    }
                }
            }
            return int.MinValue;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Invoke runs the broadcast on the grid's own thread.
            GridControl.Invoke(new TimerDelegate(HandleSelection));
        }

        private void HandleSelection()
        {
            // Stopping here turns each burst of selection changes into one broadcast.
            timer.Stop();
            if (canSendEvents)
            {
                // The flag stays set while publishing, so the publisher's selection event coming
                // back to this control is ignored.
                IsSelectionChanging = true;
                try
                {
                    Delayed.BeginDelay();
                    if (SendSelectionChanged)
                    {
                        var selectionArgs = new SelectionEventArgs(PropertyEditorReactionType);
                        if (selectedObjectList != null && selectedObjectList.Count > 0)
                        {
                            // The object list is filled only for multi-row selections, so single
                            // selections publish just the sender.
                            selectionArgs.Objects = selectedObjectList.ToArray();
                        }
                        DataEventPublisher.SelectionChanged(selection, selectionArgs);
                    }
                }
                finally
                {
                    Delayed.EndDelay();
                }
                IsSelectionChanging = false;
                // Copy, paste and edit availability follows the new selection.
                UpdateButtons();
                BindSupport.Update(ControlPanel);
            }
            canSendEvents = true;
        }

        private void GridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            if (IsSelectionChanging)
            {
                return;
            }
            // When no rows are selected nothing is published and the buttons are not recomputed.
            if (GridView.SelectedRowsCount <= 0)
            {
                return;
            }

            var selectedRows = GridView.GetSelectedRows();
            if (selectedRows.Length != 0)
            {
                // The sender is the first selected row, or the row whose selection just changed
                // when several are selected.
                selection = GridView.GetRow(selectedRows[0]);
                selectedObjectList.Clear();
                if (selectedRows.Length > 1)
                {
                    foreach (var rowHandle in selectedRows)
                    {
                        selectedObjectList.Add(GridView.GetRow(rowHandle));
                        if (rowHandle == e.ControllerRow)
                        {
                            selection = GridView.GetRow(rowHandle);
                        }
                    }
                }
            }
            canSendEvents = !DataEventPublisher.IsDataEventPublishStopped;
            // Restarting the timer delays the broadcast until no change has arrived for one
            // interval; a shift-click that raises several selection events produces one broadcast.
            timer.Stop();
            timer.Start();
        }

        private void gridControl_DragDrop(object sender, DragEventArgs e)
        {
            var formats = e.Data.GetFormats();
            if (formats.Length != 0)
            {
                // Only the data stored under the first offered format is examined.
                var data = e.Data.GetData(formats[0]);
                if (GridControl.EmbeddedNavigator.Enabled && GridControl.DataSource != null)
                {
                    var list = (IList)GridControl.DataSource;
                    // The item is accepted only if its type matches the list's own generic
                    // argument and the list does not contain it yet; gridControl_DragOver uses the
                    // same test.
                    if (list.GetType().GetGenericArguments()[0].IsInstanceOfType(data) && !list.Contains(data))
                    {
                        try
                        {
                            // The addition is one undo action, and finally ends the delay and the
                            // action even if adding throws.
                            UndoRedoManager.Instance.BeginAction(true);
                            Delayed.BeginDelay();
                            DataEventPublisher.BeforeChange(list);
                            list.Add(data);
                            DataEventPublisher.DataListModified(list, new[] { data });
                        }
                        finally
                        {
                            Delayed.EndDelay();
                            UndoRedoManager.Instance.EndAction();
                        }
                    }
                }
            }
        }

        private void gridControl_DragOver(object sender, DragEventArgs e)
        {
            // Drops are refused unless the same tests as in gridControl_DragDrop pass.
            e.Effect = DragDropEffects.None;
            var formats = e.Data.GetFormats();
            if (formats.Length != 0)
            {
                var data = e.Data.GetData(formats[0]);
                if (GridControl.EmbeddedNavigator.Enabled && GridControl.DataSource != null)
                {
                    var list = (IList)GridControl.DataSource;
                    if (list.GetType().GetGenericArguments()[0].IsInstanceOfType(data) && !list.Contains(data))
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                }
            }
        }

        private void RestoreHeaders(string[] headers)
        {
            // Captions are restored by position, so the column count must not have changed since
            // RetainHeaders.
            if (headers.Length != GridView.Columns.Count)
            {
                throw new Exception("");
            }
            for (var i = 0; i < headers.Length; i++)
            {
                GridView.Columns[i].Caption = headers[i];
            }
        }

        private void RetainHeaders(out string[] headers)
        {
            // Saves every caption in column order and replaces line feeds in the live caption with
            // spaces.
            var count = GridView.Columns.Count;
            headers = new string[count];
            for (var i = 0; i < count; i++)
            {
                headers[i] = GridView.Columns[i].Caption;
                GridView.Columns[i].Caption = Regex.Replace(headers[i], "[\n]", " ");
            }
        }

        private void RemoveLineFeedsFromHeaders()
        {
            for (var i = 0; i < GridView.Columns.Count; i++)
            {
                GridView.Columns[i].Caption = Regex.Replace(GridView.Columns[i].Caption, "[\n]", " ");
            }
        }

        private void ConvertToShapeFile(string shapeFile, IList list)
        {
            // With no exporter set, nothing is written.
            if (shapeFileExporter == null)
            {
                return;
            }

            shapeFileExporter.Initialize();
            // Items are added in the grid's row order, so sorting and filtering carry over, each
            // mapped back to its list item.
            for (var i = 0; i < GridView.DataRowCount; i++)
            {
                var item = list[GridView.GetDataSourceRowIndex(i)];
                shapeFileExporter.Add(item);
            }
            shapeFileExporter.AddingCompleted();

            // The attribute values come from a temporary CSV export next to the target file, which
            // is read back and deleted.
            var csvFile = shapeFile + ".csv";
            GridView.Export(ExportTarget.Csv, csvFile, new CsvExportOptions(";", Encoding.Unicode));
            var content = File.ReadAllText(csvFile);
            File.Delete(csvFile);

            // Carriage returns and double quotes are removed, "\n[" is removed and "];" becomes
            // ";", then the text is split into lines; the first line holds the headers.
            var lines = content.Replace("\r\n", "\n").Replace("\"", "").Replace("\n[", "").Replace("];", ";").Split('\n');
            var columnNames = lines[0].Split(';');
            for (var i = 0; i < columnNames.Length; i++)
            {
                // Column names lose their spaces and are cut to 10 characters, the field-name
                // limit of a shapefile's dBase table; "Ground Level (m)" becomes "GroundLevel(m)"
                // and then "GroundLeve".
                columnNames[i] = columnNames[i].Replace(" ", "");
            }
            for (var i = 0; i < columnNames.Length; i++)
            {
                columnNames[i] = columnNames[i].Substring(0, Math.Min(10, columnNames[i].Length));
            }
            EnsureUniqueValues(columnNames);

            for (var i = 0; i < columnNames.Length; i++)
            {
                Type columnType;
                // Types come from each visible column's UnboundType; Decimal maps to double, and
                // bound columns, whose UnboundType matches no case, become strings.
                switch (GridView.GetVisibleColumn(i).UnboundType)
                {
                    case UnboundColumnType.Boolean:
                        columnType = typeof(bool);
                        break;
                    case UnboundColumnType.DateTime:
                        columnType = typeof(DateTime);
                        break;
                    case UnboundColumnType.Decimal:
                        columnType = typeof(double);
                        break;
                    case UnboundColumnType.Integer:
                        columnType = typeof(int);
                        break;
                    case UnboundColumnType.String:
                        columnType = typeof(string);
                        break;
                    default:
                        columnType = typeof(string);
                        break;
                }
                shapeFileExporter.AddColumn(columnNames[i], columnType);
            }
            shapeFileExporter.Update(lines, columnNames);
            shapeFileExporter.Save(shapeFile);
        }

        private void EnsureUniqueValues(string[] values)
        {
            // Each name is compared with the names before it; on a clash its last characters are
            // replaced by a growing counter, keeping its length, until it is unique. For "Name",
            // "Name" the second becomes "Nam1", and a third "Name" becomes "Nam1", then "Nam2".
            for (var i = 0; i < values.Length; i++)
            {
                var isUnique = false;
                var suffix = 0;
                while (!isUnique)
                {
                    isUnique = true;
                    for (var j = 0; j < i; j++)
                    {
                        if (values[j].Equals(values[i]))
                        {
                            isUnique = false;
                            break;
                        }
                    }
                    if (!isUnique)
                    {
                        suffix++;
                        var suffixText = suffix.ToString();
                        values[i] = values[i].Substring(0, values[i].Length - suffixText.Length) + suffixText;
                    }
                }
            }
        }

        private void InitEditDialog()
        {
            // Builds the bulk-edit dialog once. Every value editor sits at the same spot and
            // EditCommand shows only one; the numeric editor is narrower and sits right of the
            // strategy combo.
            EditForm = new Form();
            OKButton = new Button();
            CancelButton = new Button();
            EditColorCombo = new ColorEdit();
            EditPrefixCombo = new ComboBoxEdit();
            EditSelectedTextCells = new TextEdit();
            EditSelectedCheckEdit = new CheckEdit();
            EditPrefixPopup = new ContextMenuStrip();
            EditSelectedDoubleCells = new SpinEdit();
            EditSelectedValuesCombo = new ComboBoxEdit();

            EditSelectedTextCells.EnterMoveNextControl = true;
            EditSelectedTextCells.Properties.HideSelection = false;
            EditSelectedTextCells.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.None;
            EditSelectedTextCells.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.None;
            EditSelectedTextCells.Size = new Size(190, 20);
            EditSelectedTextCells.Location = new Point(10, 10);

            EditColorCombo.EnterMoveNextControl = true;
            EditColorCombo.Properties.HideSelection = false;
            EditColorCombo.Size = new Size(190, 20);
            EditColorCombo.Location = new Point(10, 10);

            EditSelectedCheckEdit.Size = new Size(190, 20);
            EditSelectedCheckEdit.Location = new Point(10, 10);

            EditSelectedValuesCombo.EnterMoveNextControl = true;
            EditSelectedValuesCombo.Properties.HideSelection = false;
            EditSelectedValuesCombo.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            EditSelectedValuesCombo.Size = new Size(190, 20);
            EditSelectedValuesCombo.Location = new Point(10, 10);

            EditSelectedDoubleCells.EnterMoveNextControl = true;
            EditSelectedDoubleCells.Properties.HideSelection = false;
            EditSelectedDoubleCells.Size = new Size(145, 20);
            EditSelectedDoubleCells.Location = new Point(55, 10);
            EditSelectedDoubleCells.Name = "EditSelectedCells";
            EditSelectedDoubleCells.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            EditSelectedDoubleCells.Properties.EditFormat.FormatString = "F3";
            EditSelectedDoubleCells.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            EditSelectedDoubleCells.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            // The numeric editor allows null input and edits with three decimals;
            // OnClickEditDialogOkButton treats a null value as "nothing entered".
            EditSelectedDoubleCells.EditValue = 0d;

            OKButton.Name = "OKButton";
            OKButton.Text = "Ok";
            OKButton.Size = new Size(60, 25);
            OKButton.Location = new Point(40, 40);
            OKButton.Click += OnClickEditDialogOkButton;
            // OK and Cancel are the form's accept and cancel buttons, so Enter and Escape trigger
            // them.
            EditForm.AcceptButton = OKButton;

            CancelButton.Name = "CancelButton";
            CancelButton.Text = "Cancel";
            CancelButton.Size = new Size(60, 25);
            CancelButton.Location = new Point(110, 40);
            EditForm.CancelButton = CancelButton;
            CancelButton.Click += OnClickEditDialogCancelButton;

            EditPrefixCombo.Properties.Items.AddRange(GridEditValueStrategy<double?>.Strategies);
            EditPrefixCombo.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            EditPrefixCombo.Size = new Size(40, 20);
            EditPrefixCombo.Location = new Point(10, 10);
            EditPrefixCombo.ContextMenuStrip = EditPrefixPopup;
            // The first strategy is selected before the change handler is attached, so this
            // initial choice does not run it.
            EditPrefixCombo.SelectedIndex = 0;
            EditPrefixCombo.EditValueChanged += EditPrefixCombo_EditValueChanged;

            EditForm.Name = "EditForm";
            EditForm.ShowInTaskbar = false;
            EditForm.StartPosition = FormStartPosition.CenterParent;
            EditForm.MaximizeBox = false;
            EditForm.MinimizeBox = false;
            EditForm.SizeGripStyle = SizeGripStyle.Hide;
            EditForm.FormBorderStyle = FormBorderStyle.FixedSingle;
            EditForm.Text = Properties.Resources.EditCaption;
            EditForm.Size = new Size(230, 120);
            EditForm.Controls.Add(EditColorCombo);
            EditForm.Controls.Add(EditPrefixCombo);
            EditForm.Controls.Add(EditSelectedTextCells);
            EditForm.Controls.Add(EditSelectedDoubleCells);
            EditForm.Controls.Add(EditSelectedValuesCombo);
            EditForm.Controls.Add(EditSelectedCheckEdit);
            EditForm.Controls.Add(OKButton);
            EditForm.Controls.Add(CancelButton);
        }

        private void HideControls()
        {
            // Hides every value editor; EditCommand then shows the one for the column type.
            EditColorCombo.Visible = false;
            EditPrefixCombo.Visible = false;
            EditSelectedDoubleCells.Visible = false;
            EditSelectedValuesCombo.Visible = false;
            EditSelectedTextCells.Visible = false;
            EditSelectedCheckEdit.Visible = false;
        }
    }
}
