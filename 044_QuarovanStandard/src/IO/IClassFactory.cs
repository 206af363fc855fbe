namespace Quarovan.Standard.IO
{
    /// <summary>
    /// RegisterItem represents a subject that needs to be associated with a specific file
    /// </summary>
    public class RegisteredItem
    {
        /// <summary>
        /// Creates an instance of RegisteredItem
        /// </summary>
        /// <param name="subject">subject to be registered</param>
        /// <param name="propertyName">property of the subject, which should be associated to the key</param>
        /// <param name="key">file</param>
        public RegisteredItem(object subject, string propertyName, string key)
        {
            Subject = subject;
            PropertyName = propertyName;
            Key = key;
        }

        /// <summary>
        /// Subject to register
        /// </summary>
        public object Subject { get; }

        /// <summary>
        /// Property of the Subject to which the registered element should be associated
        /// </summary>
        public string PropertyName { get; }

        /// <summary>
        /// Key, intended to be the file to which the subject should be associated
        /// </summary>
        public string Key { get; }
    }

    /// <summary>
    /// Interface which should be implemented by any factory which supports loading based on a filename
    /// </summary>
    public partial interface IClassFactory : IDataFactory
    {

        /// <summary>
        /// Determines whether a registed should be stored
        /// </summary>
        /// <param name="registeredItem">registered item under investigation to determine whether it should be counted as item 
        /// managed by the factory</param>
        /// <returns>indication whether the given registered item should be added to the factory</returns>
        bool ShouldRegister (RegisteredItem registeredItem);
        
        /// <summary>
        /// Returns the data, which is read. Shold return the content of the file
        /// </summary>
        /// <param name="progress">handler with which the loading process can publish the progress made</param>
        void ProcessImportedItems(ImporterProgressDelegate progress);
    }
}
