namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Writes the main window's panel layout (which panel docks where) to a layout file.
    /// </summary>
    public static class LayoutSupport
    {
        public static void SaveLayout(MainForm mainForm, string fileName)
        {
            mainForm.MainDockManager.SaveToXml(fileName);
        }
    }
}
