/*
 * Binds a DevExpress button editor as a text field. Values are shown through ToString, the raw
 * text is read back as the value, and both typing and leaving the field are reported. For
 * file-system properties, the first editor button opens a picker whose result replaces the text.
 */
using Quarovan.Standard.Attributes;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quarovan.Standard.Reflection;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq.Expressions;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// Text-based editor binding that reports typed edits. For FileInfo, DirectoryInfo and
    /// FileSystemInfo properties, it also adds an ellipsis picker.
    /// </summary>
    public class ButtonEditBinding : BaseControlBinding
    {
        private readonly ButtonEdit buttonEdit;

        public ButtonEditBinding(Component component) : base(component)
        {
            buttonEdit = (ButtonEdit)component;
        }

        public override HandleType HandleDelayed => HandleType.Timer;

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // Null input is allowed only when the bound property permits it. The setting is always
            // explicitly True or False, never Default.
            buttonEdit.Properties.AllowNullInput = propertyInfo.AllowNullInput() ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;

            buttonEdit.TextChanged += ButtonEditValueChanged;
            buttonEdit.Leave += ButtonEditLeave;
            // Exact type comparison: subclasses are not matched, so only these three declared
            // property types get the picker.
            if (propertyInfo.PropertyType.Equals(typeof(FileInfo)) ||
                propertyInfo.PropertyType.Equals(typeof(DirectoryInfo)) ||
                propertyInfo.PropertyType.Equals(typeof(FileSystemInfo)))
            {
                // An existing first button is reused and only its kind is changed, instead of a
                // second button being added.
                if (buttonEdit.Properties.Buttons.Count == 0)
                {
                    buttonEdit.Properties.Buttons.Add(new EditorButton());
                }
                buttonEdit.Properties.Buttons[0].Kind = ButtonPredefines.Ellipsis;
                
                // Standard style keeps the text box editable, so a path can still be typed by
                // hand.
                buttonEdit.Properties.TextEditStyle = TextEditStyles.Standard;

                buttonEdit.Properties.ButtonClick += OpenFilePopup;
            }
            
            base.Initialize(propertyInfo, properties);
        }

        public override void SetValue(object value)
        {
            // Null shows as empty text. Because GetValue returns the text, a null value reads back
            // as an empty string, not null.
            buttonEdit.Text = value != null ? value.ToString() : "";
        }

        public override object GetValue()
        {
            return buttonEdit.Text;
        }

        private void OpenFilePopup(object sender, EventArgs e)
        {
            var assigned = BindSupport.GetAssignedObject(buttonEdit);
            // A FileSystemInfo property gets a folder picker only when its format is "directory"
            // or "folder" in any letter case; otherwise it gets a file picker.
            bool directory = propInfo.PropertyType == typeof(DirectoryInfo) ||
                             (propInfo.PropertyType == typeof(FileSystemInfo) && (propInfo.GetFormat().ToLower() == "directory" || propInfo.GetFormat().ToLower() == "folder"));
            // Setting Text raises TextChanged, so a picked path is reported as a value change just
            // like typed input.
            buttonEdit.Text = EditFileInfo(buttonEdit.Text, propInfo.GetFormat(), propInfo.GetLabel(assigned), propInfo.GetDescription(assigned), directory);
        }

        private void ButtonEditValueChanged(object sender, EventArgs eventArgs)
        {
            RaiseValueChanged();
        }
        
        private void ButtonEditLeave(object sender, EventArgs e)
        {
            RaiseLeave();
        }
    }
}
