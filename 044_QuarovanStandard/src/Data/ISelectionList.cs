/*
 * Selection holder; the generic form hides Selection with a class-typed property.
 */
namespace Quarovan.Standard.Data
{
    public interface ISelectionList
    {
        object Selection { get; set; }
    }

    public interface ISelectionList<T> : ISelectionList where T : class
    {
        new T Selection { get; set; }
    }
}
