using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using Quarovan.Standard.Attributes;
using System.Text;
using Quarovan.Mathematics;

namespace Quarovan.Standard.Forms
{
	/// <summary>
	/// Extends the DataGridView control to make it easier to set it up with an
	/// ArrayList or List. Reflection is used to analyze the types and fill the columns appropriately.
	/// </summary>
	public static class DataGridViewManager
	{
		#region Assignments

		/// <summary>
		/// Assigns the datasource using reflection.
		/// </summary>
		/// <param name="dataGridView">The DataGridView control handle</param>
		/// <param name="aList">The list that is the datasource(List or ArrayList)</param>
		/// <param name="rowType">The type of object in the list</param>
		public static void AssignList(DataGridView dataGridView, IList aList, Type rowType)
		{
			// Columns are generated from the data source on assignment, so the loop below only
			// sees them after this line has run.
			dataGridView.DataSource = aList;                                           //Assign
			// Handlers are added on every call, so assigning twice to the same grid subscribes
			// each handler twice.
			dataGridView.CellEnter += dataGridView_CellEnter;
			dataGridView.DataError += dataGridView_DataError;



			foreach (DataGridViewColumn column in dataGridView.Columns)                //All columns
			{
				// Columns whose DataPropertyName does not match a public property of rowType keep
				// their generated settings.
				PropertyInfo propertyInfo = rowType.GetProperty(column.DataPropertyName);    //Find the matching property
				if (propertyInfo != null)                                              //Avoid null exceptions
				{
					//Extract information from the attributes associated with the property
					column.ValueType = propertyInfo.PropertyType;                      //Restrict input 

					column.ReadOnly = !propertyInfo.CanWrite;                          //Restrict input                 
					if (column.ReadOnly)                                               //Indicate the restriction with a lighter color
					{
						column.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.GrayText;
					}
					else
					{
						column.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
					}

					// Only the first LabelAttribute is used; inherited attributes count because of
					// the true flag.
					var labelAttributes = (LabelAttribute[])propertyInfo.GetCustomAttributes(typeof(LabelAttribute), true);//Extract the label
					if (labelAttributes.Length > 0)
					{
						LabelAttribute labelAttribute = labelAttributes[0];
						column.HeaderText = labelAttribute.Name;
					}

					var formatAttributes = (FormatAttribute[])propertyInfo.GetCustomAttributes(typeof(FormatAttribute), true);//Extract the format
					if (formatAttributes.Length > 0)
					{
						FormatAttribute formatAttribute = formatAttributes[0];
						column.DefaultCellStyle.Format = formatAttribute.Format;
					}
				}
			}
		}
		#endregion

		#region CopyAndPaste


		/// <summary>
		/// Function that takes all the selected cells in a datagridview and put them into
		/// the clipboard
		/// </summary>
		/// <param name="dataGridView"></param>
		public static void CopySelectedCells(DataGridView dataGridView)
		{
			var builder = new StringBuilder();
			DataGridViewCell previousCell = null;
			for (int i = 0; i < dataGridView.RowCount; i++)
			{
				for (int j = 0; j < dataGridView.ColumnCount; j++)
				{
					DataGridViewCell cell = dataGridView[j, i];
					// Cells are visited row by row, left to right, so the text comes out in grid
					// order whatever order they were selected in.
					if (cell.Selected)
					{
						string prefix = "";
						// A tab separates cells on the same row and a newline starts a new row;
						// the first cell gets no prefix.
						if (previousCell == null)
						{
							prefix = "";
						}
						else if (previousCell.RowIndex == cell.RowIndex)
						{
							prefix = "\t";
						}
						else
						{
							prefix = "\n";
						}

						// The prefix is only a tab or a newline, so using it as a format string
						// adds no placeholders.
						builder.AppendFormat(prefix);
						// A null value appends nothing, which leaves an empty field between the
						// separators.
						builder.Append(cell.Value);

						previousCell = cell;
					}
				}
			}
			// When nothing is selected, the clipboard is left as it was.
			if (builder.Length > 0)
			{
				Clipboard.SetText(builder.ToString());
			}
		}

        /// <summary>
        /// Function that handles the pasting into cells from the clipboard
        /// </summary>
        /// <param name="dataGridView"></param>
        public static void PasteSelectedCells(DataGridView dataGridView)
        {
            string buffer = Clipboard.GetText().Replace("\r\n", "\n");
            if (buffer.EndsWith("\n"))
            {
                buffer = buffer.Substring(0, buffer.Length - 1);
            }
            // Pasting starts at the first cell in SelectedCells, which need not be the top-left
            // cell of the selection; with no selection it starts at 0,0.
            int startRow = dataGridView.SelectedCells.Count > 0 ? dataGridView.SelectedCells[0].RowIndex : 0;
            int startColumn = dataGridView.SelectedCells.Count > 0 ? dataGridView.SelectedCells[0].ColumnIndex : 0;
            int i = startColumn;
            int j = startRow;

            // Rows beyond the last grid row and cells beyond the last column are dropped instead
            // of adding rows or columns.
            foreach (string row in buffer.Split('\n'))
            {
                if (j < dataGridView.RowCount)
                {
                    i = startColumn;
                    foreach (string cell in row.Split('\t'))
                    {
                        if (i < dataGridView.ColumnCount)
                        {
                            // The raw string is assigned; any failed conversion is handled by the
                            // grid, for example through the DataError handler when AssignList was
                            // used.
                            dataGridView[i, j].Value = cell;
                            i++;
                        }
                    }
                    j++;
                }
            }
        }
        #endregion

		#region Event handlers

		/// <summary>
		/// Value of the cell before editing, used to reset the cell in case of an error.
		/// </summary>
		internal static object cellValue;

		/// <summary>
		/// Restores the value saved on CellEnter and cancels the edit, so invalid input never stays
		/// in the cell.
		/// </summary>
		static void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			//Reset the cell value.
			var dataGridView = (DataGridView)sender;
			dataGridView[e.ColumnIndex, e.RowIndex].Value = cellValue;
			dataGridView.CancelEdit();
		}

		/// <summary>
		/// Temporarily store the value of the cell for reset in case of an error
		/// </summary>
		static void dataGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			DataGridView dataGridView = (DataGridView)sender;
			// One static slot is shared by every grid wired through AssignList, so it holds the
			// value of the cell entered most recently in any of them.
			cellValue = dataGridView[e.ColumnIndex, e.RowIndex].Value;
		}
		#endregion
	}


}
