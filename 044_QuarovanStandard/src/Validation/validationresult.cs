using System;
using System.Collections.Generic;
using System.ComponentModel;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.Validation
{
    /// <summary>
    /// Default validation result class. Methods for selecting and repairing the object
    /// are exposed as Read-Only properties.
    /// </summary>
    [Serializable]
    public class ValidationResult : IValidationResult, IDescriptive, IVisibleEnabled
    {
        /// <summary>
        /// Empty constructor, sets text to empty string, the objects to empty list and displays it as an error
        /// </summary>
        public ValidationResult() : this(ValidationResultType.Error, string.Empty)
        {
        }

        /// <summary>
        /// Construct validationresult wit message and type. Subject will be null
        /// </summary>
        /// <param name="messageType">type(error,warning)</param>
        /// <param name="text">Message text. can contain {0}, etc.</param>
        public ValidationResult(ValidationResultType messageType, string text)
            : this(messageType, text, null)
        {
        }

        /// <summary>
        /// Construct without property information
        /// </summary>
        /// <param name="messageType"></param>
        /// <param name="text"></param>
        /// <param name="subject"></param>
        public ValidationResult(ValidationResultType messageType, string text, object subject)
        {
            MessageType = messageType;
            Text = text;
            Subject = subject;
            InvalidProperties = new List<string>();
            // Both lists start empty so AddPropertyAndID can append without a null check; ID and
            // InvalidProperties are kept index-aligned.
            ID = new List<string>();
        }

        /// <summary>
        /// Construct validationresult with text type and source of problem
        /// </summary>
        /// <param name="messageType">type(error,warning)</param>
        /// <param name="text">Message text. can contain {0}, etc.</param>
        /// <param name="id"></param>
        /// <param name="subject"></param>
        public ValidationResult(ValidationResultType messageType, string text, string id, object subject)
            : this(messageType, text, id, subject, null)
        { }

        /// <summary>
        /// Construct validationresult with text type, source of problem and a way to resolve the problem
        /// </summary>
        /// <param name="messageType">type(error,warning)</param>
        /// <param name="text">Message text. can contain {0}, etc.</param>
        /// <param name="id"></param>
        /// <param name="subject"></param>
        /// <param name="repairer"></param>
        public ValidationResult(ValidationResultType messageType, string text, string id, object subject,
                                IRepairer repairer) : this(messageType, text, subject, "", id, repairer)
        {
        }

        /// <summary>
        /// Construct validationresult with text type, source of problem and a way to repair the problem
        /// </summary>
        /// <param name="messageType">type(error,warning)</param>
        /// <param name="text">Message text. can contain {0}, etc.</param>
        /// <param name="subject"></param>
        /// <param name="repairer"></param>
        /// <param name="property"></param>
        /// <param name="id"></param>
        public ValidationResult(ValidationResultType messageType, string text, object subject, string property,
                                string id = "", IRepairer repairer = null)
        {
            MessageType = messageType;
            Text = text;
            Subject = subject;
            // The property and id lists always start with one entry each, so Repair and
            // GetRepairName can read index 0.
            InvalidProperties = new List<string> { property };
            ID = new List<string>() { id };
            Repairer = repairer;
        }

        /// <summary>
        /// Element used to repair problem.
        /// </summary>
        [Browsable(false)]
        public IRepairer Repairer { get; set; }

        /// <summary>
        /// Method to be used by validators to add relevant information about problem source or solution
        /// </summary>
        /// <param name="property">Name of property with invalid value</param>
        /// <param name="ID">Id number of repair option</param>
        /// <summary>
        /// Adds the property that the expression reads (e.g. m => m.SoilProfile) with its id.
        /// </summary>
        public void AddPropertyAndID<T>(T source, System.Linq.Expressions.Expression<Func<T, object>> property, string ID)
        {
            AddPropertyAndID(Reflection.StaticReflection.GetMemberName(source, property), ID);
        }

        public void AddPropertyAndID(string property, string ID)
        {
            // Property and id are appended together to keep the two lists the same length; entry n
            // of one belongs to entry n of the other.
            InvalidProperties.Add(property);
            this.ID.Add(ID);
        }

        [Label("Subject")]
        [Browsable(true)]
        [PropertyOrder(1, 3)]
        public virtual void Select()
        {
            DataEventPublisher.SelectionChanged(Subject);
        }

        [Label("Repair")]
        [Browsable(true)]
        [PropertyOrder(1, 4)]
        public virtual void Repair()
        {
            // Only the first property and id pair is passed to the repairer; later pairs added
            // through AddPropertyAndID are not used here.
            if (Repairer != null)
            {
                // This throws if the result was built through a constructor that leaves the lists
                // empty or after ClearValidationResult, while a repairer is set.
                Repairer.Repair(Subject, InvalidProperties[0], ID[0]);
            }
        }

        public void ClearValidationResult()
        {
            // Repairer and text are kept, so Repair or GetRepairName called after clearing would
            // index an empty list.
            Subject = null;
            InvalidProperties?.Clear();
            ID?.Clear();
        }

        [Browsable(false)]
        public List<string> ID { get; private set; }

        [Browsable(false)]
        public List<string> InvalidProperties { get; private set; }

        /// <summary>
        /// Type of message display, Informational, Warning, or Error
        /// </summary>
        [Label("Severity")]
        [ReadOnly(true)]
        [Browsable(false)]
        public ValidationResultType MessageType { get; set; }

        /// <summary>
        /// Message read by user when display validation results
        /// </summary>
        [Label("Message")]
        [ReadOnly(true)]
        [PropertyOrder(1, 2)]
        [Translation("Message")]
        public string Text { get; set; }

        [Browsable(false)]
        public object Subject { get; set; }

        /// <summary>
        /// Supplies display names for the Select and Repair buttons; other properties return null
        /// so their Label attribute is used.
        /// </summary>
        public string GetName(string property)
        {
            switch (property)
            {
                case "Repair":
                    return GetRepairName();
                case "Select":
                    return GetSelectName();
            }

            return null;
        }

        public string GetDescription(string property)
        {
            return null;
        }

        public string GetCategory(string property)
        {
            return null;
        }

        public Impact? GetImpact(string property)
        {
            return Impact.None;
        }

        protected virtual string GetSelectName()
        {
            return Subject == null ? "" : Subject.ToString();
        }

        protected virtual string GetRepairName()
        {
            // Uses the same first property and id as Repair, so the button text describes the
            // repair that will actually run.
            return Repairer == null? "" : Repairer.GetRepairDescription(Subject, InvalidProperties[0], ID[0]);
        }

        public string GetFormat(string property)
        {
            return null;
        }

        public UnitType? GetUnit(string property)
        {
            return null;
        }

        /// <summary>
        /// The Repair button is shown only when a repairer exists and Select only when there is a
        /// subject to select.
        /// </summary>
        public bool IsVisible(string property)
        {
            return property switch
            {
                "Repair" => Repairer != null,
                "Select" => Subject != null,
                _ => true,
            };
        }

        public bool IsEnabled(string property)
        {
            return true;
        }
    }
}
