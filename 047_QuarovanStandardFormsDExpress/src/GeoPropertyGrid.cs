using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraVerticalGrid.ViewInfo;
using Quarovan.Standard.Application;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mode = Quarovan.Standard.Application.Mode;

namespace Quarovan.Standard.Forms.DExpress
{

    public class GeoPropertyGrid : PropertyGridControl, IPropertyControl
    {
        /// <summary>
        /// Raised with no arguments when any button of a row created by AddNewRow is clicked.
        /// </summary>
        public event NewItemButtonHandler OnClick;



        /// <summary>
        /// Readonly and set to true, so SetPropertyOrder always keeps the first entry of
        /// descriptionRowList and moves rank-0 rows to index 1.
        /// </summary>
        private readonly bool toShowDescription = true;

        /// <summary>
        /// contains list of propertyNames displaying in description text box.
        /// </summary>
        private readonly List<string> descriptionRowList;

        /// <summary>
        /// Only stored and returned by IsMultiselectObject; no other code in this class reads it.
        /// </summary>
        private bool isMultiSelectObject;

        /// <summary>
        /// Set when CellValueChanging opens an undo action. CellValueChanged ends the action and
        /// publishes only while this flag is set, so a Changed event with no Changing event before
        /// it calls neither EndAction nor the publisher.
        /// </summary>
        private bool iscelvalueChanging;

        /// <summary>
        /// contains order of properties to to displayed in property grid.
        /// </summary>
        private Dictionary<string, int> propertyOrderDictionary;

        /// <summary>
        /// Constructor
        /// </summary>
        public GeoPropertyGrid()
        {
            // Initialize propert order and order row list groupwise
            propertyOrderDictionary = new Dictionary<string, int>();
            descriptionRowList = new List<string>();
            // Gives the controller that the mouse handlers use for hints on truncated row headers.
            RowHeaderToolTip = new ToolTipController();
            // The grid builds rows from the selected object's properties, and SetRepositoryItems
            // then reshapes those rows.
            AutoGenerateRows = true;
            MouseMove += OnGeoPropertyGridMouseMove;
            MouseLeave += OnMouseLeaveGeoPropertyGrid;
            // DataEventPublisher holds this subscription, so Dispose removes the handler again.
            DataEventPublisher.OnSelectionChanged += OnSelectionChanged;
            InitializePropertyGrid();
        }

        /// <summary>
        /// Used by OnGeoPropertyGridMouseMove and OnMouseLeaveGeoPropertyGrid; both call it without
        /// a null check.
        /// </summary>
        public DevExpress.Utils.ToolTipController RowHeaderToolTip { get; set; }

        /// <summary>
        /// When false, a pointer whose x coordinate is below 17 hides the header hint instead of
        /// testing for truncation.
        /// </summary>
        public bool ShowToolTipOnIndexer { get; set; }

        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        public bool ToShowDefaultDescription { get; set; }

        /// <summary>
        /// Validation results checked while value cells are drawn. A row turns red when its field
        /// name is listed in a result whose Subject is the current SelectedObject.
        /// </summary>
        public List<ValidationResult> InValidProperties { get; set; } = new List<ValidationResult>();

        /// <summary>
        /// When false, SetRepositoryItems does nothing, so rows keep the grid's own editors and
        /// captions and no ordering or header caption is applied.
        /// </summary>
        public bool IsRepositorySet { get; set; } = true;

        /// <summary>
        /// Reload Propertygrid
        /// </summary>
        public void ReloadPropertyGrid()
        {
            object o = SelectedObject;
            SelectedObject = null;
            SelectedObject = o;
            SetRepositoryItems();
            Refresh();
        }

        /// <summary>
        /// Set property order in textbox1 
        /// <para>if </para>
        /// sortorder == null : do not use any property order. <para>
        /// else: apply order as given in dictionary sortorder.
        /// </para>
        /// </summary>
        /// <param name="sortorder">
        /// dictionary object contaning property name and order. it must be sorted.
        /// </param>
        public void SetPropertyOrder(Dictionary<string, int> sortorder)
        {
            // A null argument becomes an empty dictionary. SetPropertyOrder sorts the entries by
            // rank itself and clears the dictionary at the end, so this order is applied once and
            // not kept for later reloads.
            propertyOrderDictionary = sortorder ?? new Dictionary<string, int>();
            SetPropertyOrder();
        }

