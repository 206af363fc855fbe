/*
 * Binds a DevExpress PopupContainerEdit to an object-valued property. The object is kept in the
 * editor's Tag and handed to a popup control whose type comes from BindSupport. The editor text
 * shows either the object's string form or a sibling property that the object names through
 * IAssociatedProperty. Text typed into the editor is written back to that sibling when the editor
 * is left or the popup opens. DataEventPublisher changes to the shown object raise a value change
 * while the popup is open, and closing the popup refreshes the text through a delayed call.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Forms;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraNavBar;
using Quarovan.Standard.Forms;
using Quarovan.Standard;

namespace Quarovan.Standard.Forms.DExpress
{
    public class PopupContainerEditBinding : BaseControlBinding
    {
        private readonly PopupContainerEdit popupEdit;

        /// <summary>
        /// This is true from the Popup event until the Closed event. It gates reactions to
        /// published changes and re-showing the popup after a resize.
        /// </summary>
        private bool isPoppingUp;
        /// <summary>
        /// This is set during SetValue so that CheckForTextFieldUpdates ignores the text that
        /// SetValue itself writes.
        /// </summary>
        private bool settingValue;

        /// <summary>
        /// The associated property info which is linked to the child.
        /// </summary>
        private BindPropertyInfo sibblingPropertyInfo;

        /// <summary>
        /// The direct parent of the owned data that contains the sibling property.
        /// </summary>
        private object siblingSource;

        /// <summary>
        /// The property that holds the association of sibling property info.
        /// </summary>
        private BindPropertyInfo valuePropertyInfo;
        /// <summary>
        /// Holds the owner and value from the last SetValue; they are reused to refresh the editor
        /// after edited text is written back.
        /// </summary>
        private object dataSource;
        private object dataValue;

        public PopupContainerEditBinding(Component component)
            : base(component)
        {
            popupEdit = (PopupContainerEdit)component;

            // Subscribes for the binding's whole lifetime; Dispose removes the handler.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] subProperties)
        {
            valuePropertyInfo = propertyInfo;

            popupEdit.Leave += PopupEditOnLeave;

            // When the property type has no popup control, no popup is built, and SetValue and
            // Dispose then skip the popup child.
            Control popupControl = BindSupport.GetPopupControl(propertyInfo.PropertyType);
            if (popupControl != null)
            {
                var repository = popupEdit.Properties;
                repository.AllowNullInput = propertyInfo.AllowNullInput() ? DefaultBoolean.True : DefaultBoolean.False;;
                repository.PopupControl = new PopupContainerControl();

                // The editor is stored in the popup's Tag so a TextEditBinding hosted inside the
                // popup can find it and hook its CloseUp event.
                repository.PopupControl.Tag = popupEdit;

                repository.ShowPopupCloseButton = false;
                repository.PopupSizeable = false;
                repository.CloseOnLostFocus = true;
                repository.CloseOnOuterMouseClick = true;

                repository.Popup += Properties_Popup;
                repository.Closed += Properties_Closed;

                // A new instance of the supplied control's runtime type is hosted, and the popup
                // form takes that instance's size.
                var control = GetInstance(popupControl);
                repository.PopupFormSize = control.Size;
                repository.PopupControl.Controls.Add(control);

                // Later size changes of the hosted control resize the popup form.
                control.SizeChanged += popupControl_SizeChanged;
            }

            base.Initialize(propertyInfo, subProperties);
        }

        public override void SetValue(object value, object parent)
        {
            dataSource = parent;
            dataValue = value;

            settingValue = true;

            // UpdateSibling runs while settingValue is true, and IsModified is reset afterwards,
            // so the text it writes never counts as a user edit.
            UpdateSibling(value);

            popupEdit.Tag = value;
            // When the popup control was created in Initialize, it holds exactly one child.
            if (popupEdit.Properties.PopupControl != null)
            {
                var control = popupEdit.Properties.PopupControl.Controls[0];
                // The hosted control receives the same object that GetValue returns.
                BindSupport.Assign(control, popupEdit.Tag);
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
                // Index 0 is the single control added in Initialize.
                var control = popupEdit.Properties.PopupControl.Controls[0];
                control.SizeChanged -= popupControl_SizeChanged;
            }

            popupEdit.Leave -= PopupEditOnLeave;
            popupEdit.Properties.Popup -= Properties_Popup;
            popupEdit.Properties.Closed -= Properties_Closed;

            // Removes the handler that the constructor added to the publisher's static event.
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            
            base.Dispose(disposing);
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Reacts only to changes published for the very object shown in the editor, compared
            // by reference, and only while the popup is open.
            if (sender != null && sender == popupEdit.Tag && isPoppingUp)
            {
                CheckForTextFieldUpdates();
                RaiseValueChanged();
            }
        }

        private void PopupEditOnLeave(object sender, EventArgs eventArgs)
        {
            CheckForTextFieldUpdates();
        }

        /// <summary>
        /// Checks for text field updates. Is called both when this control is left, 
        /// as well as when the user has closed the popup.
        /// </summary>
        private void CheckForTextFieldUpdates()
        {
            // Writes back only when a sibling exists, the user changed the text, and the change
            // did not come from SetValue.
            if (null != sibblingPropertyInfo && popupEdit.IsModified && !settingValue)
            {
                // IsModified is cleared first so that the Leave and Popup paths cannot write the
                // same edit twice.
                popupEdit.IsModified = false;
                if (IsAssociatedPropertyVisible(siblingSource, sibblingPropertyInfo) &&
                    sibblingPropertyInfo.IsEnabled(siblingSource))
                {
                    sibblingPropertyInfo.SetUserValue(siblingSource, popupEdit.Text);
                    // Re-running SetValue with the stored owner and value re-reads the sibling, so
                    // the editor shows the stored, formatted result.
                    SetValue(dataValue, dataSource);
                }
            }
        }

        private static T GetInstance<T>(T obj)
        {
            // Builds and compiles a call to the runtime type's parameterless constructor; a type
            // without one throws while the expression is built.
            var func = Expression.Lambda<Func<T>>(Expression.New(obj.GetType())).Compile();
            return func();
        }

        private void Properties_Closed(object sender, ClosedEventArgs e)
        {
            if(DataEventPublisher.IsDataEventPublishStopped) // Do nothing in this case
            {
                return; 
            }

            isPoppingUp = false;
            // The text refresh is deferred through Delayed.Invoke instead of running inside the
            // Closed event.
            Delayed.Invoke(UpdateSibling, popupEdit.Tag);
        }

        private void popupControl_SizeChanged(object sender, EventArgs e)
        {
            var control = sender as Control;
            bool wasPoppingUp = isPoppingUp;

            // The sender's parent is the PopupContainerControl created in Initialize, and its form
            // size follows the control's new size.
            if (control != null)
            {
                ((PopupContainerControl)control.Parent).PopupContainerProperties.PopupFormSize = control.Size;

                // If the popup was open and the resize closed it, it is shown again at the new
                // size.
                if (wasPoppingUp && !popupEdit.IsPopupOpen)
                {
                    popupEdit.ShowPopup();
                }
            }
        }

        private void Properties_Popup(object sender, EventArgs e)
        {
            // Pending typed text is written back before opening, and that write-back re-assigns
            // the object to the popup child.
            CheckForTextFieldUpdates();
            isPoppingUp = true;
        }

        private void UpdateSibling(object value)
        {
            var dynNameProvider = value as IAssociatedProperty;
            // A value that is not an IAssociatedProperty, including null, has no sibling.
            sibblingPropertyInfo = dynNameProvider != null ? dynNameProvider.GetAssociatedPropertyInfo() : null;
            // The sibling is read from the bound property's direct parent within the stored owner.
            siblingSource = valuePropertyInfo.GetDirectParent(dataSource);
            if (IsAssociatedPropertyVisible(siblingSource, sibblingPropertyInfo))
            {
                var sibblingValue = sibblingPropertyInfo.GetUserValue(siblingSource);
                // A double sibling is formatted with the property's format, and that format also
                // becomes the display mask. For example, with format "F2" the value 3.14159 shows
                // as 3.14.
                if (sibblingValue is double)
                {
                    var format = sibblingPropertyInfo.GetFormat(dataSource);
                    sibblingValue = ((double)sibblingValue).ToString(format);
                    popupEdit.Properties.Mask.EditMask = format;
                    popupEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
                }
                else
                {
                    // Other values use their string form, and null becomes empty text.
                    sibblingValue = sibblingValue?.ToString() ?? string.Empty;
                }
                popupEdit.Text = sibblingValue.ToString();
                // Typing is allowed only while the sibling is enabled for its source.
                popupEdit.Properties.TextEditStyle = sibblingPropertyInfo.IsEnabled(siblingSource) ? TextEditStyles.Standard : TextEditStyles.DisableTextEditor;
            }
            else
            {
                // Without a usable sibling the editor shows the value's own text and cannot be
                // typed into.
                popupEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
                popupEdit.Text = value != null ? value.ToString() : string.Empty;
            }
        }
    }
}
