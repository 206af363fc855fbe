namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// View options of the grid control that the forms using it set.
    /// </summary>
    public partial class GridViewControl
    {
        /// <summary>
        /// Set around rows the control adds or removes itself, so it ignores the list events these raise.
        /// </summary>
        public bool IsAddRemove
        {
            get => isAddRemove;
            set => isAddRemove = value;
        }

        /// <summary>
        /// Whether rows may be moved up and down (kept for the forms that set it; this grid has no
        /// move commands).
        /// </summary>
        public bool AllowMoveUpDown { get; set; }

        /// <summary>
        /// Whether the user may sort and filter the rows by clicking the column headers.
        /// </summary>
        public bool AllowSortAndFilter
        {
            get => GridView.OptionsCustomization.AllowSort;
            set
            {
                GridView.OptionsCustomization.AllowSort = value;
                GridView.OptionsCustomization.AllowFilter = value;
            }
        }

        /// <summary>
        /// Whether the row indicator column (row numbers) is shown.
        /// </summary>
        public bool ShowCounter
        {
            get => GridView.OptionsView.ShowIndicator;
            set => GridView.OptionsView.ShowIndicator = value;
        }
    }
}
