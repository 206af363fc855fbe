using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    ///  Result of validation of <see cref="IValidatable"/> object in a visual form.
    /// </summary>
    public class VisualValidationResult : IValidationResult, IDescriptive, IVisibleEnabled
    {
        private readonly ValidationResult validationResult;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="result"></param>
        public VisualValidationResult(ValidationResult result)
        {
            this.validationResult = result;
        }

        /// <summary>
        /// Severity level of result as image
        /// </summary>
        [Label("Severity")]
        [PropertyOrder(1, 1)]
        public Image Severity
        {
            get
            {
                // The icon is looked up from the wrapped result, not from MessageType.
                switch (validationResult.MessageType)
                {
                    case ValidationResultType.Error:
                        return Properties.Resources.Error;

                    case ValidationResultType.Warning:
                        return Properties.Resources.Warning;

                    case ValidationResultType.Info:
                        return Properties.Resources.Information;

                    case ValidationResultType.Debug:
                        return Properties.Resources.Debug;
                }

                // Any other message type gets no icon.
                return null;
            }
        }

        /// <summary>
        /// Severity level of result
        /// </summary>
        [Browsable(false)]
        public ValidationResultType MessageType => validationResult.MessageType;

        /// <summary>
        /// List of locations in the model that triggered this message.
        /// </summary>
        [Browsable(false)]
        public List<string> InvalidProperties => validationResult.InvalidProperties;

        /// <summary>
        /// Message text.
        /// </summary>
        [Label("Message")]
        [ReadOnly(true)]
        [PropertyOrder(1, 2)]
        public string Text { get => validationResult.Text; set => validationResult.Text = value; }

        /// <summary>
        /// Subject of the message.
        /// </summary>
        [Browsable(false)]
        public object Subject
        {
            get => validationResult.Subject;
            set => validationResult.Subject = value;
        }

        /// <summary>
        /// Message ID.
        /// </summary>
        [Browsable(false)]
        public List<string> ID => validationResult.ID;

        /// <summary>
        /// Repairer.
        /// </summary>
        [Browsable(false)]
        public Validation.IRepairer Repairer
        {
            get => validationResult.Repairer;
            set => validationResult.Repairer = value;
        }

        /// <summary>
        /// Calls the select event
        /// </summary>
        [Translation("Subject")]
        [Quarovan.Standard.Attributes.Label("Subject")]
        [Browsable(true)]
        [PropertyOrder(1, 3)]
        public void Select()
        {
            validationResult.Select();
        }

        /// <summary>
        /// Calls the repairer
        /// </summary>
        [Label("Repair")]
        [Browsable(true)]
        [PropertyOrder(1, 4)]
        public void Repair()
        {
            validationResult.Repair();
        }

        public void ClearValidationResult()
        {
            validationResult.ClearValidationResult();
        }

        /// <summary>
        /// Return whether or not the specified property is visible (used in propertygrid display)
        /// </summary>
        /// <param name="property">Name of the property</param>
        /// <returns></returns>
        public bool IsVisible(string property)
        {
            // All grid metadata requests go to the wrapped result, so they describe its properties
            // by name rather than this wrapper's.
            return validationResult.IsVisible(property);
        }

        /// <summary>
        /// Return whether or not the specified property is enabled (used in propertygrid display)
        /// </summary>
        /// <param name="property">Name of the property</param>
        /// <returns></returns>
        public bool IsEnabled(string property)
        {
            return validationResult.IsEnabled(property);
        }

        /// <summary>
        /// Return the label of the property (used in propertygrid display)
        /// </summary>
        /// <param name="property">Name of the property</param>
        /// <returns></returns>
        public string GetName(string property)
        {
            return validationResult.GetName(property);
        }

        /// <summary>
        /// Return a property description for the specified property (used in propertygrid display)
        /// </summary>
        /// <param name="property">Name of the property</param>
        public string GetDescription(string property)
        {
            return validationResult.GetDescription(property);
        }

        /// <summary>
        /// Return the property category for the specified property (used in propertygrid display)
        /// </summary>
        /// <param name="property">Name of the property</param>
        /// <returns></returns>
        public string GetCategory(string property)
        {
            return validationResult.GetCategory(property);
        }

        /// <summary>
        /// Return the output format for the specified property (used in propertygrid display)
        /// </summary>
        /// <param name="property">Name of the property</param>
        /// <returns></returns>
        public string GetFormat(string property)
        {
            return validationResult.GetFormat(property);
        }

        /// <summary>
        /// Return the (optional) impact of editing a property value.
        /// </summary>
        /// <param name="property">Name of the property</param>
        /// <returns></returns>
        public Impact? GetImpact(string property)
        {
            return validationResult.GetImpact(property);
        }

        /// <summary>
        /// Return the (optional) unit for the specified property.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public UnitType? GetUnit(string property)
        {
            return validationResult.GetUnit(property);
        }
    }
}
