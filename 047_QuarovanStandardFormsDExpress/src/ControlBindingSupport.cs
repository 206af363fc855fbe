/*
 * Lets the user choose a file or folder for a bound FileSystemInfo property through standard
 * Windows Forms dialogs. The object overload works out whether to pick a directory, an existing
 * file or a save target from the property's type, format and ShouldExist. It then calls the string
 * overload and writes back a FileInfo, a DirectoryInfo or null. The string overload returns the
 * chosen path, or the incoming value when the dialog is cancelled. The last chosen folder is
 * stored in application settings.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Forms.DExpress.Properties;
using Quarovan.Standard.Reflection;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    public static class ControlBindingSupport
    {
        public static void EditFileInfo(object source, BindPropertyInfo propertyInfo)
        {
            string format = "";
            // A source implementing IFormat supplies the format per property; otherwise it comes
            // from the property's attributes.
            if (source is IFormat) {
                format = ((IFormat)source).GetFormat(propertyInfo.Name);
            }
            else {
                format = AttributesExtensionHelper.GetFormat(propertyInfo);
            }
            // && binds tighter than ||, so a DirectoryInfo property is always a directory. A
            // FileSystemInfo property is a directory only when its format is "directory" or
            // "folder" in any letter case.
            bool isDirectory = propertyInfo.PropertyType == typeof(DirectoryInfo) || 
                propertyInfo.PropertyType == typeof(FileSystemInfo) && (format.ToLower() == "directory" || format.ToLower() == "folder");
            bool shouldExist = propertyInfo.ShouldExist();
            
            FileSystemInfo info = (FileSystemInfo)propertyInfo.GetValue(source, null);
            // A null value becomes an empty path, so the dialog opens with no preselection.
            string filename = info != null ? info.FullName : "";

            string value = EditFileInfo(filename, propertyInfo.GetFormat(source), propertyInfo.GetLabel(source), propertyInfo.GetDescription(source),
                isDirectory, shouldExist);
            // Cancelling returns the original path, which rebuilds the same kind of info. An empty
            // result, such as a cancel with no prior value, stores null.
            if (!string.IsNullOrEmpty(value)) {
                info = !isDirectory ? (FileSystemInfo)new FileInfo(value) : new DirectoryInfo(value);
            }
            else {
                info = null;
            }
            propertyInfo.SetValue(source, info, null);
        }
        
        /// <summary>
        /// Chooses a folder dialog for directories, an open dialog for files that must exist and a
        /// save dialog otherwise.
        /// </summary>
        public static string EditFileInfo(string value, string format, string label, string description, bool isDirectory, bool shouldExist)
        {
            if (isDirectory) {
                FolderBrowserDialog folderDialog = new FolderBrowserDialog();
                if (!string.IsNullOrEmpty(label)) {
                    folderDialog.Description = label;
                }
                folderDialog.RootFolder = Environment.SpecialFolder.MyComputer;

                // The remembered folder is preselected only if it still exists on disk.
                string previousPath = Settings.Default.LastFolderPath;
                if (!string.IsNullOrWhiteSpace(previousPath) && Directory.Exists(previousPath))
                {
                    folderDialog.SelectedPath = previousPath;
                }

                if (folderDialog.ShowDialog() == DialogResult.OK) {
                    string path = folderDialog.SelectedPath;
                    // The settings are saved only when the user confirms a folder.
                    Settings.Default.LastFolderPath = path;
                    Settings.Default.Save();
                    return path;
                }
                else {
                    return value;
                }
            }
            else if (shouldExist) {
                OpenFileDialog openDialog = new OpenFileDialog
                {
                    AutoUpgradeEnabled = false
                };
                if (!string.IsNullOrEmpty(label)) {
                    openDialog.Title = label;
                }
                if (!string.IsNullOrEmpty(format)) {
                    // An invalid filter string makes the Filter setter throw ArgumentException;
                    // catching it lets the dialog open without a filter.
                    try {
                        openDialog.Filter = format;
                    }
                    catch (ArgumentException) {
                    }
                }
                // The current path sets the dialog's starting folder and file name.
                if (!string.IsNullOrWhiteSpace(value)) {
                    FileInfo info = new FileInfo(value);
                    openDialog.InitialDirectory = info.DirectoryName;
                    openDialog.FileName = info.Name;
                }
                if (openDialog.ShowDialog() == DialogResult.OK) {
                    return openDialog.FileName;
                }
                else {
                    return value;
                }
            }
            else {
                // Used when the file need not exist yet, so the user can name a new file.
                SaveFileDialog saveDialog = new SaveFileDialog
                {
                    AutoUpgradeEnabled = false
                };
                if (!string.IsNullOrEmpty(label)) {
                    saveDialog.Title = label;
                }
                if (!string.IsNullOrEmpty(format)) {
                    try {
                        saveDialog.Filter = format;
                    }
                    catch (ArgumentException) {
                    }
                }
                if (!string.IsNullOrWhiteSpace(value)) {
                    FileInfo info = new FileInfo(value);
                    saveDialog.InitialDirectory = info.DirectoryName;
                    saveDialog.FileName = info.Name;
                }
                if (saveDialog.ShowDialog() == DialogResult.OK) {
                    return saveDialog.FileName;
                }
                else {
                    return value;
                }
            }
        }

        
    }
}
