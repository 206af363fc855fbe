using System.IO;

namespace Quarovan.Dam.Data.IO
{
    /// <summary>
    /// Writes <see cref="Data"/> as it is to the text file of the name (".txt" is added).
    /// </summary>
    public class TextFileExporter : IExport
    {
        private readonly string fileName;

        public TextFileExporter(string fileNameWithoutExtension)
        {
            fileName = fileNameWithoutExtension + ".txt";
        }

        public string Data { get; set; }

        public void Export()
        {
            File.WriteAllText(fileName, Data ?? "");
        }
    }
}
