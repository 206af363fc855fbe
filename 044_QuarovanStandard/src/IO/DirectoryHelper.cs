using System.Collections.Generic;
using System.IO;

namespace Quarovan.Standard.IO
{
    /// <summary>
    /// Class which contains some directory methods which are not present by default in the Directory class.
    /// </summary>
    public static class DirectoryHelper
    {
        /// <summary>
        /// Returns all directories in the path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static IEnumerable<string> GetAllDirectories(string path)
        {
            // Add the initial directory
            var directories = new List<string> { path };
            // Breadth-first walk with a queue, so deep trees don't recurse. Each directory appears
            // once, with the root first.
            var directoriesToIterateThrough = new Queue<string>(Directory.GetDirectories(path));

            while (directoriesToIterateThrough.Count > 0)
            {
                var currentDirectory = directoriesToIterateThrough.Dequeue();
                
                directories.Add(currentDirectory);
                
                // An unreadable subdirectory throws and aborts the walk.
                foreach (var subdir in Directory.GetDirectories(currentDirectory))
                {
                    directoriesToIterateThrough.Enqueue(subdir);
                }
            }
            return directories;
        }

        /// <summary>
        /// Copies (like xcopy does) the source to the destination
        /// </summary>
        /// <param name="destPath"></param>
        /// <param name="sourcePath"></param>
        public static void CopyRecursive(string destPath, string sourcePath)
        {

            // Only files in the top level are listed; subfolders are handled by the recursion
            // below.
            string[] tFiles = Directory.GetFiles(Path.GetFullPath(sourcePath));

            foreach (string tFileName in tFiles)
            {
                string tFileShortName = Path.GetFileName(tFileName);
                string tDestFileFullName = Path.Combine(destPath, tFileShortName);
                File.Copy(tFileName, tDestFileFullName, true);
            }

            string[] tDirectories = Directory.GetDirectories(sourcePath);

            foreach (string tSubDir in tDirectories)
            {

                string tSubDirShortName = Path.GetFileName(tSubDir);
                string tDestSubDir = Path.Combine(destPath, tSubDirShortName);
                Directory.CreateDirectory(tDestSubDir);

                // recursive copyp
                CopyRecursive(tDestSubDir, tSubDir);
            }

        }
        
        /// <summary>
        /// deletes all files of a directory, no sub-directories are cleared and no files are deleted different then *.*
        /// </summary>
        /// <param name="destinationPath">directory to be cleared</param>
        public static void EmptyDirectory(string destinationPath)
        {
            // A missing directory is ignored. Files in subdirectories stay, and a locked or
            // read-only file throws.
            if (Directory.Exists(destinationPath))
            {
                foreach (var file in Directory.GetFiles(destinationPath, "*.*"))
                {
                    File.Delete(file);
                }
            }
        }
    }
    
}
