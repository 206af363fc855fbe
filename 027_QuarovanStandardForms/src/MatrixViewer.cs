/*
 * Shows a two-dimensional object array in a docked DataGridView, with the first index as columns
 * and the second as rows, starting from FirstColumn and FirstRow. Setting Source rebuilds the
 * grid, but the offsets and colour settings only take effect on the next UpdateGrid call, so set
 * them before Source. Cells whose text parses as a number get a background blended between
 * FirstColor and LastColor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms
{
    public partial class MatrixViewer : UserControl
    {
        public MatrixViewer()
        {
            InitializeComponent();
        }

        private object[,] source;
        public object[,] Source
        {
            set 
            { 
                source = value;
                UpdateGrid();
            }
            get { return source; }
        }

        /// <summary>
        /// Index offsets: lower indices are skipped, but headers keep the array index, so
        /// FirstColumn 2 with GetLength(0) of 5 gives three columns headed 2, 3 and 4.
        /// </summary>
        public int FirstColumn { get; set; }
        public int FirstRow { get; set; }

        private Color firstColor = Color.White;

        public Color FirstColor
        {
            get { return firstColor; }
            set { firstColor = value; }
        }

        private Color lastColor = Color.White;

        public Color LastColor
        {
            get { return lastColor; }
            set { lastColor = value; }
        }

        public double FirstColorMatch { get; set; }
        public double LastColorMatch { get; set; }

        public DataGridView DataGridView
        {
            get { return dataGridView;}
        }

        public void UpdateGrid()
        {
            // Clearing both collections lets each call replace the previous layout; a null source
            // leaves the grid empty.
            dataGridView.Columns.Clear();
            dataGridView.Rows.Clear();
            if (source != null)
            {
                for (int i = FirstColumn; i < source.GetLength(0); i++)
                {
                    dataGridView.Columns.Add(new DataGridViewTextBoxColumn());
                    dataGridView.Columns[i - FirstColumn].Width = 50;
                    dataGridView.Columns[i - FirstColumn].HeaderText = i.ToString();
                    dataGridView.Columns[i - FirstColumn].HeaderCell.Style.Alignment =  DataGridViewContentAlignment.MiddleRight;
                }

                // Rows are added before the cell loop below, because that loop indexes cells that
                // must already exist.
                for (int j = FirstRow; j < source.GetLength(1); j++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    row.HeaderCell.Value = j.ToString();
                    dataGridView.Rows.Add(row);
                }

                for (int i = FirstColumn; i < source.GetLength(0); i++)
                {
                    for (int j = FirstRow; j < source.GetLength(1); j++)
                    {
                        dataGridView[i - FirstColumn, j - FirstRow].Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                        dataGridView[i - FirstColumn, j - FirstRow].Value = Convert.ToString(source[i, j]);
                        dataGridView[i - FirstColumn, j - FirstRow].Style.BackColor = GetColor(Convert.ToString(source[i, j]));
                    }
                }
            }
        }

        /// <summary>
        /// Returns white for text that fails to parse or falls outside FirstColorMatch to
        /// LastColorMatch; otherwise blends each channel linearly.
        /// </summary>
        private Color GetColor(string text)
        {
            double number = 0.0;
            if (Double.TryParse(text, out number))
            {
                if (number < FirstColorMatch || number > LastColorMatch)
                {
                    return Color.White;
                }
                // Equal bounds give ratio 0, which avoids dividing by zero and yields FirstColor;
                // with bounds 0 and 10, a value of 2.5 gives ratio 0.25, so each channel is 0.75
                // of FirstColor plus 0.25 of LastColor.
                double ratio = LastColorMatch == FirstColorMatch ? 0.0 : (number - FirstColorMatch) / (LastColorMatch - FirstColorMatch);
                double reversedRatio = 1 - ratio;
                return Color.FromArgb(Convert.ToInt32(reversedRatio * firstColor.R + ratio * lastColor.R)
                    , Convert.ToInt32(reversedRatio * firstColor.G + ratio * lastColor.G)
                    , Convert.ToInt32(reversedRatio * firstColor.B + ratio * lastColor.B));
            }
            else
            {
                return Color.White;
            }
        }
    }
}
