/*
 * Provides one bulk-edit model for the selected cells of a DevExpress GridView. Initialize reads
 * the selection and picks an edit type from the bound property type and the column's repository
 * editor. It then seeds the starting value. AssignValue writes the edited value back to the
 * selected cells, or for numbers hands it to the chosen GridOperation. The IUsed, IDomain, IFormat
 * and IImpact members tell a property editor which properties apply, which choices they offer and
 * how to format them. SetGridView must come before Initialize and AssignValue, since both use the
 * grid view without a null check.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace Quarovan.Standard.Forms.DExpress
{
    public class EditObject : IUsed, IDomain, IFormat, IImpact
    {
        private const string whiteEditValue = "255;255;255";
        private const string checkedEditValue = "Checked";

        /// <summary>
        /// Seven operations are added in the constructor, in this order; the list is also the
        /// choice list returned for Operation.
        /// </summary>
        private readonly List<GridOperation> operations = new List<GridOperation>();
        private string property;
        private EditObjectType editObjectType;
        private bool? booleanValue;
        private string numericFormat;
        private string textValue;
        /// <summary>
        /// Holds one numeric value per operation, so switching operation keeps each operation's own
        /// value; Initialize clears it for a new selection.
        /// </summary>
        private readonly Dictionary<GridOperation, double> operationValues = new Dictionary<GridOperation, double>();
        private Color colorValue;
        private object enumeratedValue;
        /// <summary>
        /// Rebuilt by GetEnumeratedValues and handed out by reference through EnumeratedValues and
        /// GetDomain.
        /// </summary>
        private readonly List<object> enumeratedValues = new List<object>();
        private GridOperation operation;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;

        /// <summary>
        /// Operation starts as the AssignOperation, the first entry in the list.
        /// </summary>
        public EditObject()
        {
            // init operations list
            operations.Add(new AssignOperation());
            operations.Add(new PlusOperation());
            operations.Add(new MinusOperation());
            operations.Add(new MultiplyOperation());
            operations.Add(new DivideOperation());
            operations.Add(new GreaterThanOperation());
            operations.Add(new LessThanOperation());
            
            // activate first operation
            Operation = operations[0];
        }

        public void SetGridView(DevExpress.XtraGrid.Views.Grid.GridView gridView)
        {
            this.gridView = gridView;
        }

        public string Property
        {
            get
            {
                return property;
            }
            set
            {
                property = value;
            }
        }

        public EditObjectType EditObjectType
        {
            get
            {
                return editObjectType;
            }
            set
            {
                editObjectType = value;
            }
        }

        public GridOperation Operation
        {
            get
            {
                return operation;
            }
            set
            {
                operation = value;
            }
        }

        public bool? BooleanValue
        {
            get
            {
                return booleanValue;
            }
            set
            {
                booleanValue = value;
            }
        }

        public string NumericFormat
        {
            get
            {
                return numericFormat;
            }
            set
            {
                numericFormat = value;
            }
        }

        public string TextValue
        {
            get
            {
                return textValue;
            }
            set
            {
                textValue = value;
            }
        }

        public Color ColorValue
        {
            get
            {
                return colorValue;
            }
            set
            {
                colorValue = value;
            }
        }

        public object EnumeratedValue
        {
            get
            {
                return enumeratedValue;
            }
            set
            {
                enumeratedValue = value;
            }
        }


        public List<object> EnumeratedValues
        {
            get
            {
                return enumeratedValues;
            }
        }

        #region NumericValue based on the selected gridcells (if any) and the operation

        /// <summary>
        /// The getter fills the cache lazily: the first read for an operation asks it for a default
        /// from the selected cells, or stores NaN without a grid, and that NaN makes AssignValue
        /// write nothing. For example, entering 5 under Assign and switching to Plus reads Plus's
        /// own default, and switching back returns 5 again.
        /// </summary>
        [Clearable]
        public double NumericValue
        {
            get
            {
                if (!operationValues.ContainsKey(Operation))
                {
                    if (gridView != null)
                    {
                        operationValues[Operation] = Operation.DefaultForSelected(gridView);
                    }
                    else
                    {
                        operationValues[Operation] = Double.NaN;
                    }
                }

                return operationValues[Operation];
            }
            set
            {
                operationValues[Operation] = value;
            }
        }

        #endregion

        #region IUsed members

        /// <summary>
        /// Each value property counts as used only when EditObjectType matches it, and Operation
        /// and NumericValue go together for Numeric; any other name counts as used.
        /// </summary>
        public bool IsUsed(string property)
        {
            switch (property)
            {
                case "Operation":
                    return EditObjectType == EditObjectType.Numeric;
                case "NumericValue":
                    return EditObjectType == EditObjectType.Numeric;
                case "TextValue":
                    return EditObjectType == EditObjectType.Text;
                case "ColorValue":
                    return EditObjectType == EditObjectType.Color;
                case "EnumeratedValue":
                    return EditObjectType == EditObjectType.Enumerated;
                case "BooleanValue":
                    return EditObjectType == EditObjectType.Boolean;
            }
            
            return true; // properties not defined here are used by default
        }

        #endregion

        #region IDomain members
        
        /// <summary>
        /// Returns the fields themselves, so later changes to these lists show through to the
        /// caller; other properties get null.
        /// </summary>
        public ICollection GetDomain(string property)
        {
            switch (property)
            {
                case "Operation":
                    return operations;
                case "EnumeratedValue":
                    return EnumeratedValues;
            }
            
            return null;
        }
        
        #endregion

        #region IFormat members
        
        /// <summary>
        /// Only NumericValue has a format, which Initialize copies from the column's display
        /// format.
        /// </summary>
        public string GetFormat(string property)
        {
            switch (property)
            {
                case "NumericValue":
                    return NumericFormat;
            }

            return null;
        }

        #endregion
        #region IImpact members

        /// <summary>
        /// Every property reports Impact.None.
        /// </summary>
        public Impact? GetImpact(string property)
        {
            // no refresh needed on change of properties
            return Impact.None;
        }
        #endregion

        /// <summary>
        /// An empty selection makes the first indexing fail. The first selected cell's column
        /// supplies the caption, display format and editor checks even when several columns are
        /// selected.
        /// </summary>
        public void Initialize()
        {
            // prepare based on gridcell values
            DevExpress.XtraGrid.Views.Base.GridCell gridCell = gridView.GetSelectedCells()[0];
            DevExpress.XtraGrid.Columns.GridColumn gridColumn = gridCell.Column;

            // get all different columns
            var distinctGridColumns =
                gridView.GetSelectedCells().Select(p => p.Column).Distinct().ToList();

            // Dropping the cached values makes NumericValue ask each operation again for defaults
            // from the new selection.
            operationValues.Clear();

            // show as Property the caption of the column if only one column is selected, otherwise
            // show a text indicating multiple values
            if (distinctGridColumns.Count > 1)
            {
                Property = LocalizationManager.GetTranslatedText(typeof(EditObject), "MultipleValues");
            }
            else
            {
                // A single column's caption is shown with line breaks turned into spaces.
                Property = gridColumn.Caption.Replace("\n", " ");
            }

            // Cells with negative row handles are left out. Distinct compares the anonymous pairs
            // by value and tag, so three cells holding 2.5 in one column reduce to one pair.
            var selectedGridCellValues = gridView.GetSelectedCells().Where(t => t.RowHandle >= 0)
                .Select(t => new { CellValue = gridView.GetRowCellValue(t.RowHandle, t.Column), Tag = t.Column.Tag })
                .Distinct().ToList();
            // Exactly one distinct pair means all selected cells agree, so that value can be shown
            // as the starting value; otherwise the editor starts empty (a color editor white).
            bool sameValueType = selectedGridCellValues.Count == 1;
            var gridCellValue = sameValueType ? selectedGridCellValues[0].CellValue : null;

            Type editModelValueType = typeof(string);
            // Uses the tag of the first kept cell, or else the first selected column's tag; a tag
            // that is not BindPropertyInfo leaves the type as string and falls to the default
            // branch.
            BindPropertyInfo propertyInfo = (selectedGridCellValues.Count > 0 ? selectedGridCellValues[0].Tag : gridColumn.Tag) as BindPropertyInfo;
            if (propertyInfo != null)
            {
                editModelValueType = propertyInfo.PropertyType;
            }

            // The edit type is chosen by the type name of the bound property, then refined by the
            // column's repository editor for color, object and other types.
            switch (editModelValueType.Name)
            {
                // No starting value is set here; NumericValue supplies it lazily from the current
                // operation's default.
                case "Decimal":  // hard wired to Decimal cell and Double edit model values
                case "Double":
                    EditObjectType = EditObjectType.Numeric;
                    // prepare cell based on Decimal cellvalue, init all components with cell values
                    NumericFormat = gridColumn.DisplayFormat.FormatString;
                    break;
                // With neither a color nor a combo editor, EditObjectType and the values keep
                // whatever they held before.
                case "Color":
                case "Object":
                    if (gridColumn.ColumnEdit is RepositoryItemColorEdit)
                    {
                        EditObjectType = EditObjectType.Color;
                        ColorValue = sameValueType && gridCellValue is Color ? (Color)gridCellValue : Color.White;
                    }
                    else if (gridColumn.ColumnEdit is RepositoryItemComboBox)
                    {
                        EditObjectType = EditObjectType.Enumerated;
                        // When the cells differ, the placeholder DisplayItem with a null value is
                        // one AssignValue recognises and does not write.
                        EnumeratedValue = sameValueType ? gridCellValue : new DisplayItem(null);
                        GetEnumeratedValues(gridColumn);
                    }
                    break;
                case "Boolean":
                    EditObjectType = EditObjectType.Boolean;
                    // A non-bool cell value or differing cells give null, which AssignValue treats
                    // as nothing to write.
                    BooleanValue = sameValueType ? (gridCellValue is bool ? (bool?)gridCellValue : null) : null;
                    break;
                default:
                    if (gridColumn.ColumnEdit is RepositoryItemComboBox)
                    {
                        EditObjectType = EditObjectType.Enumerated;
                        EnumeratedValue = sameValueType ? gridCellValue : new DisplayItem(null);
                        GetEnumeratedValues(gridColumn);
                    }
                    else
                    {
                        EditObjectType = EditObjectType.Text;

                        TextValue = (sameValueType && gridCellValue != null) ? gridCellValue.ToString() : string.Empty;
                    }
                    break;
            }

            // Notifies listeners only after the edit type and all starting values are in place.
            Delayed.EndDelay();

            EventPublisher.DataEventPublisher.AfterChange(this);
        }

        /// <summary>
        /// Copies the combo items and puts one empty entry before the first item unless that item
        /// is already empty. Plain items A, B become null, A, B; DisplayItems whose first value is
        /// non-null get a DisplayItem with null value first; items null, A stay null, A. An empty
        /// combo gives an empty list.
        /// </summary>
        private void GetEnumeratedValues(GridColumn gridColumn)
        {
            EnumeratedValues.Clear();

            bool firstTime = false;
            foreach (object item in ((RepositoryItemComboBox)gridColumn.ColumnEdit).Items)
            {
                if (!firstTime)
                {
                    firstTime = true;
                    if (item is DisplayItem)
                    {
                        if (((DisplayItem)item).Value != null)
                            EnumeratedValues.Add(new DisplayItem(null));
                    }
                    else
                    {
                        if (item != null)
                            EnumeratedValues.Add(null);
                    }
                }

                EnumeratedValues.Add(item);
            }
        }

        /// <summary>
        /// The two publisher calls bracket the writes, so listeners know several object changes are
        /// coming and then that they are done.
        /// </summary>
        public void AssignValue()
        {
            EventPublisher.DataEventPublisher.AfterMultipleObjectChangeWillCome = true;

              switch (EditObjectType)
              {
                  case EditObjectType.Numeric:
                    
                    // NaN means no value could be derived, so the method returns at once and
                    // writes nothing.
                    if (double.IsNaN(NumericValue))
                        return;

                    var operation = Operation; // must save actual operation here already since OK event fires beforePostEditor

                    var value = NumericValue;
                    // Dividing by a value close to zero shows an error and leaves every cell
                    // unchanged.
                    if (operation is DivideOperation && value.AlmostEquals(0))
                        Messenger.Show(LocalizationManager.GetTranslatedText(this, "CannotDivideByZero"), About.Product, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    else
                      operation.EvaluateForSelected(gridView, value);

                    break;

                  case EditObjectType.Text:
                      // Unlike Initialize, the selection is not filtered by row handle here, so
                      // every selected cell receives the text.
                      foreach (DevExpress.XtraGrid.Views.Base.GridCell gridCell in gridView.GetSelectedCells())
                      {
                          gridView.SetRowCellValue(gridCell.RowHandle, gridCell.Column, TextValue);
                      }
                      break;

                  case EditObjectType.Boolean:
                      if (BooleanValue != null)
                      {
                          foreach (DevExpress.XtraGrid.Views.Base.GridCell gridCell in gridView.GetSelectedCells())
                          {
                              gridView.SetRowCellValue(gridCell.RowHandle, gridCell.Column, BooleanValue.Value);
                          }
                      }
                      break;
                  case EditObjectType.Enumerated:
                      // Skips null and any DisplayItem with a null value, the empty entry added by
                      // GetEnumeratedValues or the placeholder set by Initialize.
                      if ((EnumeratedValue != null) && (!(EnumeratedValue is DisplayItem) || ((DisplayItem)EnumeratedValue).Value != null))
                      {
                          foreach (DevExpress.XtraGrid.Views.Base.GridCell gridCell in gridView.GetSelectedCells())
                          {
                              gridView.SetRowCellValue(gridCell.RowHandle, gridCell.Column, EnumeratedValue);
                          }
                      }
                      break;
                  case EditObjectType.Color:
                      // Always writes, so differing cells left at the white default become white.
                      foreach (DevExpress.XtraGrid.Views.Base.GridCell gridCell in gridView.GetSelectedCells())
                      {
                          gridView.SetRowCellValue(gridCell.RowHandle, gridCell.Column, ColorValue);
                      }
                      break;
              }

              EventPublisher.DataEventPublisher.AfterMultipleObjectChange(this);
        }
    }
}
