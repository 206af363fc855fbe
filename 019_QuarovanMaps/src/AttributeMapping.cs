namespace Quarovan.Maps
{
    using System;

    /// <summary>
    /// The attributes mapping
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class AttributeMapping<T>
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the file.
        /// </summary>
        /// <value>
        /// The file.
        /// </value>
        public string File { get; set; }

        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>
        /// The action.
        /// </value>
        public Action<T, object> Action { get; set; }

        /// <inheritdoc/>
        public override string ToString()
        {
            // Null parts turn into empty text, so a mapping with only a Name set prints as
            // "|name|". The separator keeps the three parts apart when they are read back by eye.
            return Id + "|" + Name + "|" + File;
        }
    }
}
