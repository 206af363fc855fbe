using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// Handles the binding between a (shared) popup control and a property.
    /// </summary>
    public class PopupContainerEditBinding : BaseControlBinding
    {
        /// <summary>
        /// A drop-down editor whose popup holds a control created for the property type; the
        /// editor's text shows an associated sibling property that may be typed in.
        /// </summary>
        private readonly PopupContainerEdit popupEdit;
        private object dataSource;
        private object dataValue;
        private bool isPoppingUp;
        private bool settingValue;
        private BindPropertyInfo sibblingPropertyInfo;
        private object siblingSource;
        private BindPropertyInfo valuePropertyInfo;

        // CONSTRUCTOR

        public PopupContainerEditBinding(Component component) : base(component)
        {
            popupEdit = (PopupContainerEdit)component;
            // Subscribed in the constructor and released in Dispose.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        /// <summary>
        /// </summary>
        /// <param name="propertyInfo"></param>
        /// <param name="subProperties">Associated property (sibling, e.g. text field)</param>
        public override void Initialize(BindPropertyInfo propertyInfo, params string[] subProperties)
        {
            valuePropertyInfo = propertyInfo;
            popupEdit.Leave += PopupEditOnLeave;

            // Without a popup control type, no popup is set up, and SetValue then only sets the
            // text.
            var controlType = BindSupport.GetPopupControl(propertyInfo.PropertyType);
            if (controlType != null)
            {
                var properties = popupEdit.Properties;
                properties.AllowNullInput = propertyInfo.AllowNullInput()
                    ? DevExpress.Utils.DefaultBoolean.True
                    : DevExpress.Utils.DefaultBoolean.False;
                properties.PopupControl = new PopupContainerControl();
                // The popup control points back to its editor through Tag.
                properties.PopupControl.Tag = popupEdit;
                properties.ShowPopupCloseButton = false;
                properties.PopupSizeable = false;
                properties.CloseOnLostFocus = true;
                properties.CloseOnOuterMouseClick = true;
                properties.Popup += Properties_Popup;
                properties.Closed += Properties_Closed;

                var popupControl = GetInstance(controlType);
                // The popup form starts at the created control's size; later size changes are
                // followed by popupControl_SizeChanged.
                properties.PopupFormSize = popupControl.Size;
                properties.PopupControl.Controls.Add(popupControl);
                popupControl.SizeChanged += popupControl_SizeChanged;
            }
            base.Initialize(propertyInfo, subProperties);
        }

        public override void SetValue(object value, object parent)
        {
            // store all necessary input because the Tag property is used by DevExpress...
            dataSource = parent;
            dataValue = value;
            // Raised while the value is written so that the IsModified changes made here are not
            // taken as user edits by CheckForTextFieldUpdates.
            settingValue = true;

            // The sibling is updated first because it sets the editor text, which marks the editor
            // as modified; IsModified is cleared afterwards.
            UpdateSibling(value);

            popupEdit.Tag = value;
            // The value is handed to the single popup control, the first child of the popup
            // container, when Initialize created one.
            if (popupEdit.Properties.PopupControl != null)
            {
                BindSupport.Assign(popupEdit.Properties.PopupControl.Controls[0], popupEdit.Tag);
            }
            popupEdit.IsModified = false;

            settingValue = false;
        }

        public override object GetValue()
        {
            return popupEdit.Tag;
        }

        protected override void Dispose(bool disposing)
        {
            if (popupEdit.Properties.PopupControl != null)
            {
                popupEdit.Properties.PopupControl.Controls[0].SizeChanged -= popupControl_SizeChanged;
            }

            popupEdit.Leave -= PopupEditOnLeave;
            popupEdit.Properties.Popup -= Properties_Popup;
            popupEdit.Properties.Closed -= Properties_Closed;
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;

            base.Dispose(disposing);
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Only changes to the shown value while the popup is open are passed on; changes made
            // elsewhere are ignored.
            if (sender != null && sender == popupEdit.Tag && isPoppingUp)
            {
                // notify changes in popup control to nested binds!
                CheckForTextFieldUpdates();
                RaiseValueChanged();
            }
        }

        private void PopupEditOnLeave(object sender, EventArgs eventArgs)
        {
            // handle sibling textbox text change, when leaving
            CheckForTextFieldUpdates();
        }

        /// <summary>
        /// When the popup has changed, check if the siblings text property has been update by the user (text has been manually entered) and
        /// notify the ceb (which in turn notifies the popup).
        /// </summary>
        private void CheckForTextFieldUpdates()
        {
            // Applies the typed text only once per edit: IsModified is cleared before writing, and
            // edits made by SetValue are excluded by settingValue.
            if (null != sibblingPropertyInfo && popupEdit.IsModified && !settingValue)
            {
                popupEdit.IsModified = false; // reset notification
                if (IsAssociatedPropertyVisible(siblingSource, sibblingPropertyInfo) && sibblingPropertyInfo.IsEnabled(siblingSource))
                {
                    // update value
                    sibblingPropertyInfo.SetUserValue(siblingSource, popupEdit.Text);
                    // Reapplies the stored value so that the editor text and the popup show the
                    // value as it is after the write.
                    SetValue(dataValue, dataSource);
                }
            }
        }

        /// <summary>
        /// Creates a fresh instance of the same runtime type as obj by calling its parameterless
        /// constructor; a type without one throws.
        /// </summary>
        private static T GetInstance<T>(T obj)
        {
            var newExpression = Expression.New(obj.GetType());
            var lambdaExpr = Expression.Lambda<Func<T>>(newExpression);
            var compiled = lambdaExpr.Compile();
            return compiled();
        }

        private void Properties_Closed(object sender, ClosedEventArgs e)
        {
            // While event publishing is stopped, the closed popup leaves isPoppingUp set and the
            // sibling text is not refreshed.
            if (!DataEventPublisher.IsDataEventPublishStopped)
            {
                isPoppingUp = false;
                Delayed.Invoke(UpdateSibling, popupEdit.Tag);
            }
        }

        private void popupControl_SizeChanged(object sender, EventArgs e)
        {
            var control = sender as Control;
            // The popup state is read before the size is applied, so the reopen check below sees
            // whether the popup was meant to be open.
            var showNow = isPoppingUp;
            if (control != null)
            {
                ((PopupContainerControl) control.Parent).PopupContainerProperties.PopupFormSize = control.Size;
                if (showNow && !popupEdit.IsPopupOpen)
                {
                    // fixes problem when the popup was closed because of leave event, but the size is not known. This situation is created with the process/boundary editors
                    popupEdit.ShowPopup();
                }
            }
        }

        private void Properties_Popup(object sender, EventArgs e)
        {
            // A pending typed edit is written before the popup opens, so that the popup shows the
            // value after that edit.
            CheckForTextFieldUpdates(); // first update ceb (for current item)
            isPoppingUp = true;
        }

        /// <summary>
        /// Updates the siblings text value and format using the current value.
        /// </summary>
        /// <param name="value">The current value.</param>
        private void UpdateSibling(object value)
        {
            // A value that is not an IAssociatedProperty has no sibling, so the editor only shows
            // the value's text.
            sibblingPropertyInfo = (value as IAssociatedProperty)?.GetAssociatedPropertyInfo();
            siblingSource = valuePropertyInfo.GetDirectParent(dataSource);

            if (IsAssociatedPropertyVisible(siblingSource, sibblingPropertyInfo))
            {
                var associatedValue = sibblingPropertyInfo.GetUserValue(siblingSource);
                if (associatedValue is double)
                {
                    // The format is read with dataSource, while the value itself is read from
                    // siblingSource.
                    var format = sibblingPropertyInfo.GetFormat(dataSource);
                    associatedValue = ((double) associatedValue).ToString(format);
                    // The double text is shown through the edit mask so the custom numeric format
                    // is kept in display.
                    popupEdit.Properties.Mask.EditMask = format; // custom format only works with mask
                    popupEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
                }
                else
                {
                    associatedValue = associatedValue?.ToString() ?? string.Empty;
                }
                popupEdit.Text = associatedValue.ToString();
                // Typing is only allowed when the sibling property is enabled; otherwise the text
                // can only be changed through the popup.
                popupEdit.Properties.TextEditStyle = sibblingPropertyInfo.IsEnabled(siblingSource)
                    ? TextEditStyles.Standard
                    : TextEditStyles.DisableTextEditor;
            }
            else
            {
                popupEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
                popupEdit.Text = value != null ? value.ToString() : "";
            }
        }
    }
}
