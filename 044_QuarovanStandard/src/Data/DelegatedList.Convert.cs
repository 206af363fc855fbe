using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Standard.Data
{
    public partial class DelegatedList<T>
    {
        /// <summary>
        /// A new list with each item converted, in order.
        /// </summary>
        public List<TOutput> ConvertAll<TOutput>(Converter<T, TOutput> converter)
        {
            return this.Select(item => converter(item)).ToList();
        }
    }
}
