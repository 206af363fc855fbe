using System.Windows.Forms;

namespace Quarovan.Standard.Forms.FileDialogExtenders
{
    /// <summary>
    /// A save dialog with room for extra controls of a derived class: its file dialog settings are
    /// passed to the standard save dialog it shows.
    /// </summary>
    public class FileDialogControlBase : UserControl
    {
        public string FileDlgFileName { get; set; } = "";
        public string FileDlgCaption { get; set; } = "";
        public string FileDlgDefaultExt { get; set; } = "";
        public string FileDlgFilter { get; set; } = "";
        public int FileDlgFilterIndex { get; set; }

        public DialogResult ShowDialog()
        {
            using (var dialog = new SaveFileDialog { FileName = FileDlgFileName, Title = FileDlgCaption, DefaultExt = FileDlgDefaultExt, Filter = FileDlgFilter, FilterIndex = FileDlgFilterIndex })
            {
                var result = dialog.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    FileDlgFileName = dialog.FileName;
                    FileDlgFilterIndex = dialog.FilterIndex;
                }
                return result;
            }
        }
    }
}
