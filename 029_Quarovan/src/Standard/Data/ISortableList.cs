namespace Quarovan.Standard.Data
{
    /// <summary>
    /// Definition of a sortable list.
    /// </summary>
    internal interface ISortableList
    {
        /// <summary>
        /// Sorts or reverses the list in place.
        /// </summary>
        void Sort();

        void Reverse();
    }
}
