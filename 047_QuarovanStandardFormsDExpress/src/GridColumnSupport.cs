/*
 * Configures DevExpress grid columns from BindPropertyInfo descriptions of bound members.
 * InitializeColumn picks an in-place editor and unbound data type from the property type, and a
 * domain can replace that editor with a combo box. It then sets display format, sorting, editing,
 * grouping, header layout, caption and the Column<index> field name. The column and its editor
 * carry the BindPropertyInfo in Tag, which the spin edit handler reads back to pick an edit mask
 * per value. Combo, check and color editors post their value to the first grid view on every
 * change, and file and domain editors route button and mouse events to the supplied
 * GridViewMouseHandler.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Reflection;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Color = System.Drawing.Color;
using MemberTypes = System.Reflection.MemberTypes;

namespace Quarovan.Standard.Forms.DExpress
{
    public static class GridColumnSupport
    {
        /// <summary>
        /// Only members whose MemberType is Property or Method are set up; any other member type
        /// leaves the column as it was.
        /// </summary>
        public static void InitializeColumn(GridColumn column, BindPropertyInfo propertyInfo, int index,
                                            GridViewMouseHandler mouseHandler)
        {
            var columnType = propertyInfo.PropertyType;
            // A fixed column stays pinned to the left edge while the grid scrolls horizontally.
            if (propertyInfo.IsFixedColumn())
            {
                column.Fixed = FixedStyle.Left;
            }

            if (propertyInfo.MemberType == MemberTypes.Property)
            {
                // The first matching test wins, so the order matters: a type passing several tests
                // gets the editor of the earliest one. Anything unmatched and without a popup
                // control falls back to a combo box without text editing.
                if (TypeSupport.IsOfType(columnType, typeof (bool), false, true))
                {
                    InitializeBooleanColumn(column, propertyInfo);
                }
                else if (TypeSupport.IsOfType(columnType, typeof (Color), false, false))
                {
                    InitializeColorColumn(column);
                }
                else if (TypeSupport.IsOfType(columnType, typeof (Image), false, false))
                {
                    InitializeImageColumn(column);
                }
                else if (TypeSupport.IsOfType(columnType, typeof (FileSystemInfo), true, false))
                {
                    InitializeFileSystemColumn(column, mouseHandler);
                }
                else if (TypeSupport.IsOfType(columnType, typeof (Enum), true, false))
                {
                    InitializeEnumerationColumn(column);
                }
                else if (TypeSupport.IsOfType(columnType, typeof (int), false, true))
                {
                    InitializeIntColumn(column, propertyInfo);
                }
                else if (TypeSupport.IsOfType(columnType, typeof (double), false, true))
                {
                    InitializeDoubleColumn(column, propertyInfo);
                }
                else if (TypeSupport.IsOfType(columnType, typeof (DateTime), false, true))
                {
                    InitializeDateTimeColumn(column, propertyInfo);
                }
                else if (TypeSupport.IsOfType(columnType, typeof (string), false, false))
                {
                    InitializeStringColumns(column, propertyInfo);
                }
                else if (BindSupport.GetPopupControl(propertyInfo.PropertyType) != null)
                {
                    InitializePopupColumn(column, propertyInfo);
                }
                else
                {
                    InitializeObjectColumn(column);
                }

                // A domain overrides the editor chosen above with a combo box, so domain values
                // are picked from a list whatever the property type.
                if (propertyInfo.HasDomain)
                {
                    InitializeDomainColumn(column, columnType, mouseHandler);
                }

                column.Visible = true;
                // This placeholder caption is replaced by SetColumnCaptionAndName at the end of
                // this branch.
                column.Caption = "Caption\n[]";
                // Double columns are caught here even when an E or G format made them String
                // columns, so they also receive the property's format as their display format.
                if (column.UnboundType.IsContainedBy(UnboundColumnType.Integer, UnboundColumnType.Decimal) ||
                    TypeSupport.IsOfType(columnType, typeof (double), false, true))
                {
                    // Note that we set the format in the SpinEdit. Otherwise it's not used.
                    column.DisplayFormat.FormatType = FormatType.Custom;
                    column.DisplayFormat.FormatString = propertyInfo.GetFormat();
                    // Only spin editors take the format as an edit mask; UseMaskAsDisplayFormat
                    // makes that mask also drive the text shown when the cell is not being edited.
                    if (column.ColumnEdit is RepositoryItemSpinEdit)
                    {
                        var columnSpinEdit = (RepositoryItemSpinEdit) column.ColumnEdit;
                        columnSpinEdit.EditMask = propertyInfo.GetFormat();
                        columnSpinEdit.Mask.UseMaskAsDisplayFormat = true;
                    }
                }

                if (column.ColumnEdit != null)
                {
                    // GridControlBinding_EditValueChanged reads this Tag back to find the property
                    // when choosing a mask for the current value.
                    column.ColumnEdit.Tag = propertyInfo;
                }

                // Sorting is offered only for property types that implement IComparable.
                column.OptionsColumn.AllowSort = typeof (IComparable).IsAssignableFrom(propertyInfo.PropertyType)
                                                     ? DefaultBoolean.True
                                                     : DefaultBoolean.False;
                column.OptionsColumn.AllowMove = true;
                // Memo columns stay editable even when the property is disabled; other columns
                // follow IsEnabled, which is called here without a source object.
                column.OptionsColumn.AllowEdit = propertyInfo.IsEnabled(null) || column.ColumnEdit is RepositoryItemMemoEdit;
                column.AppearanceHeader.TextOptions.WordWrap = WordWrap.Default;
                column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
                column.AppearanceHeader.TextOptions.VAlignment = VertAlignment.Center;
                column.AppearanceHeader.Options.UseTextOptions = true;
                column.Tag = propertyInfo;
                // A GroupAttribute groups rows by this column at its GroupIndex, and -1 keeps the
                // column out of grouping.
                var groupAttribute = AttributesHelper.GetAttribute<GroupAttribute>(propertyInfo);
                if (groupAttribute != null)
                {
                    column.GroupIndex = groupAttribute.GroupIndex;
                }
                else
                {
                    column.GroupIndex = -1;
                }

                SetColumnCaptionAndName(column, propertyInfo, index);
            }
            else if (propertyInfo.MemberType == MemberTypes.Method)
            {
                // Method members get a read-only hyperlink column. The Object unbound type and
                // AllowEdit false keep the cell from being edited, and only the name is set, not
                // the caption.
                column.OptionsColumn.ReadOnly = true;
                column.OptionsColumn.AllowEdit = false;
                column.Tag = propertyInfo;
                column.UnboundType = UnboundColumnType.Object; // no editing
                column.ColumnEdit = new RepositoryItemHyperLinkEdit();
                column.ColumnEdit.AppearanceFocused.ForeColor = Color.White;
                SetColumnName(column, index);
            }
        }

        /// <summary>
        /// Replaces whatever editor the type branch created. The drop-down opens on a single click,
        /// text cannot be typed, each change is posted at once, and mouse presses go to the shared
        /// mouse handler.
        /// </summary>
        private static void InitializeDomainColumn(GridColumn column, Type propType, GridViewMouseHandler mouseHandler)
        {
            column.ColumnEdit = new RepositoryItemComboBox();

            if (propType == typeof (string))
            {
                column.UnboundType = UnboundColumnType.String;
            }
            else
            {
                // Added this to ensure selection is also possible at domain values do not correspond with the value type in bindPropertyInfo
                column.UnboundType = UnboundColumnType.Object;
                        
            }

            ((RepositoryItemComboBox) column.ColumnEdit).TextEditStyle = TextEditStyles.DisableTextEditor;
            column.ColumnEdit.EditValueChanged += GridViewRepositoryItemChanged;
            ((RepositoryItemComboBox) column.ColumnEdit).MouseDown += mouseHandler.GridViewMouseDown;
            ((RepositoryItemComboBox) column.ColumnEdit).ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick;  
        }

        /// <summary>
        /// Fallback for types without a dedicated editor: a combo box that opens on one click,
        /// rejects typed text and posts each change. Unlike domain columns, it gets no mouse
        /// handler.
        /// </summary>
        private static void InitializeObjectColumn(GridColumn column)
        {
            column.UnboundType = UnboundColumnType.Object;
            column.ColumnEdit = new RepositoryItemComboBox();
            ((RepositoryItemComboBox)column.ColumnEdit).TextEditStyle = TextEditStyles.DisableTextEditor;
            column.ColumnEdit.EditValueChanged += GridViewRepositoryItemChanged;
            ((RepositoryItemComboBox) column.ColumnEdit).ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick;   
        }

        private static void InitializePopupColumn(GridColumn column, BindPropertyInfo propertyInfo)
        {
            // Types implementing IAssociatedProperty get a String unbound type, since
            // GridCellSupport.GetValueForCell shows the associated property's value in their
            // place.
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
            // Each popup column gets its own container, which hosts the control BindSupport
            // returns for the property type.
            var popupContainerControl = new PopupContainerControl();
            ((RepositoryItemPopupContainerEdit)column.ColumnEdit).PopupControl = popupContainerControl;

            SetPopupContainerProperties(popupContainerControl);

            var customControl = BindSupport.GetPopupControl(propertyInfo.PropertyType);

            popupContainerControl.Controls.Add(customControl);
        }

        /// <summary>
        /// Strings use a plain text editor without wrapping, or a memo editor when the property
        /// format is "memo" in any letter case.
        /// </summary>
        private static void InitializeStringColumns(GridColumn column, BindPropertyInfo propertyInfo)
        {
            column.UnboundType = UnboundColumnType.String;
            column.AppearanceCell.TextOptions.WordWrap = WordWrap.NoWrap;
            if (propertyInfo.GetFormat().Equals("memo", StringComparison.OrdinalIgnoreCase))
            {
                column.AppearanceCell.TextOptions.WordWrap = WordWrap.NoWrap;
                column.ColumnEdit = new RepositoryItemMemoEdit();
            }
            else
            {
                column.ColumnEdit = new RepositoryItemTextEdit();
            }
        }

        /// <summary>
        /// Date columns use a date editor that accepts an empty value only when the property allows
        /// null input.
        /// </summary>
        private static void InitializeDateTimeColumn(GridColumn column, BindPropertyInfo propertyInfo)
        {
            column.UnboundType = UnboundColumnType.DateTime;
            column.ColumnEdit = new RepositoryItemDateEdit();
            ((RepositoryItemDateEdit) column.ColumnEdit).AllowNullInput = propertyInfo.AllowNullInput() ? DefaultBoolean.True : DefaultBoolean.False;
        }

        /// <summary>
        /// Formats starting with E or G, in either case, get a right-aligned text editor whose edit
        /// format is the property format. All other doubles get a Decimal spin editor without
        /// buttons or mouse-wheel stepping.
        /// </summary>
        private static void InitializeDoubleColumn(GridColumn column, BindPropertyInfo propertyInfo)
        {
            if (propertyInfo.GetFormat().StartsWith("E", StringComparison.OrdinalIgnoreCase) ||
                propertyInfo.GetFormat().StartsWith("G", StringComparison.OrdinalIgnoreCase))
            {
                // In the grids spin controls are used for everyting except "E"-Format values. The result is that for "E"-Format
                // values the user cannot type a new value. There are two ways to improve this:
                // 1) Change the way a spin library is used. You have to intercept the key presses yourself, convert the
                //    complete value to a valid double and and then - using the CultureInfo in the resource of the control -
                //    add the newly typed key at the proper position.
                // 2) Do not use the spin control. This is much easier and that's why we implemented this solution. We
                //    take the simple solution to a (possibly) complicated problem. However, there are some minor
                //    downsides to this solution: you cannot use the keyboard to edit the value and the value can only
                //    be changed in a two phase process: press the mouse button when the controlselects the edit field
                //    and press again on the place where you want the cursor to appear.
                column.UnboundType = UnboundColumnType.String;
                column.ColumnEdit = new RepositoryItemTextEdit();
                column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
                column.ColumnEdit.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                column.ColumnEdit.EditFormat.FormatType = FormatType.Custom;
                column.ColumnEdit.EditFormat.FormatString = propertyInfo.GetFormat();
            }
            else
            {
                // For example, a format of "0.00" starts with neither letter, so this spin branch
                // is taken.
                column.UnboundType = UnboundColumnType.Decimal;
                column.ColumnEdit = new RepositoryItemSpinEdit();
                // The handler recomputes the edit mask from the value being entered.
                column.ColumnEdit.EditValueChanged += GridControlBinding_EditValueChanged;
                ((RepositoryItemSpinEdit) column.ColumnEdit).Buttons.Clear();
                ((RepositoryItemSpinEdit) column.ColumnEdit).AllowMouseWheel = false;
                ((RepositoryItemSpinEdit) column.ColumnEdit).AllowNullInput = propertyInfo.AllowNullInput()
                                                                                  ? DefaultBoolean.True
                                                                                  : DefaultBoolean.False;
            }
        }

        /// <summary>
        /// Integer columns get the same button-less spin editor as plain doubles, but with an
        /// Integer unbound type and no per-value mask handler.
        /// </summary>
        private static void InitializeIntColumn(GridColumn column, BindPropertyInfo propertyInfo)
        {
            column.UnboundType = UnboundColumnType.Integer;
            column.ColumnEdit = new RepositoryItemSpinEdit();
            ((RepositoryItemSpinEdit) column.ColumnEdit).Buttons.Clear();
            ((RepositoryItemSpinEdit) column.ColumnEdit).AllowMouseWheel = false;
            ((RepositoryItemSpinEdit) column.ColumnEdit).AllowNullInput = propertyInfo.AllowNullInput()
                                                                              ? DefaultBoolean.True
                                                                              : DefaultBoolean.False;
        }

        /// <summary>
        /// Enum values reach this editor as DisplayItem objects from
        /// GridCellSupport.GetValueForCell, hence the Object unbound type. The list cannot be typed
        /// into, and each choice is posted at once.
        /// </summary>
        private static void InitializeEnumerationColumn(GridColumn column)
        {
            column.UnboundType = UnboundColumnType.Object;
            column.ColumnEdit = new RepositoryItemComboBox();
            ((RepositoryItemComboBox) column.ColumnEdit).TextEditStyle = TextEditStyles.DisableTextEditor;
            column.ColumnEdit.EditValueChanged += GridViewRepositoryItemChanged;
            ((RepositoryItemComboBox) column.ColumnEdit).ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick;   
        }

        /// <summary>
        /// File and folder paths are edited in a button editor at least 300 pixels wide; pressing
        /// its button is handled by the mouse handler.
        /// </summary>
        private static void InitializeFileSystemColumn(GridColumn column, GridViewMouseHandler mouseHandler)
        {
            column.UnboundType = UnboundColumnType.Object;
            column.ColumnEdit = new RepositoryItemButtonEdit();
            column.MinWidth = 300;
            // ReSharper disable PossibleNullReferenceException
            ((RepositoryItemButtonEdit) column.ColumnEdit).TextEditStyle = TextEditStyles.Standard;
            // ReSharper restore PossibleNullReferenceException
            ((RepositoryItemButtonEdit) column.ColumnEdit).ButtonPressed += mouseHandler.BindSupport_ButtonPressed;
        }

        /// <summary>
        /// Images are shown with a picture editor and kept as Object values.
        /// </summary>
        private static void InitializeImageColumn(GridColumn column)
        {
            column.UnboundType = UnboundColumnType.Object;
            column.ColumnEdit = new RepositoryItemPictureEdit();
        }

        /// <summary>
        /// Colors use a color editor with the color box centered, and each change is posted at
        /// once.
        /// </summary>
        private static void InitializeColorColumn(GridColumn column)
        {
            column.UnboundType = UnboundColumnType.Object;
            column.ColumnEdit = new RepositoryItemColorEdit();
            ((RepositoryItemColorEdit) column.ColumnEdit).ColorAlignment = HorzAlignment.Center;
            column.ColumnEdit.EditValueChanged += GridViewRepositoryItemChanged;
        }

        /// <summary>
        /// Boolean columns use a check box, drawn as a radio button when the property has
        /// RadioAttribute. The grayed third state is allowed only for Nullable&lt;bool&gt;, and
        /// both CheckStateChanged and CheckedChanged post the value.
        /// </summary>
        private static void InitializeBooleanColumn(GridColumn column, BindPropertyInfo propertyInfo)
        {
            column.UnboundType = UnboundColumnType.Boolean;
            column.ColumnEdit = new RepositoryItemCheckEdit();
            if (Attribute.IsDefined(propertyInfo, typeof (RadioAttribute)))
            {
                ((RepositoryItemCheckEdit) column.ColumnEdit).CheckStyle = CheckStyles.Radio;
            }

            ((RepositoryItemCheckEdit) column.ColumnEdit).AllowGrayed = (propertyInfo.PropertyType ==
                                                                         typeof (Nullable<bool>));
            ((RepositoryItemCheckEdit) column.ColumnEdit).CheckStateChanged += GridViewRepositoryItemChanged;
            ((RepositoryItemCheckEdit) column.ColumnEdit).CheckedChanged += GridViewRepositoryItemChanged;
        }

        /// <summary>
        /// Name and FieldName become Column plus the index, so index 3 gives Column3. A negative
        /// index leaves both untouched, and a name that already matches is not rewritten.
        /// </summary>
        private static void SetColumnName(GridColumn column, int index)
        {
            if (index >= 0 && column.Name != "Column" + index)
            {
                column.Name = "Column" + index;
                column.FieldName = "Column" + index;
            }
        }

        /// <summary>
        /// When the property has a unit, the caption has two lines, so the header row height is
        /// raised to 40 to fit both.
        /// </summary>
        private static void SetColumnCaptionAndName(GridColumn column, BindPropertyInfo memberInfo, int index)
        {
            SetColumnName(column, index);
            column.Caption = GetColumnName(memberInfo);
            if (memberInfo.HasUnit())
            {
                ((GridView) column.View).ColumnPanelRowHeight = 40;
            }
        }

        /// <summary>
        /// Label and unit are joined by a line break, so a label of Length with a unit of m shows
        /// as Length over m; without a unit, only the label is used.
        /// </summary>
        private static string GetColumnName(BindPropertyInfo propertyInfo)
        {
            var label = propertyInfo.GetLabel();
            var unit = propertyInfo.GetUnitString();
            return propertyInfo.HasUnit() ? (string.Format("{0}\n{1}", label, unit)) : label;
        }

        #region event handling
        /// <summary>
        /// Runs for spin editors from InitializeDoubleColumn. The editor's Tag must hold the
        /// repository item whose Tag is the BindPropertyInfo set in InitializeColumn; otherwise
        /// nothing happens. The property supplies the format suited to the current value, and the
        /// mask is swapped only when that format differs, with a non-negative caret position put
        /// back afterwards.
        /// </summary>
        private static void GridControlBinding_EditValueChanged(object sender, EventArgs e)
        {
            var spinEdit = (SpinEdit) sender;
            var repositoryItemInSpinEdit = spinEdit.Tag;
            if (repositoryItemInSpinEdit is RepositoryItem)
            {
                if (((RepositoryItem) repositoryItemInSpinEdit).Tag is BindPropertyInfo)
                {
                    var proprtyInfo =
                        ((RepositoryItem) repositoryItemInSpinEdit).Tag as BindPropertyInfo;
                    var editMask = proprtyInfo.GetFormatForValue(Convert.ToDouble(spinEdit.Value), null);
                    if (editMask != spinEdit.Properties.EditMask)
                    {
                        var selection = spinEdit.SelectionStart;
                        spinEdit.Properties.EditMask = editMask;
                        if (selection >= 0)
                        {
                            spinEdit.SelectionStart = selection;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shared by combo, check and color editors. When the in-place editor sits directly in a
        /// GridControl, the first view posts the editor value so the bound data changes without
        /// leaving the cell.
        /// </summary>
        private static void GridViewRepositoryItemChanged(object sender, EventArgs e)
        {
            var control = sender as Control;
            if (control != null && control.Parent is GridControl)
            {
                ((GridControl) control.Parent).Views[0].PostEditor();
            }
        }

        #endregion

        #region PopupControl Helpers

        /// <summary>
        /// The popup grows and shrinks to fit its content, has no close button and cannot be
        /// resized. It closes when it loses focus or the user clicks outside it.
        /// </summary>
        public static void SetPopupContainerProperties(PopupContainerControl popupContainerControl)
        {
            popupContainerControl.AutoSize = true;
            popupContainerControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            popupContainerControl.PopupContainerProperties.ShowPopupCloseButton = false;
            popupContainerControl.PopupContainerProperties.PopupSizeable = false;
            popupContainerControl.PopupContainerProperties.CloseOnLostFocus = true;
            popupContainerControl.PopupContainerProperties.CloseOnOuterMouseClick = true;
        }

        #endregion
    }
}
