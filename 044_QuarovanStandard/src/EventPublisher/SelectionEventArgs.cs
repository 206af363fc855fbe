using System;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher.Enum;

namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// Selection event telling property editors how to react; by default they update.
    /// </summary>
    public class SelectionEventArgs : PublishEventArgs
    {
        /// <summary>
        /// Gets or sets the property editor reaction type.
        /// </summary>
        /// <value>
        /// The property editor reaction type.
        /// </value>
        public PropertyEditorReactionType PropertyEditorReactionType { get; set; } = PropertyEditorReactionType.Update;

        /// <summary>
        /// Keeps the Update reaction; the base fields are left at their defaults.
        /// </summary>
        public SelectionEventArgs()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionEventArgs"/> class.
        /// </summary>
        /// <param name="propertyEditorReactionType">Type of the property editor reaction.</param>
        public SelectionEventArgs(PropertyEditorReactionType propertyEditorReactionType)
        {
            PropertyEditorReactionType = propertyEditorReactionType;
        }
    }
}
