namespace Quarovan.Standard
{
    /// <summary>
    /// An object that can take over the values of another of its kind.
    /// </summary>
    public interface IAssignable<in T>
    {
        void Assign(T source);
    }
}
