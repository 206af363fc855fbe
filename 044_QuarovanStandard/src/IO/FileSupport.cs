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
            // The file is opened for read only and shares reading, so a read-only file or one
            // another process reads can be hashed.
            Stream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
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
