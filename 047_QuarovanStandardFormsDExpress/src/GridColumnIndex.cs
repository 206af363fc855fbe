/*
 * Pairs a grid column with its visible and absolute positions and orders them by visible index,
 * with absolute index breaking ties. So (1, 9) sorts before (2, 0), and (2, 5) sorts before (2,
 * 7).
 */
using System;
using DevExpress.XtraGrid.Columns;

namespace Quarovan.Standard.Forms.DExpress
{
    class GridColumnIndex : IComparable<GridColumnIndex>
    {
        public GridColumn Column;
        public int VisibleIndex;
        public int AbsoluteIndex;

        public int CompareTo(GridColumnIndex other)
        {
            if (VisibleIndex != other.VisibleIndex)
            {
                return VisibleIndex.CompareTo(other.VisibleIndex); 
            }
            return AbsoluteIndex.CompareTo(other.AbsoluteIndex);
        }

        public override string ToString()
        {
            return Column.ToString();
        }
    }
}
