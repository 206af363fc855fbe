/*
 * Lets a property grid edit a DirectoryInfo value through a modal folder browser. Assign must be
 * called before a DirectoryInfo is edited, because EditValue reads the stored property object and
 * property name to title the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms
{
	/// <summary>
	/// Adds file editing capabilities to the field of type DirectoryInfo.
	/// </summary>
	public class DirectoryEditor : UITypeEditor, IPropertyObjectAssignable
	{
		private string fProperty = "";
		private IPropertyObject fPropertyObject;

		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Values of any other type, null included, are handed back unchanged without opening a
			// dialog.
			if (!(value is DirectoryInfo))
			{
				return value;
			}
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			dialog.Description = fPropertyObject.GetName(fProperty);
			dialog.SelectedPath = ((DirectoryInfo)value).FullName;
			// Cancelling keeps the original DirectoryInfo as the result.
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				value = new DirectoryInfo(dialog.SelectedPath);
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
