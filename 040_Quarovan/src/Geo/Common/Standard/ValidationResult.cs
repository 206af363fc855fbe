using System.Collections.Generic;

namespace Quarovan.Geo.Common.Standard
{
    public enum ValidationResultType
    {
        Debug,
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// The outcome of one validation: a message, its kind, the object it is about and the invalid properties.
    /// </summary>
    public interface IValidationResult
    {
        ValidationResultType MessageType { get; }
        string Text { get; set; }
        object Subject { get; set; }
        List<string> InvalidProperties { get; }
        List<string> ID { get; }

        void ClearValidationResult();
    }

    public class ValidationResult : IValidationResult
    {
        public ValidationResult() : this(ValidationResultType.Error, string.Empty)
        {
        }

        public ValidationResult(ValidationResultType messageType, string text) : this(messageType, text, null)
        {
        }

        public ValidationResult(ValidationResultType messageType, string text, object subject)
        {
            MessageType = messageType;
            Text = text;
            Subject = subject;
        }

        public ValidationResult(ValidationResultType messageType, string text, string id, object subject)
            : this(messageType, text, subject, "", id)
        {
        }

        public ValidationResult(ValidationResultType messageType, string text, object subject, string property, string id)
            : this(messageType, text, subject)
        {
            AddPropertyAndId(property, id);
        }

        public ValidationResultType MessageType { get; set; }
        public string Text { get; set; }
        public object Subject { get; set; }
        public List<string> InvalidProperties { get; } = new List<string>();
        public List<string> ID { get; } = new List<string>();

        /// <summary>
        /// Adds an invalid property with the id of the check it failed.
        /// </summary>
        public void AddPropertyAndId(string property, string id)
        {
            InvalidProperties.Add(property);
            ID.Add(id);
        }

        /// <summary>
        /// Empties the message and the invalid properties, so the result can be filled again.
        /// </summary>
        public void ClearValidationResult()
        {
            Text = string.Empty;
            InvalidProperties.Clear();
            ID.Clear();
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
