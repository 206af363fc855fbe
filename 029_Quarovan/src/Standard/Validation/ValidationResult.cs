using System;
using System.Collections.Generic;
using System.ComponentModel;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.Validation
{
    /// <summary>
    /// Class used to denote validation results.
    /// </summary>
    [Serializable]
    class ValidationResult : IValidationResult, IDescriptive, IVisibleEnabled
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationResult"/> class.
        /// </summary>
        public ValidationResult() : this(ValidationResultType.Error, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationResult"/> class.
        /// </summary>
        public ValidationResult(ValidationResultType messageType, string text) : this(messageType, text, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationResult"/> class.
        /// </summary>
        public ValidationResult(ValidationResultType messageType, string text, object subject)
        {
            MessageType = messageType;
            Text = text;
            Subject = subject;
            InvalidProperties = new List<string>();
            ID = new List<string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationResult"/> class.
        /// </summary>
        public ValidationResult(ValidationResultType messageType, string text, string id, object subject)
            : this(messageType, text, id, subject, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationResult"/> class.
        /// </summary>
        public ValidationResult(ValidationResultType messageType, string text, string id, object subject, IRepairer repairer) : this(messageType, text, subject, "", id, repairer)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationResult"/> class.
        /// </summary>
        public ValidationResult(ValidationResultType messageType, string text, object subject, string property, string id, IRepairer repairer)
        {
            MessageType = messageType;
            Text = text;
            Subject = subject;
            // The property and ID lists stay index-aligned; Repair and GetRepairName use only the
            // first pair.
            InvalidProperties = new List<string> { property };
            ID = new List<string> { id };
            Repairer = repairer;
        }

        /// <summary>
        /// Gets or sets the repairer for this validation result.
        /// </summary>
        [Browsable(false)]
        public IRepairer Repairer { get; set; }

        #region IValidationResult Members

        /// <summary>
        /// Gets the ID
        /// </summary>
        [Browsable(false)]
        public List<string> ID { get; private set; }

        /// <summary>
        /// The invalid properties
        /// </summary>
        [Browsable(false)]
        public List<string> InvalidProperties { get; private set; }

        /// <summary>
        /// Gets the type of the message.
        /// </summary>
        [ReadOnly(true)]
        [Browsable(false)]
        [Label("Severity")]
        public ValidationResultType MessageType { get; set; }

        /// <summary>
        /// Gets the text of the validation result.
        /// </summary>
        [PropertyOrder(1, 2)]
        [Translation("Message")]        
        [Label("Message")]
        [ReadOnly(true)]
        public string Text { get; set; }

        /// <summary>
        /// Gets the subject this result is about.
        /// </summary>
        [Browsable(false)]
        public object Subject { get; set; }

        #endregion

        /// <summary>
        /// Adds the property and ID of a validated item.
        /// </summary>
        public void AddPropertyAndID(string property, string ID)
        {
            InvalidProperties.Add(property);
            // Always add both, so the pairs keep matching indexes.
            this.ID.Add(ID);
        }

        #region IDescriptive Members
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string GetName(string property)
        {
            // Names for the Select and Repair actions; any other property returns null.
            switch (property)
            {
                case "Repair":
                    return GetRepairName();
                case "Select":
                    return GetSelectName();
            }
            return null;
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string GetDescription(string property)
        {
            return null;
        }

        /// <summary>
        /// Gets the category.
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        public string GetCategory(string property)
        {
            return null;
        }

        /// <summary>
        /// Gets the impact.
        /// </summary>
        /// <param name="property">The property.</param>
        public Impact? GetImpact(string property)
        {
            return Impact.None;
        }

        /// <summary>
        /// Retrieves the name for the Select action.
        /// </summary>
        protected virtual string GetSelectName()
        {
            if (Subject == null) return "";
            return Subject.ToString();
        }

        /// <summary>
        /// Retrieves the name for the repair action.
        /// </summary>
        protected virtual string GetRepairName()
        {
            if (Repairer == null) return "";
            // Throws when both lists are empty, as they are after ClearValidationResult or with
            // constructors that start them empty.
            return Repairer.GetRepairDescription(Subject, InvalidProperties[0], ID[0]);
        }

        /// <summary>
        /// Gets the format string used in the grids (applies to float, double and decimal
        /// data types)
        /// </summary>
        public string GetFormat(string property)
        {
            return null;
        }

        /// <summary>
        /// Gets the unit type.
        /// </summary>
        /// <value>
        /// The unit.
        /// </value>
        public UnitType? GetUnit(string property)
        {
            return null;
        }
        #endregion

        #region IVisibleEnabled Members
        /// <summary>
        /// Determines whether the specified property is visible.
        /// </summary>
        public bool IsVisible(string property)
        {
            switch (property)
            {
                case "Repair":
                    // The action buttons show only when there is something to repair or select.
                    return Repairer != null;
                case "Select":
                    return Subject != null;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Determines whether the specified property is enabled.
        /// </summary>
        public bool IsEnabled(string property)
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Selects this instance.
        /// </summary>
        [PropertyOrder(1, 3)]
        [Browsable(true)]
        [Label("Subject")]
        public virtual void Select()
        {
            DataEventPublisher.SelectionChanged(Subject);
        }

        /// <summary>
        /// Repairs this instance.
        /// </summary>
        [PropertyOrder(1, 4)]
        [Browsable(true)]
        [Label("Repair")]
        public virtual void Repair()
        {   
            if (Repairer != null)
            {
                // Only the first property and ID pair is passed; later pairs added through
                // AddPropertyAndID are not repaired here.
                Repairer.Repair(Subject, InvalidProperties[0], ID[0]);
            }
        }

        /// <summary>
        /// Clears the subject, the invalid properties, and the ID of this instance.
        /// </summary>
        public void ClearValidationResult()
        {
            // After this, Repair and GetRepairName throw on the empty lists if a repairer is still
            // set.
            Subject = null;
            if (InvalidProperties != null)
            {
                InvalidProperties.Clear();
            }
            if (ID != null)
            {
                ID.Clear();
            }
        }
    }
}
