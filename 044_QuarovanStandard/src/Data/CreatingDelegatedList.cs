using System;

namespace Quarovan.Standard.Data
{
    /// <summary>
    /// A delegated list that also makes its new items: CreateMethod when set, else the item type's
    /// parameterless constructor. Create only makes the item; the caller adds it.
    /// </summary>
    public class CreatingDelegatedList<T> : DelegatedList<T>, ICreatingList where T : class
    {
        public Func<T> CreateMethod { get; set; }

        public object Create()
        {
            return CreateMethod != null ? CreateMethod() : (T)Activator.CreateInstance(typeof(T));
        }
    }
}
