using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Quarovan.Standard.IO
{
    /// <summary>
    /// Utility functions related to files.
    /// </summary>
    public static partial class FileSupport
    {
        /// <summary>
        /// Gets the SHA512 hash.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns></returns>
        public static string GetHash(string file)
        {
            if (!File.Exists(file))
                return string.Empty;

            SHA512 sha = SHA512.Create();
            // FileMode.Open with default sharing opens the file for read and write, so a read-only
            // or locked file throws.
            Stream fileStream = new FileStream(file, FileMode.Open);
            byte[] hashBytes = sha.ComputeHash(fileStream);
            fileStream.Close();

            var hashString = new StringBuilder();
            for (var i = 0; i < hashBytes.Length; i++)
            {
                hashString.Append(hashBytes[i].ToString("x2"));
            }

            return hashString.ToString();
        }
    }
}
