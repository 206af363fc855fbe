using System.Collections.Generic;

namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object which redirects data sources.
    /// </summary>
    public interface IDataSourceRedirector
    {
        /// <summary>
        /// Returns the source and property pairs that supply data for the given property.
        /// </summary>
        IEnumerable<SourceProperty> GetRedirectedDataSources(object source, string property);
    }
}