        /// <summary>
        /// add grid items in propertyGrid control
        /// </summary>
        /// <param name="aItem"></param>
        public void AddGridItems(object aItem)
        {
            object[] selobjects = SelectedObjects;

            // If objects are already shown, the new item is appended only when its runtime type
            // equals that of the first object. For example, with two objects of type A shown,
            // another A gives three objects, while a B clears the grid.
            if (selobjects.Length > 0)
            {
                var newobj = new object[selobjects.Length + 1];
                Array.Copy(selobjects, newobj, selobjects.Length);
                // Compares exact types, so an instance of a subclass of the first object's type
                // also clears the grid.
                if (newobj[0].GetType() == aItem.GetType())
                {
                    newobj[newobj.Length - 1] = aItem;
                    SelectedObjects = newobj;
                    SetRepositoryItems();
                }
                else
                {
                    ClearPropertyGridItems();
                }
            }
            else
            {
                SelectedObject = aItem;
                // Tag gets the short type name, e.g. "Quarovan.Model.Pipe" gives "Pipe".
                int pos = SelectedObject.GetType().ToString()
                    .LastIndexOf(".");
                string lastword = SelectedObject.GetType().ToString()
                    .Substring(pos + 1, SelectedObject.GetType().ToString().Length - (pos + 1));
                Tag = lastword;
                SetRepositoryItems();
            }
        }

        /// <summary>
        /// highlight row corresponding to property
        /// </summary>
        /// <param name="property">property name</param>
        public void SetRowSelection(string property)
        {
            // Searches only the direct children of top-level rows, so top-level rows and deeper
            // nested rows never match. When several rows match, each takes focus in turn and the
            // last one keeps it.
            foreach (BaseRow mainrow in Rows)
            {
                foreach (BaseRow row in mainrow.ChildRows)
                {
                    if (row.Properties.FieldName == property)
                    {
                        FocusedRow = row;
                        Focus();
                    }
                }
            }
        }

        /// <summary>
        /// clear property items from propertyGrid control
        /// </summary>
        public void ClearPropertyGridItems()
        {
            // AddGridItems also calls this when an item of a different type is added.
            SelectedObject = null;
        }

        /// <summary>
        /// set property label at top .
        /// </summary>
        public void AddNewRow(string aCaption, string aPropertyText)
        {
            // Builds a button row with typing disabled. The row is bound to no field, so
            // aPropertyText is shown as the editor's NullText.
            var editorRow = new EditorRow();
            var propertyRowEdit = new RepositoryItemButtonEdit
            {
                TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor,
                NullText = aPropertyText
            };

            editorRow.Properties.RowEdit = propertyRowEdit;

            propertyRowEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnClickRepositoryItemButton);
            // The row is added only when exactly one object is selected; otherwise the new editor
            // row is discarded.
            if (SelectedObjects.Length == 1)
            {
                Rows.AddRange(new BaseRow[] { editorRow });
            }
        }

        /// <summary>
        /// reloading propertygrid
        /// </summary>
        public void ReloadUI()
        {
            object o = SelectedObject;
            SelectedObject = null;
            SelectedObject = o;
            SetRepositoryItems();
            Refresh();
        }

        /// <summary>
        /// update data object
        /// </summary>
        public void UpdateDataObject()
        {
            // Commits the value in the open editor to the selected object before callers read it.
            this.PostEditor();
        }

        #region IPropertyControl Members

        object IPropertyControl.SelectedObject
        {
            get { return base.SelectedObject; }
            set
            {
                // Null or a Type value clears the grid and its rows. Any other value replaces the
                // objects shown, through AddGridItems.
                if (value != null && !(value is Type))
                {
                    // Clearing first drops the previous selection before AddGridItems looks at
                    // SelectedObjects.
                    base.SelectedObject = null;
                    AddGridItems(value);
                    Refresh();
                }
                else
                {
                    base.SelectedObject = null;
                    // Removes all rows, including rows added by AddNewRow.
                    Rows.Clear();
                }
            }
        }

        public bool IsMultiselectObject
        {
            get
            {
                return isMultiSelectObject;
            }
            set
            {
                isMultiSelectObject = value;
            }
        }

        /// <summary>
        /// The interface name is kept in the control's Text.
        /// </summary>
        string IPropertyControl.Name
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// Reports true whatever the control's actual visibility is.
        /// </summary>
        public bool IsVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Always reports that no selection change is in progress.
        /// </summary>
        public bool IsSelectionChanging
        {
            get { return false; }
        }
        /// <summary>
        /// Rebuilds the rows and reapplies editors, captions and order, as ReloadPropertyGrid does.
        /// </summary>
        public void RefreshControl()
        {
            ReloadUI();
        }

