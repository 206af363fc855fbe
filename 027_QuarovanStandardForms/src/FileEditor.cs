/*
 * Lets a property grid pick a FileInfo value through a modal open-file dialog, titled and filtered
 * from the property object stored by Assign, so Assign must run before EditValue.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using Quarovan.Standard.Reflection;
using System;

namespace Quarovan.Standard.Forms
{
	/// <summary>
	/// Adds file editing capabilities to the field of type FileInfo.
	/// </summary>
	public class FileEditor : UITypeEditor, IPropertyObjectAssignable
	{
		string fProperty = "";
		IPropertyObject fPropertyObject;
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			// Any value that is not a FileInfo, null included, still opens the dialog, just with
			// no file preselected.
			if (value is FileInfo)
			{
				dialog.FileName = ((FileInfo)value).FullName;
			}
			dialog.Title = fPropertyObject.GetName(fProperty);
			dialog.Filter = "";
			// The choices are joined with no separator added, so each entry must carry its own
			// filter syntax, including the "|" between entries.
			foreach (string filter in fPropertyObject.GetChoices(fProperty))
			{
				dialog.Filter = dialog.Filter + filter;
			}
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				value = new FileInfo(dialog.FileName);
			}
			return value;
		}

		#region IPropertyObjectAssignable Members

		public void Assign(IPropertyObject propertyObject, string property)
		{
			fPropertyObject = propertyObject;
			fProperty = property;
		}

		#endregion
	}
}
