using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// Defines different YesNoQuestionMark types.
    /// </summary>
    public enum YesNoQuestionMark
    {
        /// <summary>
        /// None
        /// </summary>
        None,
        
        /// <summary>
        /// Yes
        /// </summary>
        [XmlOldName("True")]
        Yes,

        /// <summary>
        /// No
        /// </summary>
        [XmlOldName("False")]
        No,

        /// <summary>
        /// QuestionMark
        /// </summary>
        QuestionMark
    }
}
