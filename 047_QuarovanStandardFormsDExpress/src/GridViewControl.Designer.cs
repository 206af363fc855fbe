#pragma warning disable 1591

namespace Quarovan.Standard.Forms.DExpress
{
    partial class GridViewControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridViewControl));
            this.DeleteBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.CutBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.CopyBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.PasteBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.ShowAllColumnBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.EditSelectedCellsBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.AddBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.InsertBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.GeoPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.EditUnitSelectedCellsBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.Toolbar = new DevExpress.XtraBars.Bar();
            this.ExportBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.CategoryBarEditItem = new DevExpress.XtraBars.BarEditItem();
            this.CategoryComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.userColumnFilterBarEditItem = new DevExpress.XtraBars.BarEditItem();
            this.userColumnFilterComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.TemplateImageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.ShowToolbarPopupItem = new DevExpress.XtraBars.BarButtonItem();
            this.InsertBarPopupItem = new DevExpress.XtraBars.BarButtonItem();
            this.GridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            this.ExpandAllBarEditItem = new DevExpress.XtraBars.BarEditItem();
            this.EditUnitBarButtonPopupItem = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.GeoPopupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CategoryComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userColumnFilterComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TemplateImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // DeleteBarItem
            // 
            this.DeleteBarItem.Caption = "Delete";
            this.DeleteBarItem.Hint = "Deletes the current record";
            this.DeleteBarItem.Id = 0;
            this.DeleteBarItem.ImageIndex = 2;
            this.DeleteBarItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Delete))));
            this.DeleteBarItem.Name = "DeleteBarItem";
            // 
            // CutBarItem
            // 
            this.CutBarItem.Caption = "Cut";
            this.CutBarItem.Glyph = ((System.Drawing.Image)(resources.GetObject("CutBarItem.Glyph")));
            this.CutBarItem.Hint = "Cut";
            this.CutBarItem.Id = 1;
            this.CutBarItem.Name = "CutBarItem";
            // 
            // CopyBarItem
            // 
            this.CopyBarItem.Caption = "Copy";
            this.CopyBarItem.Glyph = ((System.Drawing.Image)(resources.GetObject("CopyBarItem.Glyph")));
            this.CopyBarItem.Hint = "Copy";
            this.CopyBarItem.Id = 2;
            this.CopyBarItem.Name = "CopyBarItem";
            // 
            // PasteBarItem
            // 
            this.PasteBarItem.Caption = "Paste";
            this.PasteBarItem.Glyph = ((System.Drawing.Image)(resources.GetObject("PasteBarItem.Glyph")));
            this.PasteBarItem.Hint = "Paste";
            this.PasteBarItem.Id = 3;
            this.PasteBarItem.Name = "PasteBarItem";
            // 
            // ShowAllColumnBarItem
            // 
            this.ShowAllColumnBarItem.Caption = "Fit columns ";
            this.ShowAllColumnBarItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ShowAllColumnBarItem.Glyph")));
            this.ShowAllColumnBarItem.Hint = "Fit columns ";
            this.ShowAllColumnBarItem.Id = 4;
            this.ShowAllColumnBarItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W))));
            this.ShowAllColumnBarItem.Name = "ShowAllColumnBarItem";
            // 
            // EditSelectedCellsBarItem
            // 
            this.EditSelectedCellsBarItem.Caption = "Edit";
            this.EditSelectedCellsBarItem.Glyph = (System.Drawing.Image)resources.GetObject("EditSelectedCellsBarItem.Glyph");
            this.EditSelectedCellsBarItem.Hint = "Edits the selected items in the table";
            this.EditSelectedCellsBarItem.Id = 5;
            this.EditSelectedCellsBarItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E))));
            this.EditSelectedCellsBarItem.Name = "EditSelectedCellsBarItem";
            // 
            // AddBarItem
            // 
            this.AddBarItem.Caption = "Add";
            this.AddBarItem.Hint = "Add row";
            this.AddBarItem.Id = 17;
            this.AddBarItem.ImageIndex = 0;
            this.AddBarItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Insert))));
            this.AddBarItem.Name = "AddBarItem";
            // 
            // InsertBarItem
            // 
            this.InsertBarItem.Caption = "Insert";
            this.InsertBarItem.Glyph = ((System.Drawing.Image)(resources.GetObject("InsertBarItem.Glyph")));
            this.InsertBarItem.Hint = "Insert row";
            this.InsertBarItem.Id = -1;
            this.InsertBarItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Insert))));
            this.InsertBarItem.Name = "InsertBarItem";
            // 
            // GeoPopupMenu
            // 
            this.GeoPopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.DeleteBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.AddBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.CutBarItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.CopyBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.PasteBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.EditSelectedCellsBarItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.EditUnitSelectedCellsBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.ShowAllColumnBarItem)});
            this.GeoPopupMenu.Manager = this.barManager1;
            this.GeoPopupMenu.Name = "GeoPopupMenu";
            // 
            // EditUnitSelectedCellsBarItem
            // 
            this.EditUnitSelectedCellsBarItem.Caption = "Edit Unit";
            this.EditUnitSelectedCellsBarItem.Glyph = global::Quarovan.Standard.Forms.DExpress.Properties.Resources.EditUnit5;
            this.EditUnitSelectedCellsBarItem.Id = 22;
            this.EditUnitSelectedCellsBarItem.Name = "EditUnitSelectedCellsBarItem";
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.Toolbar});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Images = this.TemplateImageCollection;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.AddBarItem,
            this.DeleteBarItem,
            this.CutBarItem,
            this.CopyBarItem,
            this.PasteBarItem,
            this.ShowAllColumnBarItem,
            this.EditSelectedCellsBarItem,
            this.ShowToolbarPopupItem,
            this.CategoryBarEditItem,
            this.ExportBarItem,
            this.userColumnFilterBarEditItem,
            this.EditUnitSelectedCellsBarItem});
            this.barManager1.MaxItemId = 24;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.userColumnFilterComboBox,
            this.CategoryComboBox});
            // 
            // Toolbar
            // 
            this.Toolbar.BarName = "Tools";
            this.Toolbar.DockCol = 0;
            this.Toolbar.DockRow = 0;
            this.Toolbar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.Toolbar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.AddBarItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.DeleteBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.CutBarItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.CopyBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.PasteBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.ShowAllColumnBarItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.EditSelectedCellsBarItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.EditUnitSelectedCellsBarItem, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(this.ExportBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.CategoryBarEditItem, "", false, true, true, 170),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.userColumnFilterBarEditItem, "", false, true, true, 250)});
            this.Toolbar.OptionsBar.AllowQuickCustomization = false;
            this.Toolbar.OptionsBar.DrawDragBorder = false;
            this.Toolbar.OptionsBar.MultiLine = true;
            this.Toolbar.Text = "Tools";
            // 
            // ExportBarItem
            // 
            this.ExportBarItem.Caption = "ExportBarItem";
            this.ExportBarItem.Id = 20;
            this.ExportBarItem.ImageIndex = 8;
            this.ExportBarItem.Name = "ExportBarItem";
            // 
            // CategoryBarEditItem
            // 
            this.CategoryBarEditItem.Caption = "categoryEditItem";
            this.CategoryBarEditItem.Edit = this.CategoryComboBox;
            this.CategoryBarEditItem.Id = 19;
            this.CategoryBarEditItem.Name = "CategoryBarEditItem";
            // 
            // CategoryComboBox
            // 
            this.CategoryComboBox.AutoHeight = false;
            this.CategoryComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CategoryComboBox.Name = "CategoryComboBox";
            this.CategoryComboBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // userColumnFilterBarEditItem
            // 
            this.userColumnFilterBarEditItem.Caption = "userColumnFilterBarEdit";
            this.userColumnFilterBarEditItem.Edit = this.userColumnFilterComboBox;
            this.userColumnFilterBarEditItem.Id = 21;
            this.userColumnFilterBarEditItem.Name = "userColumnFilterBarEditItem";
            // 
            // userColumnFilterComboBox
            // 
            this.userColumnFilterComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.userColumnFilterComboBox.Name = "userColumnFilterComboBox";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(688, 35);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 327);
            this.barDockControlBottom.Size = new System.Drawing.Size(688, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 35);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 292);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(688, 35);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 292);
            // 
            // TemplateImageCollection
            // 
            this.TemplateImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("TemplateImageCollection.ImageStream")));
            this.TemplateImageCollection.Images.SetKeyName(7, "disk-return.png");
            this.TemplateImageCollection.Images.SetKeyName(8, "export.png");
            // 
            // ShowToolbarPopupItem
            // 
            this.ShowToolbarPopupItem.Caption = "Show toolbar";
            this.ShowToolbarPopupItem.Id = 14;
            this.ShowToolbarPopupItem.ImageIndex = 7;
            this.ShowToolbarPopupItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T))));
            this.ShowToolbarPopupItem.Name = "ShowToolbarPopupItem";
            // 
            // InsertBarPopupItem
            // 
            this.InsertBarPopupItem.Caption = "Insert";
            this.InsertBarPopupItem.Glyph = ((System.Drawing.Image)(resources.GetObject("InsertBarPopupItem.Glyph")));
            this.InsertBarPopupItem.Id = -1;
            this.InsertBarPopupItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Insert))));
            this.InsertBarPopupItem.Name = "InsertBarPopupItem";
            // 
            // GridControl
            // 
            this.GridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GridControl.Location = new System.Drawing.Point(0, 35);
            this.GridControl.MainView = this.gridView1;
            this.GridControl.Name = "GridControl";
            this.GridControl.Size = new System.Drawing.Size(688, 292);
            this.GridControl.TabIndex = 0;
            this.GridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.DetailHeight = 5000;
            this.gridView1.GridControl = this.GridControl;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsDetail.AllowExpandEmptyDetails = true;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsNavigation.AutoFocusNewRow = true;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // barDockControl1
            // 
            this.barDockControl1.CausesValidation = false;
            this.barDockControl1.Location = new System.Drawing.Point(0, 0);
            this.barDockControl1.Size = new System.Drawing.Size(0, 0);
            // 
            // ExpandAllBarEditItem
            // 
            this.ExpandAllBarEditItem.Caption = "Expand all";
            this.ExpandAllBarEditItem.Edit = null;
            this.ExpandAllBarEditItem.Hint = "Expand all";
            this.ExpandAllBarEditItem.Id = 18;
            this.ExpandAllBarEditItem.Name = "ExpandAllBarEditItem";
            // 
            // EditUnitBarButtonPopupItem
            // 
            this.EditUnitBarButtonPopupItem.Caption = "Edit unit";
            this.EditUnitBarButtonPopupItem.Id = 23;
            this.EditUnitBarButtonPopupItem.Name = "EditUnitBarButtonPopupItem";
            // 
            // GridViewControl
            // 
            this.Controls.Add(this.GridControl);
            this.Controls.Add(this.barDockControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "GridViewControl";
            this.barManager1.SetPopupContextMenu(this, this.GeoPopupMenu);
            this.Size = new System.Drawing.Size(688, 327);
            ((System.ComponentModel.ISupportInitialize)(this.GeoPopupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CategoryComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userColumnFilterComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TemplateImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraBars.BarButtonItem CutBarItem;
        private DevExpress.XtraBars.BarButtonItem CopyBarItem;
        private DevExpress.XtraBars.BarButtonItem PasteBarItem;
        private DevExpress.XtraBars.BarButtonItem AddBarItem;
        private DevExpress.XtraBars.BarButtonItem InsertBarItem;
        private DevExpress.XtraBars.BarButtonItem DeleteBarItem;
        private DevExpress.XtraBars.BarButtonItem EditSelectedCellsBarItem;
        private DevExpress.XtraBars.BarButtonItem ShowAllColumnBarItem;
        private DevExpress.XtraBars.BarButtonItem InsertBarPopupItem;
        private System.Windows.Forms.Form EditForm;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelButton;
        private DevExpress.XtraEditors.ColorEdit EditColorCombo;
        private DevExpress.XtraEditors.TextEdit EditSelectedTextCells;
        private System.Windows.Forms.ContextMenuStrip EditPrefixPopup;
        private DevExpress.XtraEditors.SpinEdit EditSelectedDoubleCells;
        private DevExpress.XtraEditors.ComboBoxEdit EditSelectedValuesCombo;
        private DevExpress.XtraEditors.CheckEdit EditSelectedCheckEdit;
        private DevExpress.XtraEditors.ComboBoxEdit EditPrefixCombo;
        /// <summary>
        /// The popup menu for geo actions
        /// </summary>
        public DevExpress.XtraBars.PopupMenu GeoPopupMenu;

        /// <summary>
        /// The grid control
        /// </summary>
        public DevExpress.XtraGrid.GridControl GridControl;
        /// <summary>
        /// Image collection for the template control
        /// </summary>
        public DevExpress.Utils.ImageCollection TemplateImageCollection;

        public DevExpress.XtraBars.BarDockControl barDockControl1;
        protected DevExpress.XtraBars.BarManager barManager1;
        public DevExpress.XtraBars.Bar Toolbar;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        public DevExpress.XtraBars.BarEditItem ExpandAllBarEditItem;
        private DevExpress.XtraBars.BarButtonItem ShowToolbarPopupItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox userColumnFilterComboBox;
        private DevExpress.XtraBars.BarEditItem CategoryBarEditItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox CategoryComboBox;
        private DevExpress.XtraBars.BarButtonItem ExportBarItem;
        public DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraBars.BarEditItem userColumnFilterBarEditItem;
        private DevExpress.XtraBars.BarButtonItem EditUnitSelectedCellsBarItem;
        private DevExpress.XtraBars.BarButtonItem EditUnitBarButtonPopupItem;
    }
}
#pragma warning restore 1591
