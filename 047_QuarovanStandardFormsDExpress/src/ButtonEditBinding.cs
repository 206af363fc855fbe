/*
 * Binds a DevExpress ButtonEdit as a text value and adds a file or folder picker when the bound
 * property is a file system type. Text changes raise value-changed and leaving raises leave.
 * GetValue returns the raw text string, and SetValue shows null as empty text. The picker writes
 * its result back into Text, which in turn raises value-changed through the TextChanged handler.
 */
using System;
using System.ComponentModel;
using System.IO;
using Quarovan.Standard.Attributes;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
    public class ButtonEditBinding : BaseControlBinding
    {
        private ButtonEdit buttonEdit;

        public ButtonEditBinding(Component component) : base(component)
        {
            buttonEdit = (ButtonEdit)component;
        }

        public override HandleType HandleDelayed 
        { 
            get
            {
                return HandleType.Timer;
            }
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            bool allowNullInput = propertyInfo.AllowNullInput();
            buttonEdit.Properties.AllowNullInput = allowNullInput ? DefaultBoolean.True : DefaultBoolean.False;

            // Change and leave events are wired for every property type, so typed edits reach the
            // data; file system types also get the picker button.
            buttonEdit.TextChanged += new EventHandler(ButtonEditValueChanged);
            buttonEdit.Leave += new EventHandler(ButtonEditLeave);
            if (propertyInfo.PropertyType.Equals(typeof(FileInfo)) ||
                propertyInfo.PropertyType.Equals(typeof(DirectoryInfo)) ||
                propertyInfo.PropertyType.Equals(typeof(FileSystemInfo)))
            {
                // An editor without buttons gets one, so there is always a first button to
                // reconfigure below.
                if (buttonEdit.Properties.Buttons.Count == 0)
                {
                    buttonEdit.Properties.Buttons.Add(new EditorButton());
                }

                buttonEdit.Properties.Buttons[0].Kind = ButtonPredefines.Close;
                buttonEdit.Properties.TextEditStyle = TextEditStyles.Standard;
                // ButtonClick fires for any of the editor's buttons, so each of them opens the
                // picker.
                buttonEdit.Properties.ButtonClick += OpenFilePopup;
            }

            base.Initialize(propertyInfo, properties);
        }
        
        public override void SetValue(object value)
        {
            buttonEdit.Text = value != null ? value.ToString() : "";
        }

        public override object GetValue()
        {
            return buttonEdit.Text;
        }

        private void OpenFilePopup(object sender, EventArgs e)
        {
            // The object bound to the editor supplies the row-specific label and description shown
            // by the picker.
            object rowObject = BindSupport.GetAssignedObject(buttonEdit);
            // Directory mode applies to DirectoryInfo, or to FileSystemInfo whose format is
            // "directory" or "folder" in any letter case. For example, FileSystemInfo with format
            // "Folder" compares directories, and with format "File" it does not.
            bool compareDirectories = 
                propInfo.PropertyType == typeof(DirectoryInfo) ||
                (propInfo.PropertyType == typeof(FileSystemInfo) &&
                 (propInfo.GetFormat().ToLower() == "directory" || propInfo.GetFormat().ToLower() == "folder"));
            buttonEdit.Text = EditFileInfo(buttonEdit.Text, propInfo.GetFormat(), propInfo.GetLabel(rowObject), propInfo.GetDescription(rowObject), compareDirectories);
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
