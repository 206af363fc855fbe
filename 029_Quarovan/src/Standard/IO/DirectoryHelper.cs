using System.Collections.Generic;
using System.IO;

namespace Quarovan.Standard.IO
{
    internal static class DirectoryHelper
    {
        public static IEnumerable<string> GetAllDirectories(string path)
        {
            // Breadth-first walk that includes the root itself, so the result is never empty for
            // an existing path.
            var directories = new List<string> { path };
            var queue = new Queue<string>(Directory.GetDirectories(path));
            while (queue.Count > 0)
            {
                var directory = queue.Dequeue();
                directories.Add(directory);
                string[] moreDirectories = Directory.GetDirectories(directory);
                foreach (string dir in moreDirectories)
                {
                    queue.Enqueue(dir);
                }
            }

            return directories;
        }

        /// <summary>
        /// Copies files and subfolders of sourcePath into destPath, overwriting files that exist.
        /// destPath itself must already exist.
        /// </summary>
        public static void CopyRecursive(string destPath, string sourcePath)
        {
            var folder = Path.GetFullPath(sourcePath);

            // copy all the files of the current directory
            var files = Directory.GetFiles(folder);
            foreach (var file in files)
            {
                // take the file's name. We'll use it to build the new path. 
                // Path.GetFileName will work with backslashes or forward slashes.
                string filename = Path.GetFileName(file);

                // take the destination file path by combining the destination folder
                // and the filename of the file we want to copy
                string dest_file_path = Path.Combine(destPath, filename);

                // now copy the source file to the new destination. Set overwrite to true. 
                File.Copy(file, dest_file_path, true);
            }

            // Uses sourcePath as given rather than the full path computed above. Both resolve
            // against the same working directory.
            var folders = Directory.GetDirectories(sourcePath);
            foreach (string folder_path in folders)
            {
                // get the folder name without its full path.
                var folder_name = Path.GetFileName(folder_path);

                string dest_folder = Path.Combine(destPath, folder_name);
                // NOTE CreateDirectory wont complain or throw errors if directory 
                // already exists. If the directory already exists it won't do anything
                // but won't complain at all.
                Directory.CreateDirectory(dest_folder);

                // recursion call.
                CopyRecursive(dest_folder, folder_path);
            }
        }

        /// <summary>
        /// Deletes only the files directly in the folder. Subfolders and their contents are left in
        /// place, and a missing folder is ignored.
        /// </summary>
        public static void EmptyDirectory(string destinationPath)
        {
            if (Directory.Exists(destinationPath))
            {
                var fileNames = Directory.GetFiles(destinationPath, "*.*");
                foreach (var filename in fileNames)
                {
                    File.Delete(filename);
                }
            }
        }
    }
}