        /// <summary>
        /// Intentionally empty: changes to an object appear only after a reload.
        /// </summary>
        public void RefreshObject(object changedObject, bool isSelected)
        {
        }

        /// <summary>
        /// Uses the text form of data as a field name, so only rows that SetRowSelection can reach
        /// get focus.
        /// </summary>
        public void FocusData(object data)
        {
            SetRowSelection(data.ToString());
        }

        /// <summary>
        /// Accepts every object without checking it.
        /// </summary>
        public bool IsValidObject(object identifierObject, object changedObject)
        {
            return true;
        }

        /// <summary>
        /// Nothing is prepared at load; rows are built when an object is assigned.
        /// </summary>
        public void OnLoadPropertyControl()
        {
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes before base disposal so the publisher no longer calls into a disposed
            // grid.
            DataEventPublisher.OnSelectionChanged -= OnSelectionChanged;
            base.Dispose(disposing);
        }

        private void OnMouseLeaveGeoPropertyGrid(object sender, EventArgs e)
        {
            // Without this, a hint shown over a header would stay after the pointer leaves the
            // grid.
            RowHeaderToolTip.HideHint();
        }

        private void OnSelectionChanged(object sender, PublishEventArgs e)
        {
            // Only a sender of exactly type Mode is handled: SelectionMode makes the grid
            // read-only and any other Mode value makes it editable. All other senders are ignored.
            if (sender != null && sender.GetType() == typeof(Mode))
            {
                if ((Mode)sender == Mode.SelectionMode)
                {
                    OptionsBehavior.Editable = false;
                }
                else
                {
                    OptionsBehavior.Editable = true;
                }
            }
        }

        private void OnGeoPropertyGridMouseMove(object sender, MouseEventArgs e)
        {
            // Hit information is computed before the x test, but the early return below doesn't
            // use it.
            var vGridHitInfo = CalcHitInfo(new Point(e.X, e.Y));

            // Example: with ShowToolTipOnIndexer false, a pointer at x = 10 hides the hint and
            // stops here.
            if (!ShowToolTipOnIndexer
            && e.X < 17)
            {
                RowHeaderToolTip.HideHint();
                return;
            }

            if (vGridHitInfo.HitInfoType == HitInfoTypeEnum.HeaderCell
            || vGridHitInfo.HitInfoType == HitInfoTypeEnum.ValueCell)
            {
                // RowsViewInfo lists only the rows drawn from TopVisibleRowIndex down. A row with
                // visible index 12 under top index 10 is therefore entry 2.
                BaseRowViewInfo row = ViewInfo.RowsViewInfo[vGridHitInfo.Row.VisibleIndex - TopVisibleRowIndex];
                if (row != null)
                {
                    // A pointer over the value area returns without touching the hint, so a hint
                    // already shown stays visible.
                    if (e.X > row.ValuesRect.X)
                    {
                        return;
                    }

                    // Only the first caption of the header is measured.
                    RowCaptionInfo captionInfo = row.HeaderInfo.CaptionsInfo[0];
                    if (captionInfo != null)
                    {
                        Graphics g = CreateGraphics();
                        // Measures the caption with unlimited width and compares it with the
                        // rectangle it is drawn in. If the caption needs 180 pixels but the
                        // rectangle is 120 wide, the full caption is shown as a hint. The Graphics
                        // object is disposed as soon as the measurement is done.
                        SizeF s1 = row.HeaderInfo.Style.CalcTextSize(g, row.HeaderInfo.Style.GetStringFormat(), captionInfo.Caption, int.MaxValue);
                        g.Dispose();
                        if (s1.Width > captionInfo.CaptionTextRect.Width ||
                            s1.Height > captionInfo.CaptionTextRect.Height)
                        {
                            RowHeaderToolTip.ShowHint(vGridHitInfo.Row.Properties.Caption);
                        }
                    }
                }
            }
            else
            {
                RowHeaderToolTip.HideHint();
            }
        }

        private void InitializePropertyGrid()
        {
            // Wires focus, edit, editor-opening and drawing handlers; the constructor calls this
            // after setting up its own fields.
            GotFocus += OnGotFocusGeoPropertyGrid;
            CellValueChanging += OnCellValueChangingGeoPropertyGrid;
            CellValueChanged += OnCellValueChangedGeoPropertyGrid;
            ShowingEditor += OnGeoPropertyGridShowingEditor;
            // Editor buttons, such as those of AddNewRow rows, are drawn on every row and not only
            // on the focused one.
            this.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            CustomDrawRowValueCell += OnGeoPropertyGridCustomDrawRowValueCell;
            CustomDrawRowHeaderCell += OnCustomDrawRowHeaderCellGeoPropertyGrid;
        }

