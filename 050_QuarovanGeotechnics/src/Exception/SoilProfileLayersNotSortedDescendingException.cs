namespace Quarovan.Geotechnics.Exception
{
    /// <summary>
    /// Exception that is thrown if layers of a <see cref="SoilProfile"/> instance are not sorted descending.
    /// </summary>
    public class SoilProfileLayersNotSortedDescendingException: System.Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SoilProfileLayersNotSortedDescendingException"/> class.
        /// </summary>
        public SoilProfileLayersNotSortedDescendingException(string message) : base(message)
        {
        }
    }
}
