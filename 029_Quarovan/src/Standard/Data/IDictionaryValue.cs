namespace Quarovan.Standard.Data
{
    /// <summary>
    /// Definition of an object with values by key.
    /// </summary>
    internal interface IDictionaryValue
    {
        /// <summary>
        /// Gets and sets a value by key.
        /// </summary>
        object GetValue(object key);

        void SetValue(object key, object value);
    }
}