        private void OnCustomDrawRowHeaderCellGeoPropertyGrid(object sender, CustomDrawRowHeaderCellEventArgs e)
        {
            // Header text is recoloured only when the event's sender is the selected object
            // itself.
            if (sender == SelectedObject)
            {
                // Any non-zero red, green or blue channel counts as non-black; alpha is ignored.
                if (e.Appearance.ForeColor.R > 0 || e.Appearance.ForeColor.G > 0 || e.Appearance.ForeColor.B > 0)
                {
                    e.Appearance.ForeColor = Color.White;
                }
            }
        }

        private void OnGeoPropertyGridCustomDrawRowValueCell(object sender, CustomDrawRowValueCellEventArgs e)
        {
            // Matches the two characters backslash and n, not a newline. The caption itself is
            // changed here during drawing, so the replacement stays.
            if (e.Row.Properties.Caption.Contains("\\n"))
            {
                e.Row.Properties.Caption = e.Row.Properties.Caption.Replace("\\n", " ");
            }

            // Rows with children are parent or category rows, so their value cell shows no text.
            if (e.Row.ChildRows.Count > 0)
            {
                e.CellText = "";
            }

            // Hides the value when the text of record 1 equals the row caption, so the value
            // doesn't repeat the label.
            if (GetCellValue(e.Row, 1) != null && e.Row.Properties.Caption == GetCellValue(e.Row, 1).ToString())
            {
                e.CellText = "";
            }

            // Any non-black value text is drawn bold black on white. The range and validation
            // checks below run later, so their red overrides this black.
            if (e.Appearance.ForeColor.R > 0 || e.Appearance.ForeColor.G > 0 || e.Appearance.ForeColor.B > 0)
            {
                // boldfont
                e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
                e.Appearance.BackColor = Color.White;
                e.Appearance.ForeColor = Color.Black;
            }
            // to mark cell backround as red in case minimum maximum attributes are violated
            // to also continue with tooltip modification.
            if (e.RecordIndex <= -1 || e.Row.Name == string.Empty)
            {
                return;
            }

            // The field name is looked up directly on SelectedObject's type. A dotted field name
            // of a nested row finds no property there, so it skips the Minimum and Maximum check.
            string propName = e.Row.Properties.FieldName;
            if (SelectedObject != null)
            {
                if (SelectedObject.GetType().GetProperty(propName) != null)
                {
                    foreach (var attr in SelectedObject.GetType().GetProperty(propName).GetCustomAttributes(false))
                    {
                        if (attr.GetType() == typeof(MinimumAttribute))
                        {
                            // Both attributes are tested, so a value fails if it breaks either
                            // bound. Example: with Minimum 0, a cell value of -5 converts to -5.0
                            // and turns red.
                            if (Convert.ToDouble(e.CellValue) <
                                ((MinimumAttribute)attr).Minimum)
                            {
                                e.Appearance.ForeColor = Color.Red;
                            }
                        }

                        if (attr.GetType() == typeof(MaximumAttribute))
                        {
                            if (Convert.ToDouble(e.CellValue) > ((MaximumAttribute)attr).Maximum)
                            {
                                e.Appearance.ForeColor = Color.Red;
                            }
                        }
                    }
                }
            }

            if (InValidProperties != null)
            {
                foreach (var invalidProps in InValidProperties)
                {
                    // Subject is compared by reference, so only results for this exact instance
                    // colour its rows.
                    if (invalidProps.Subject == SelectedObject)
                    {
                        foreach (var invalidProp in invalidProps.InvalidProperties)
                        {
                            if (invalidProp == propName)
                            {
                                e.Appearance.ForeColor = Color.Red;
                            }
                        }
                    }
                }
            }
        }

        private void OnGotFocusGeoPropertyGrid(object sender, EventArgs e)
        {
            // Announces the shown object whenever the grid gains focus, with this grid's type as
            // the sender.
            DataEventPublisher.Changed(typeof(GeoPropertyGrid), SelectedObject);
        }

        private void OnCellValueChangingGeoPropertyGrid(object sender, CellValueChangedEventArgs e)
        {
            // A cell's new value is one undo step: the action opened here is closed when the
            // value has changed.
            iscelvalueChanging = true;
            // The action stays open until CellValueChanged ends it, so everything the edit causes
            // is undone in one step.
            UndoRedoManager.Instance.BeginAction(BindSupport.ForceBeginAction);
        }

