using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    public static class FileInfoEditSupport
    {
        /// <summary>
        /// Lets the user pick a folder, or a file (with an open dialog when it should exist, else
        /// with a save dialog), starting from value; the format is the file filter. Returns the
        /// chosen path, or value when the dialog is cancelled.
        /// </summary>
        public static string EditFileInfo(this string value, string format, string label, string description, bool isDirectory, bool shouldExist)
        {
            if (isDirectory)
            {
                using (var folderDialog = new FolderBrowserDialog { Description = label ?? "", SelectedPath = value ?? "" })
                {
                    return folderDialog.ShowDialog() == DialogResult.OK ? folderDialog.SelectedPath : value;
                }
            }
            using (System.Windows.Forms.FileDialog fileDialog = shouldExist ? new OpenFileDialog() : (System.Windows.Forms.FileDialog) new SaveFileDialog())
            {
                fileDialog.Title = label ?? "";
                fileDialog.FileName = value ?? "";
                if (!string.IsNullOrEmpty(format) && format.Contains("|"))
                {
                    fileDialog.Filter = format;
                }
                return fileDialog.ShowDialog() == DialogResult.OK ? fileDialog.FileName : value;
            }
        }
    }
}
