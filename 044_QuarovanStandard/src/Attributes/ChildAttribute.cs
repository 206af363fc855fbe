using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Marks a property whose value is shown as a child node of its owner in a tree.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ChildAttribute : Attribute
    {
        public ChildAttribute(bool alwaysVisible = false, bool completeSelection = false)
        {
            AlwaysVisible = alwaysVisible;
            CompleteSelection = completeSelection;
        }

        /// <summary>
        /// The child is shown whatever the owner's IVisibleEnabled says.
        /// </summary>
        public bool AlwaysVisible { get; }

        /// <summary>
        /// Selecting the child selects the whole child object.
        /// </summary>
        public bool CompleteSelection { get; }
    }
}