        private void OnCellValueChangedGeoPropertyGrid(object sender, CellValueChangedEventArgs e)
        {
            if (iscelvalueChanging)
            {
                iscelvalueChanging = false;
                // Order matters: views refresh, the undo action closes, and only then are
                // listeners told which object changed.
                DataEventPublisher.DoRefreshView(null);
                UndoRedoManager.Instance.EndAction();
                DataEventPublisher.Changed(typeof(GeoPropertyGrid), SelectedObject);
            }
        }

        /// <summary>
        /// show editor only if attribute has properties
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGeoPropertyGridShowingEditor(object sender, CancelEventArgs e)
        {
            // Rows with children and rows whose ReadOnly is explicitly true get no editor; a
            // ReadOnly with no value counts as editable.
            if (FocusedRow.ChildRows.Count > 0 ||
               (FocusedRow.Properties.ReadOnly.HasValue && FocusedRow.Properties.ReadOnly.Value))
            {
                e.Cancel = true;
            }

            // A substring test on the shown caption, so a caption such as "Total Length  [m]" with
            // a unit suffix is also blocked.
            if (FocusedRow.Properties.Caption.Contains("Length") ||
                FocusedRow.Properties.Caption.Contains("Slope"))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Set size and range of each row of property grid
        /// </summary>
        private void SetRepositoryItems()
        {
            // Every step of this method, including the call to SetPropertyOrder and the header
            // caption, depends on this flag.
            if (IsRepositorySet)
            {
                if (Rows.Count > 0)
                {
                    BaseRow row = Rows[0];
                    BaseRow multipleColRow = null;
                    for (int i = 0; i < Rows.Count; i++)
                    {
                        Attribute[] attributes = null;
                        // Each top-level row starts its own walk. The starting row itself is not
                        // set up; only the rows GetNext returns after it are.
                        row = Rows[i];
                        // Walks the rows in display order through GetNext. It stops when no next
                        // row exists, when the current row holds 30 or more children, or after
                        // reaching the next top-level row, whose children its own pass handles.
                        while (row.ChildRows.Count < 30)
                        {
                            // to validate, if child row has child then don't bother tostop, as a field name has more words.
                            Type currentRowParenttype = null;

                            // Records the most recent category row seen on this walk.
                            if (row.GetType() == typeof(CategoryRow))
                            {
                                multipleColRow = row;
                            }

                            // Reaching another parentless row means a new top-level row, which its
                            // own pass of the for loop handles.
                            if (row.ParentRow == null && row != Rows[i])
                            {
                                break;
                            }

                            // GetNext returns the next row in display order, descending into child
                            // rows.
                            row = GetNext(row);
                            if (row == null)
                            {
                                break;
                            }

                            if (row.Tag == null)
                            {
                                // An empty Tag marks a row whose string units have not been
                                // applied yet; the string branch below reads it with ToString.
                                row.Tag = "";
                            }

                            row.Appearance.GetTextOptions().HAlignment = HorzAlignment.Far;

                            // Every field name containing "Name" gets the same localized
                            // "NameCaption" caption and is listed in descriptionRowList.
                            // SetPropertyOrder keeps only the first listed row and disposes the
                            // others.
                            if (row.Properties.FieldName.Contains("Name"))
                            {
                                row.Properties.Caption = LocalizationManager.GetTranslatedText(this, "NameCaption");
                                descriptionRowList.Add(row.Properties.FieldName);
                            }

                            // Checks for the Parent of a parameter and resets the valuelist based on its type.
                            if (row.ParentRow != null)
                            {
                                // A nested row uses its parent row's value type. A row under a
                                // category uses the type that declares the property, so a property
                                // from base class B of selected type D is localized against B.
                                if (row.ParentRow.GetType() != typeof(CategoryRow))
                                {
                                    currentRowParenttype = row.ParentRow.Properties.RowType;
                                }
                                else
                                {
                                    currentRowParenttype = SelectedObject.GetType();

                                    if (row.Properties.FieldName != "" &&
                                        currentRowParenttype.GetProperty(row.Properties.FieldName) != null)
                                    {
                                        currentRowParenttype =
                                            currentRowParenttype.GetProperty(row.Properties.FieldName).DeclaringType;
                                    }
                                }
                            }
                            else
                            {
                                // Rows without a parent also use the declaring type when they have
                                // a field name; otherwise the selected object's own type stays.
                                currentRowParenttype = SelectedObject.GetType();
                                if (row.Properties.FieldName != "")
                                {
                                    currentRowParenttype =
                                        currentRowParenttype
                                            .GetProperty(row.Properties.FieldName)
                                            .DeclaringType;
                                }
                            }

                            LabelAttribute label = null;
                            // gets attributes based on row name
                            if (currentRowParenttype != null && row.Properties.FieldName != "")
                            {
                                try
                                {
                                    //in a scenario, where property is defined in multiple classes.
                                    //however fieldname is prefixed with class name.
                                    string property = row.Properties.FieldName.Substring(row.Properties.FieldName.LastIndexOf(".") + 1);
                                    PropertyInfo pInfo = currentRowParenttype.GetProperty(property);
                                    var attrs = new ArrayList();
                                    if (pInfo != null)
                                    {
                                        foreach (var attr in
                                            currentRowParenttype
                                                .GetProperty(property)
                                                .GetCustomAttributes(false))
                                        {
                                            attrs.Add(attr);
                                        }

                                        attributes = (Attribute[])attrs.ToArray(typeof(Attribute));
                                    }

                                    PropertyOrderAttribute poa = null;
                                    if (attributes != null)
                                    {
                                        foreach (var attr in attributes)
                                        {
                                            // If several attributes of one kind are present, the
                                            // last one wins for both order and label.
                                            if (attr is PropertyOrderAttribute)
                                            {
                                                poa = attr as PropertyOrderAttribute;
                                            }

                                            if (attr is LabelAttribute)
                                            {
                                                label = attr as LabelAttribute;
                                            }

                                            //set order
                                            if (poa != null && !propertyOrderDictionary.ContainsKey(row.Properties.FieldName))
                                            {
                                                propertyOrderDictionary.Add(
                                                    row.Properties.FieldName,
                                                    poa.PrimaryRank);
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }

                            // A row still captioned with its member name takes the member's text
                            // from the declaring type's translations (string rows ask below).
                            if (row.Properties.Caption == row.Properties.FieldName && !row.Properties.RowType.Equals(typeof(string)) &&
                                LocalizationManager.HasTranslatedText(currentRowParenttype, row.Properties.FieldName))
                            {
                                row.Properties.Caption = LocalizationManager.GetTranslatedText(currentRowParenttype, row.Properties.FieldName);
                            }

                            // Numeric rows get a GeoRepositoryTextEdit set up from the parent type
                            // and the attributes. An editor already on the row is kept instead, so
                            // its IsUnitsAlreadySet flag carries across reloads and units are not
                            // appended twice.
                            if (row.Properties.RowType.Equals(typeof(double)) || row.Properties.RowType.Equals(typeof(int)))
                            {
                                Type rowParentType = null;
                                var repositoryTextEdit = new GeoRepositoryTextEdit();
                                if (row.ParentRow != null && row.ParentRow.GetType() != typeof(CategoryRow))
                                {
                                    repositoryTextEdit.SetPropertyValues(row.ParentRow.Properties.RowType, attributes);
                                    rowParentType = row.ParentRow.Properties.RowType;
                                }
                                else
                                {
                                    repositoryTextEdit.SetPropertyValues(SelectedObject.GetType(), attributes);
                                    rowParentType = SelectedObject.GetType();
                                }

                                if (row.Properties.RowEdit == null)
                                {
                                    row.Properties.RowEdit = repositoryTextEdit;
                                }
                                else
                                {
                                    repositoryTextEdit = (GeoRepositoryTextEdit)row.Properties.RowEdit;
                                }

                                // With a unit string such as "m" and no column caption, "Depth"
                                // becomes "Depth  [m]" once. With a column caption, the caption is
                                // rebuilt from its translation, or from the raw text if none
                                // exists, plus the unit.
                                if (UnitsManager.GetUserUnitString(repositoryTextEdit.GetPropertyUnitType()) != "")
                                {
                                    if (repositoryTextEdit.GetColumnCaption() == null)
                                    {
                                        if (!repositoryTextEdit.IsUnitsAlreadySet)
                                        {
                                            row.Properties.Caption = row.Properties.Caption + "  [" +
                                                                     UnitsManager.GetUserUnitString(repositoryTextEdit.GetPropertyUnitType()) + "]";
                                            repositoryTextEdit.IsUnitsAlreadySet = true;
                                        }
                                    }
                                    else
                                    {
                                        if (LocalizationManager.GetTranslatedText(rowParentType,
                                            repositoryTextEdit.GetColumnCaption()) != "")
                                        {
                                            row.Properties.Caption =
                                                LocalizationManager.GetTranslatedText(rowParentType,
                                                    repositoryTextEdit.GetColumnCaption()) + "  [" + UnitsManager.GetUserUnitString(
                                                    repositoryTextEdit.GetPropertyUnitType()) + "]";
                                        }
                                        else
                                        {
                                            row.Properties.Caption =
                                                repositoryTextEdit.GetColumnCaption() + "  [" + UnitsManager.GetUserUnitString
                                                    (repositoryTextEdit.GetPropertyUnitType()) + "]";
                                        }
                                    }
                                }
                                else
                                {
                                    // With no unit string, a column caption replaces the caption
                                    // with its translation and no unit suffix.
                                    if (repositoryTextEdit.GetColumnCaption() != null)
                                    {
                                        row.Properties.Caption =
                                            LocalizationManager.GetTranslatedText(rowParentType,
                                                repositoryTextEdit.GetColumnCaption());
                                    }
                                }

                                if (multipleColRow != null)
                                {
                                    multipleColRow = null;
                                }
                            }
                            else if (row.Properties.RowType.Equals(typeof(Color)))
                            {
                                var colorEditor = new RepositoryItemColorEdit();
                                row.Properties.RowEdit = colorEditor;

                                object color = GetCellValue(row, row.Index);
                                if (color != null)
                                {
                                    Color odgColor = (Color)color;
                                    // A colour that is not a system, known or named colour is put
                                    // in the first custom-colour slot, so the editor can show it.
                                    if (!(odgColor.IsSystemColor || odgColor.IsKnownColor || odgColor.IsNamedColor))
                                    {
                                        colorEditor.CustomColors.SetValue(odgColor, 0);
                                    }
                                }
                            }
                            else if (row.Properties.RowType.Equals(typeof(bool)))
                            {
                                var check = new RepositoryItemCheckEdit();
                                row.Properties.RowEdit = check;
                                // A LabelAttribute's Name is the translation key for boolean
                                // captions.
                                if (label != null)
                                {
                                    row.Properties.Caption = LocalizationManager.GetTranslatedText(currentRowParenttype,
                                                                                                label.Name);
                                }
                            }
                            else if (row.Properties.RowType.Equals(typeof(string)))
                            {
                                //set units for string data types.
                                bool isUnitAttributePresent = false;
                                foreach (var att in attributes ?? new Attribute[0])
                                {
                                    if (att is UnitAttribute)
                                    {
                                        if (row.Tag.ToString() == "")
                                        {
                                            // The current caption is the translation key. Example:
                                            // a translation "Diameter {0}" with unit "mm" gives
                                            // "Diameter [mm]"; a translation "Diameter" gives
                                            // "Diameter[mm]" with no space.
                                            if (LocalizationManager.GetTranslatedText(
                                                    currentRowParenttype,
                                                    row.Properties.Caption).Contains("{0}"))
                                            {
                                                row.Properties.Caption = string.Format(
                                                    LocalizationManager.GetTranslatedText(
                                                        currentRowParenttype,
                                                        row.Properties.Caption),
                                                    "[" +
                                                    UnitsManager.GetUserUnitString(
                                                        ((UnitAttribute)att).UnitType)
                                                    + "]");
                                            }
                                            else
                                            {
                                                row.Properties.Caption =
                                                    LocalizationManager.GetTranslatedText(
                                                        currentRowParenttype,
                                                        row.Properties.Caption) + "[" +
                                                    UnitsManager.GetUserUnitString(
                                                        ((UnitAttribute)att).UnitType) + "]";
                                            }

                                            row.Tag = row.Properties.Caption;
                                        }

                                        isUnitAttributePresent = true;
                                        break;
                                    }
                                }

                                // Without a unit attribute, the caption plus "Caption" is the
                                // translation key; for example, "Material" looks up
                                // "MaterialCaption".
                                if (!isUnitAttributePresent)
                                {
                                    row.Properties.Caption = LocalizationManager.GetTranslatedText(currentRowParenttype,
                                                                                                    row.Properties.Caption +
                                                                                                    "Caption");
                                }
                            }
                        }
                    }
                }

                // Runs after every row has been visited, so all ranks collected above are applied
                // together.
                SetPropertyOrder();

                if (SelectedObject != null)
                {
                    // The header caption is "Description Name" when both properties have values.
                    // For example, "Main" and "P1" give "Main P1". Description is read only when a
                    // Name property exists; otherwise the caption is empty.
                    string name = "";
                    if (SelectedObject.GetType().GetProperty("Name") != null)
                    {
                        if (SelectedObject.GetType().GetProperty("Description") != null)
                        {
                            var descriptionvalue = SelectedObject.GetType().GetProperty("Description")
                                .GetValue(SelectedObject, null);
                            if (descriptionvalue != null)
                            {
                                name = descriptionvalue + " ";
                            }
                        }

                        var Namevalue = SelectedObject.GetType().GetProperty("Name").GetValue(SelectedObject, null);
                        if (Namevalue != null)
                        {
                            name += Namevalue;
                        }
                    }

                    // With exactly two top-level rows, the second takes the first row's caption
                    // and near alignment. MoveRow relocates the first row's first child relative
                    // to the second row's first child, and disposing row 0 leaves the former
                    // second row at index 0 to receive the name below.
                    if (Rows.Count == 2)
                    {
                        Rows[1].Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                        Rows[1].Properties.Caption = Rows[0].Properties.Caption;
                        if (Rows[0].ChildRows.Count > 0 && Rows[1].ChildRows.Count > 0)
                        {
                            MoveRow(Rows[0].ChildRows[0], Rows[1].ChildRows[0], true);
                        }

                        Rows[0].Dispose();
                    }

                    if (Rows[0] != null)
                    {
                        Rows[0].Properties.Caption = name;
                    }

                    // Expands the first top-level row and every row nested under it.
                    this.FullExpandRow(Rows[0]);
                }
            }
        }

        private void SetPropertyOrder()
        {
            int i = 0;
            int t = 0;
            // t is the number of leading descriptionRowList entries kept: 1 while
            // toShowDescription is set.
            if (toShowDescription)
            {
                t = 1;
            }

            foreach (var rownames in descriptionRowList)
            {
                // Example: ["Name", "ShortName"] keeps the Name row and disposes the ShortName
                // row, dropping any rank recorded for it.
                if (i >= t && GetRowByFieldName(rownames) != null)
                {
                    if (propertyOrderDictionary.ContainsKey(rownames))
                    {
                        propertyOrderDictionary.Remove(rownames);
                    }

                    GetRowByFieldName(rownames).Dispose();
                }

                ++i;
            }

            // Ranks become (rank, name) pairs and are bubble-sorted by rank in ascending order.
            // Pairs swap only when strictly greater, so equal ranks keep their order. Example:
            // {B:3, A:1, C:2} becomes A, C, B.
            if (propertyOrderDictionary.Count > 0)
            {
                var existingDICSortList = new List<KeyValuePair<int, string>>();

                foreach (var reverseProperties in propertyOrderDictionary)
                {
                    existingDICSortList.Add(
                        new KeyValuePair<int, string>(reverseProperties.Value, reverseProperties.Key));
                }

                for (int i1 = existingDICSortList.Count - 1; i1 >= 0; i1--)
                {
                    for (int j = 1; j <= i1; j++)
                    {
                        if (existingDICSortList[j - 1].Key > existingDICSortList[j].Key)
                        {
                            var o = new KeyValuePair<int, string>();
                            o = existingDICSortList[j - 1];
                            existingDICSortList[j - 1] = existingDICSortList[j];
                            existingDICSortList[j] = o;
                        }
                    }
                }

                // The dictionary is refilled by adding names in ascending rank order for the index
                // pass below.
                propertyOrderDictionary.Clear();
                foreach (var existingDicSortList in existingDICSortList)
                {
                    propertyOrderDictionary.Add(existingDicSortList.Value, existingDicSortList.Key);
                }

                existingDICSortList.Clear();

                foreach (string propertyName in propertyOrderDictionary.Keys)
                {
                    if (GetRowByFieldName(propertyName) != null)
                    {
                        // Each row's Index becomes its rank. Rank 0 is moved to 1 so index 0 stays
                        // with the first row.
                        GetRowByFieldName(propertyName).Index = propertyOrderDictionary[propertyName];
                        if (GetRowByFieldName(propertyName).Index == 0 && toShowDescription)
                        {
                            GetRowByFieldName(propertyName).Index = 1;
                        }
                    }
                }

                // Cleared after use, so a later SetRepositoryItems ranks rows again from their
                // PropertyOrderAttribute values only.
                propertyOrderDictionary.Clear();
            }

            // Emptied so that the next SetRepositoryItems pass sees only the name rows it lists
            // itself.
            descriptionRowList.Clear();
        }

        private void OnClickRepositoryItemButton(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The handler is invoked without a null check.
            OnClick();
        }
    }
}
