/*
 * A WinForms user control that shows data in a DevExpress TreeList, with a toolbar and context
 * menu, and keeps it in step with the application-wide DataEventPublisher. Each node's data sits
 * in its Tag, either directly or wrapped in a ChildObject. When a publisher event concerns the
 * tree's data, the control is only marked dirty. The next action-completed event then refreshes
 * the tree once and recomputes column visibility. Selection flows both ways: focus or selection
 * changes are published, and published selections are applied back to matching nodes, with the
 * selecting flag keeping each direction from re-triggering the other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Enum;
using Quarovan.Standard.Forms.DExpress.ComponentWrappers;
using Quarovan.Standard.Forms.DExpress.Interfaces;
using Quarovan.Standard.Language;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Repository;
using Quarovan.Standard;

namespace Quarovan.Standard.Forms.DExpress
{
	public class TreeViewControl : UserControl, IHasBindableChildren, IVisibleEnabled
	{
		/// <summary>
		/// When false, focus and selection changes in the tree are not published, but selections
		/// published elsewhere are still applied here.
		/// </summary>
		public bool SendSelectionChanged { get; set; } = true;
		/// <summary>
		/// Passed unchanged to DataEventPublisher.SelectionChanged with every selection this
		/// control publishes.
		/// </summary>
		public PropertyEditorReactionType PropertyEditorReactionType { get; set; } = PropertyEditorReactionType.Synced;
		/// <summary>
		/// When true, IsColumnVisible can hide columns whose member no data item reports as
		/// visible; when false, every column stays shown.
		/// </summary>
		public bool HideUnusedColumns { get; set; }
		/// <summary>
		/// Show root term
		/// </summary>
		public bool ShowRoot
		{
			get { return TreeList.OptionsView.ShowRoot; }
			set { TreeList.OptionsView.ShowRoot = value; }
		}
		/// <summary>
		/// Show Toolbar in view or not
		/// </summary>
		public bool ShowToolbar
		{
			get { return showToolbar; }
			// The designer starts the toolbar hidden, so it appears only after this is set to
			// true.
			set
			{
				showToolbar = value;
				Toolbar.Visible = value;
			}
		}
		/// <summary>
		/// MultiSelect For grid
		/// </summary>
		public bool MultiSelect
		{
			get { return TreeList.OptionsSelection.MultiSelect; }
			set { TreeList.OptionsSelection.MultiSelect = value; }
		}
		private readonly Type itemType;
		/// <summary>
		/// Set by publisher notifications and cleared by the next OnActionCompleted, so several
		/// changes within one action cause a single refresh.
		/// </summary>
		private bool dirty;
		/// <summary>
		/// Re-entrancy guard shared by the tree handlers and the publisher selection handler, so a
		/// selection applied from the publisher is not published back.
		/// </summary>
		private bool selecting;

		private bool showToolbar;
		/// <summary>
		/// Target panel that BindSupport receives together with each toolbar item in the
		/// constructor.
		/// </summary>
		private readonly Panel controlPanel = new Panel();

		/// <summary>
		/// Constructor
		/// </summary>
		public TreeViewControl()
		{
			HideUnusedColumns = false;
			InitializeComponent();
			selecting = false;

			// The publisher subscriptions below are removed again in Dispose, so a disposed
			// control stops receiving them.
			EnabledChanged += GridViewControl_EnabledChanged;
			DataEventPublisher.OnChanged += OnpublisherChanged;
			DataEventPublisher.OnAfterChange += OnPublisherAfterChange;
			DataEventPublisher.OnSelectionChanged += DataEventPublisher_OnSelectionChanged;
			DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
			DataEventPublisher.OnActionCompleted += DataEventPublisher_OnActionCompleted;

			// Each toolbar item is bound to one command method, selected by a lambda on this
			// control type.
			BindSupport.Bind<TreeViewControl>(controlPanel, CopyBarItem, x => x.CopyCommand());
			BindSupport.Bind<TreeViewControl>(controlPanel, PasteBarItem, x => x.PasteCommand());
			BindSupport.Bind<TreeViewControl>(controlPanel, AddBarItem, x => x.AddRowCommand());
			BindSupport.Bind<TreeViewControl>(controlPanel, DeleteBarItem, x => x.DeleteRowCommand());
			BindSupport.Bind<TreeViewControl>(controlPanel, ShowAllColumnBarItem, x => x.ShowColumnsCommand());
			BindSupport.Bind<TreeViewControl>(controlPanel, ExportBarItem, x => x.ExportTable());
			BindSupport.Assign(controlPanel, this);
		}

		/// <summary>
		/// Get the wrapped data by the <see cref="ChildObject"/>
		/// </summary>
		public static object GetInnerDataObject(object dataObject)
		{
			ChildObject entry = dataObject as ChildObject;
			// A ChildObject is unwrapped to its DataObject; any other value, null included, is
			// returned as is.
			return entry != null ? entry.DataObject : dataObject;
		}

		public IEnumerable<Component> GetChildComponents()
		{
			return new[] { TreeList };
		}

		/// <summary>
		/// determines whether a property is visible or not.
		/// </summary>
		/// <param name="property">a property name</param>
		/// <returns>false for those properties that are not visible.</returns>
		public bool IsVisible(string property)
		{
			// A hidden toolbar hides every command; otherwise copy, export and column fitting
			// show, the editing commands do not, and any other name shows.
			if (!ShowToolbar) return false;
			switch (property)
			{
				case "CopyCommand":
				case "ExportTable":
				case "ShowColumnsCommand":
					return true;
				case "PasteCommand":
				case "DeleteRowCommand":
				case "InsertRowCommand":
				case "AddRowCommand":
					return false;
			}
			return true;
		}

		/// <summary>
		/// determines whether a property is enabled or not.
		/// </summary>
		/// <param name="property">a property name</param>
		/// <returns>false for those properties that are not enabled.</returns>
		public bool IsEnabled(string property)
		{
			return true;
		}

		[Translation("Delete")]
		protected void DeleteRowCommand() { }

		/// <summary>
		/// Publisher and tree handlers are detached before base disposal.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			DataEventPublisher.OnChanged -= OnpublisherChanged;
			DataEventPublisher.OnAfterChange -= OnPublisherAfterChange;
			DataEventPublisher.OnSelectionChanged -= DataEventPublisher_OnSelectionChanged;
			DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
			DataEventPublisher.OnActionCompleted -= DataEventPublisher_OnActionCompleted;

			TreeList.SelectionChanged -= TreeList_SelectionChanged;
			TreeList.FocusedNodeChanged -= TreeList_FocusedNodeChanged;

			base.Dispose(disposing);
		}

		[Translation("Copy")]
		private void CopyCommand()
		{
			StringBuilder sb = new StringBuilder();

			// Builds tab-separated text: with columns A and B and two selected nodes it yields
			// "a1\tb1\na2\tb2", since the separator is empty before the first cell.
			var nodes = TreeList.Selection;
			string row = "";
			foreach (TreeListNode node in (TreeListMultiSelection) nodes)
			{
				foreach (TreeListColumn column in TreeList.Columns)
				{
					var cellText = node.GetDisplayText((object)column.FieldName);
					sb.Append(row).Append(cellText);
					row = "\t";
				}
				row = "\n";
			}
			
			// An empty selection leaves the clipboard untouched.
			if (sb.Length > 0) Clipboard.SetText(sb.ToString());
		}

		private void PasteCommand()
		{ }

		[Translation("Export")]
		private void ExportTable()
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = "Text files|*.txt|PDF Files|*.pdf|Excel files|*.xls;*.xlsx|All files|*.txt;*.pdf;*.xls;*.xlsx";
			dialog.Title = LocalizationManager.GetTranslatedText(this, "FileExport");
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				// Numbers and dates are written with the invariant culture; the thread's culture
				// is restored in the finally block even when the export fails.
				CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
				DataEventPublisher.InvokeWithoutPublishingEvents(() =>
				{
					try
					{
						// The text after the last dot picks the format, case-insensitively:
						// "Report.XLSX" gives "xlsx". A name with no dot, or an unlisted
						// extension, writes nothing.
						switch (dialog.FileName.Substring(dialog.FileName.LastIndexOf('.') + 1).ToLower())
						{
							case "pdf":
								TreeList.ExportToPdf(dialog.FileName);
								break;
							case "rtf":
								TreeList.ExportToRtf(dialog.FileName);
								break;
							case "xls":
								TreeList.ExportToXls(dialog.FileName);
								break;
							case "xlsx":
								TreeList.ExportToXlsx(dialog.FileName);
								break;
							case "html":
								TreeList.ExportToHtml(dialog.FileName);
								break;
							case "txt":
								TreeList.ExportToText(dialog.FileName);
								break;
						}
					}
					catch (Exception ex)
					{
						// Export failures are reported in a message box instead of propagating.
						Messenger.Show(string.Format("Error exporting '{0}' {1}", dialog.FileName, ex.Message),
							"Export error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					finally
					{
						Thread.CurrentThread.CurrentCulture = previousCulture;
					}
				});
			}
		}

		[Translation("Add")]
		private void AddRowCommand() { }

		[Translation("Insert")]
		private void InsertRowCommand() { }

		/// <summary>
		/// Resizes each column to fit its content; column visibility is not changed.
		/// </summary>
		private void ShowColumnsCommand()
		{
			foreach (TreeListColumn col in TreeList.Columns)
			{
				col.BestFit();
			}
		}

		#region Event handlers

		private void GridViewControl_EnabledChanged(object sender, EventArgs e)
		{
			// Any attempt to disable the control is undone at once. The second EnabledChanged this
			// raises finds Enabled true and stops.
			if (!Enabled) Enabled = true;
		}

		private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
		{
			object datasource = GetInnerDataObject(TreeList.DataSource);
			// Only a modification of the bound data source itself counts, after unwrapping a
			// ChildObject.
			if (sender == datasource)
			{
				dirty = true;
			}
		}

		private void DataEventPublisher_OnSelectionChanged(object sender, PublishEventArgs e)
		{
			// Ignored while this control is itself publishing, or when no object is given. Every
			// matching node at any depth is selected, and the last match found keeps the focus.
			if (selecting || (sender == null)) return;

			selecting = true;
			TreeList.Selection.Clear();

			foreach (TreeListNode node in TreeList.Nodes)
			{
				SelectNode(node, sender);
			}
			selecting = false;
		}

		private static bool IsCompleteSelection(object dataObject)
		{
			ChildObject entry = dataObject as ChildObject;
			// Plain data objects count as complete. A ChildObject counts only when its
			// CompleteSelection is set, and incomplete ones are never published.
			return entry == null || entry.CompleteSelection;
		}

		private void SelectNode(TreeListNode node, object selectObject)
		{
			object dataObject = GetInnerDataObject(node.Tag);
			// A node matches when its unwrapped data is the given object, or is an ISelectObject
			// whose SelectObject is that same reference. Null data never matches.
			if ((dataObject != null) && (dataObject == selectObject || (dataObject is ISelectObject && ReferenceEquals(((ISelectObject)dataObject).SelectObject, selectObject))))
			{
				TreeList.MakeNodeVisible(node);
				TreeList.SetFocusedNode(node);
				TreeList.Selection.Add(node);
			}
			foreach (TreeListNode node2 in node.Nodes)
			{
				SelectNode(node2, selectObject);
			}
		}

		private void TreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			// In single-select mode the focused node is published. In multi-select mode
			// SelectionChanged does this instead, so only one of the two handlers acts.
			if (TreeList.OptionsSelection.MultiSelect) return;
			if (selecting || DataEventPublisher.IsDataEventPublishStopped) return;
			try
			{
				selecting = true;
				TreeListNode node = TreeList.FocusedNode;
				if (node != null)
				{
					object dataObject = GetInnerDataObject(node.Tag);
					bool completeSelection = IsCompleteSelection(node.Tag);
					if (SendSelectionChanged && completeSelection)
					{
						DataEventPublisher.SelectionChanged(dataObject, PropertyEditorReactionType);
					}
				}
			}
			finally
			{
				selecting = false;
			}
		}

		private void TreeList_SelectionChanged(object sender, EventArgs e)
		{
			if (!TreeList.OptionsSelection.MultiSelect) return;
			if (selecting || DataEventPublisher.IsDataEventPublishStopped) return;
			// With several nodes selected, only the first in the selection is published.
			if (TreeList.Selection.Count <= 0) return;
			try
			{
				selecting = true;
				TreeListNode node = TreeList.Selection[0];
				object dataObject = GetInnerDataObject(node.Tag);
				bool completeSelection = IsCompleteSelection(node.Tag);

				if (SendSelectionChanged && completeSelection)
				{
					DataEventPublisher.SelectionChanged(dataObject, PropertyEditorReactionType);
				}
			}
			finally
			{
				selecting = false;
			}
		}

		#endregion
		#region Hide/Show columns

		/// <summary>
		/// A column that becomes visible, or every visible one when reset is true, gets back its
		/// original position: a column with AbsoluteIndex 3 gets VisibleIndex 3.
		/// </summary>
		private void UpdateColumns(bool reset)
		{
			TreeList.SuspendLayout();

			foreach (TreeListColumn column in TreeList.Columns)
			{
				bool oldvalue = column.Visible;
				column.Visible = IsColumnVisible(column);
				if (column.Visible && ((!oldvalue) || reset))
				{
					column.VisibleIndex = column.AbsoluteIndex;
				}
			}
			TreeList.Invalidate();

			TreeList.ResumeLayout();
		}

		private bool IsColumnVisible(TreeListColumn column)
		{
			if (!HideUnusedColumns) return true;
			// Expects DataSource to be an IList and column.Tag a MemberInfo. An empty list, or any
			// item that is not IVisibleEnabled or reports the member visible, keeps the column.
			if (((IList)TreeList.DataSource).Count == 0) return true;
			foreach (object obj in (IList)TreeList.DataSource)
			{
				if (!(obj is IVisibleEnabled)) return true;

				var columnName = ((MemberInfo)column.Tag).Name;
				if (((IVisibleEnabled)obj).IsVisible(columnName)) return true;
			}
			return false;
		}

		#endregion

		#region publisher events

		private void OnpublisherChanged(object sender, PublishEventArgs e)
		{
			SetDirtyForSender(sender);
		}

		private void SetDirtyForSender(object aSender)
		{
			if (aSender == null) return;
			// Marks dirty when the sender's type is itemType, or when the sender is the data of
			// any node at any depth, compared by reference.
			if (aSender.GetType() == itemType || ContainsDataObject(TreeList.Nodes, aSender))
			{
				dirty = true;
			}
		}

		private bool ContainsDataObject(TreeListNodes nodes, object dataObject)
		{
			// Depth-first search that stops at the first node whose unwrapped Tag is the same
			// reference.
			foreach (TreeListNode node in nodes)
			{
				if (ReferenceEquals(GetInnerDataObject(node.Tag), dataObject) || ContainsDataObject(node.Nodes, dataObject)) return true;
			}
			return false;
		}

		private void OnPublisherAfterChange(object sender, EventArgs e)
		{
			SetDirtyForSender(sender);
		}

		private void DataEventPublisher_OnActionCompleted(object sender, PublishEventArgs e)
		{
			// The flag is cleared before refreshing, and UpdateColumns(false) moves only columns
			// that were hidden before.
			if (dirty)
			{
				dirty = false;
				TreeList.RefreshDataSource();
				UpdateColumns(false);
			}
		}

		#endregion
		#region Windows.Forms.Designer

		private System.ComponentModel.IContainer components;
		public DevExpress.XtraTreeList.TreeList TreeList;
		protected DevExpress.XtraBars.BarManager barManager1;
		public DevExpress.XtraBars.Bar Toolbar;
		private DevExpress.XtraBars.BarButtonItem AddBarItem;
		private DevExpress.XtraBars.BarButtonItem DeleteBarItem;
		private DevExpress.XtraBars.BarButtonItem CopyBarItem;
		private DevExpress.XtraBars.BarButtonItem PasteBarItem;
		private DevExpress.XtraBars.BarButtonItem ShowAllColumnBarItem;
		private DevExpress.XtraBars.BarButtonItem ExportBarItem;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox CategoryComboBox;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox userColumnFilterComboBox;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarButtonItem ShowToolbarPopupItem;
		public DevExpress.Utils.ImageCollection TemplateImageCollection;
		public DevExpress.XtraBars.PopupMenu GeoPopupMenu;

		/// <summary>
		/// Builds the tree, the bar manager, the hidden toolbar and the context menu with the same
		/// commands, and wires the two tree selection handlers that Dispose detaches.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var resources = new ComponentResourceManager(typeof(TreeViewControl));
			TreeList = new TreeList();
			barManager1 = new BarManager(components);
			Toolbar = new DevExpress.XtraBars.Bar();
			AddBarItem = new DevExpress.XtraBars.BarButtonItem();
			DeleteBarItem = new DevExpress.XtraBars.BarButtonItem();
			CopyBarItem = new DevExpress.XtraBars.BarButtonItem();
			PasteBarItem = new DevExpress.XtraBars.BarButtonItem();
			ShowAllColumnBarItem = new DevExpress.XtraBars.BarButtonItem();
			ExportBarItem = new DevExpress.XtraBars.BarButtonItem();
			barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			TemplateImageCollection = new DevExpress.Utils.ImageCollection(components);
			ShowToolbarPopupItem = new DevExpress.XtraBars.BarButtonItem();
			userColumnFilterComboBox = new RepositoryItemComboBox();
			CategoryComboBox = new RepositoryItemComboBox();
			GeoPopupMenu = new DevExpress.XtraBars.PopupMenu(components);
			((ISupportInitialize)(TreeList)).BeginInit();
			((ISupportInitialize)(barManager1)).BeginInit();
			((ISupportInitialize)(TemplateImageCollection)).BeginInit();
			((ISupportInitialize)(userColumnFilterComboBox)).BeginInit();
			((ISupportInitialize)(CategoryComboBox)).BeginInit();
			((ISupportInitialize)(GeoPopupMenu)).BeginInit();
			SuspendLayout();
			// 
			// TreeList
			// 
			TreeList.Dock = DockStyle.Fill;
			TreeList.Location = new Point(0, 35);
			TreeList.Name = "TreeList";
			TreeList.OptionsBehavior.KeepSelectedOnClick = false;
			TreeList.Size = new Size(222, 292);
			TreeList.TabIndex = 6;
			TreeList.FocusedNodeChanged += TreeList_FocusedNodeChanged;
			TreeList.SelectionChanged += TreeList_SelectionChanged;
			// 
			// barManager1
			// 
			barManager1.AllowCustomization = false;
			barManager1.AllowQuickCustomization = false;
			barManager1.AllowShowToolbarsPopup = false;
			barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] { Toolbar });
			barManager1.DockControls.Add(barDockControlTop);
			barManager1.DockControls.Add(barDockControlBottom);
			barManager1.DockControls.Add(barDockControlLeft);
			barManager1.DockControls.Add(barDockControlRight);
			barManager1.Form = this;
			barManager1.Images = TemplateImageCollection;
			barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] { AddBarItem, DeleteBarItem, CopyBarItem, PasteBarItem, ShowAllColumnBarItem, ShowToolbarPopupItem, ExportBarItem });
			barManager1.MaxItemId = 24;
			barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { userColumnFilterComboBox, CategoryComboBox });
			// 
			// Toolbar
			// 
			Toolbar.BarName = "Tools";
			Toolbar.DockCol = 0;
			Toolbar.DockRow = 0;
			Toolbar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			Toolbar.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
				new LinkPersistInfo(AddBarItem, true),
				new LinkPersistInfo(DeleteBarItem),
				new LinkPersistInfo(CopyBarItem, true),
				new LinkPersistInfo(PasteBarItem),
				new LinkPersistInfo(ShowAllColumnBarItem, true),
				new LinkPersistInfo(ExportBarItem)});
			Toolbar.OptionsBar.AllowQuickCustomization = false;
			Toolbar.OptionsBar.DrawDragBorder = false;
			Toolbar.OptionsBar.MultiLine = true;
			Toolbar.Text = "Tools";
			Toolbar.Visible = false;
			// 
			// AddBarItem
			// 
			AddBarItem.Caption = "Add";
			AddBarItem.Hint = "Add row";
			AddBarItem.Id = 17;
			AddBarItem.ImageIndex = 0;
			AddBarItem.ItemShortcut = new BarShortcut(Keys.Control | Keys.Insert);
			AddBarItem.Name = "AddBarItem";
			// 
			// DeleteBarItem
			// 
			DeleteBarItem.Caption = "Delete";
			DeleteBarItem.Hint = "Deletes the current record";
			DeleteBarItem.Id = 0;
			DeleteBarItem.ImageIndex = 2;
			DeleteBarItem.ItemShortcut = new BarShortcut(Keys.Control | Keys.Delete);
			DeleteBarItem.Name = "DeleteBarItem";
			// 
			// CopyBarItem
			// 
			CopyBarItem.Caption = "Copy";
			CopyBarItem.Glyph = (Image)resources.GetObject("CopyBarItem.Glyph");
			CopyBarItem.Hint = "Copy";
			CopyBarItem.Id = 2;
			CopyBarItem.Name = "CopyBarItem";
			// 
			// PasteBarItem
			// 
			PasteBarItem.Caption = "Paste";
			PasteBarItem.Glyph = (Image)resources.GetObject("PasteBarItem.Glyph");
			PasteBarItem.Hint = "Paste";
			PasteBarItem.Id = 3;
			PasteBarItem.Name = "PasteBarItem";
			// 
			// ShowAllColumnBarItem
			// 
			ShowAllColumnBarItem.Caption = "Fit columns ";
			ShowAllColumnBarItem.Glyph = (Image)resources.GetObject("ShowAllColumnBarItem.Glyph");
			ShowAllColumnBarItem.Hint = "Fit columns ";
			ShowAllColumnBarItem.Id = 4;
			ShowAllColumnBarItem.ItemShortcut = new BarShortcut(Keys.Control | Keys.W);
			ShowAllColumnBarItem.Name = "ShowAllColumnBarItem";
			// 
			// ExportBarItem
			// 
			ExportBarItem.Caption = "ExportBarItem";
			ExportBarItem.Id = 20;
			ExportBarItem.ImageIndex = 8;
			ExportBarItem.Name = "ExportBarItem";
			// 
			// barDockControlTop
			// 
			barDockControlTop.CausesValidation = false;
			barDockControlTop.Dock = DockStyle.Top;
			barDockControlTop.Location = new Point(0, 0);
			barDockControlTop.Size = new Size(222, 35);
			// 
			// barDockControlBottom
			// 
			barDockControlBottom.CausesValidation = false;
			barDockControlBottom.Dock = DockStyle.Bottom;
			barDockControlBottom.Location = new Point(0, 327);
			barDockControlBottom.Size = new Size(222, 0);
			// 
			// barDockControlLeft
			// 
			barDockControlLeft.CausesValidation = false;
			barDockControlLeft.Dock = DockStyle.Left;
			barDockControlLeft.Location = new Point(0, 35);
			barDockControlLeft.Size = new Size(0, 292);
			// 
			// barDockControlRight
			// 
			barDockControlRight.CausesValidation = false;
			barDockControlRight.Dock = DockStyle.Right;
			barDockControlRight.Location = new Point(222, 35);
			barDockControlRight.Size = new Size(0, 292);
			// 
			// TemplateImageCollection
			// 
			TemplateImageCollection.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)resources.GetObject("TemplateImageCollection.ImageStream");
			TemplateImageCollection.Images.SetKeyName(7, "disk-return.png");
			TemplateImageCollection.Images.SetKeyName(8, "export.png");
			// 
			// ShowToolbarPopupItem
			// 
			ShowToolbarPopupItem.Caption = "Show toolbar";
			ShowToolbarPopupItem.Id = 14;
			ShowToolbarPopupItem.ImageIndex = 7;
			ShowToolbarPopupItem.ItemShortcut = new BarShortcut(Keys.Control | Keys.T);
			ShowToolbarPopupItem.Name = "ShowToolbarPopupItem";
			// 
			// userColumnFilterComboBox
			// 
			userColumnFilterComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
			userColumnFilterComboBox.Name = "userColumnFilterComboBox";
			// 
			// CategoryComboBox
			// 
			CategoryComboBox.AutoHeight = false;
			CategoryComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
			CategoryComboBox.Name = "CategoryComboBox";
			CategoryComboBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// GeoPopupMenu
			// 
			GeoPopupMenu.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
				new LinkPersistInfo(AddBarItem),
				new LinkPersistInfo(DeleteBarItem),
				new LinkPersistInfo(CopyBarItem),
				new LinkPersistInfo(PasteBarItem),
				new LinkPersistInfo(ExportBarItem),
				new LinkPersistInfo(ShowAllColumnBarItem)});
			GeoPopupMenu.Manager = barManager1;
			GeoPopupMenu.Name = "GeoPopupMenu";
			// 
			// TreeViewControl
			// 
			Controls.Add(TreeList);
			Controls.Add(barDockControlLeft);
			Controls.Add(barDockControlRight);
			Controls.Add(barDockControlBottom);
			Controls.Add(barDockControlTop);
			Name = "TreeViewControl";
			barManager1.SetPopupContextMenu(this, GeoPopupMenu);
			Size = new Size(222, 327);
			((ISupportInitialize)(TreeList)).EndInit();
			((ISupportInitialize)(barManager1)).EndInit();
			((ISupportInitialize)(TemplateImageCollection)).EndInit();
			((ISupportInitialize)(userColumnFilterComboBox)).EndInit();
			((ISupportInitialize)(CategoryComboBox)).EndInit();
			((ISupportInitialize)(GeoPopupMenu)).EndInit();
			ResumeLayout(false);

		}

		#endregion
	}
}
