namespace Quarovan.Standard.Data
{
    public interface ISelectionList
    {
        object Selection { get; set; }
    }

    /// <summary>
    /// Strongly typed variant; the selection is restricted to reference types, so null can mean
    /// that nothing is selected.
    /// </summary>
    public interface ISelectionList<T> where T : class
    {
        T Selection { get; set; }
    }
}
