/*
 * Remembers where files were last found, keyed by the lower-cased file name without its folder. It
 * stores that map as name=path lines in a text file under the common application data folder.
 * Registering and looking up both load the map on first use, and a registration that adds or
 * changes an entry rewrites the whole file.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Quarovan.Standard.IO
{
    public class ExistingFilesRegistration
    {
        #region private variables

        private static Dictionary<string, FileInfo> existingFiles = new Dictionary<string, FileInfo>();

        private static bool loaded = false;

        #endregion

        #region Private Methods
        private static void Load()
        {
            if (File.Exists(SettingsFile))
            {
                var settings = File.ReadAllLines(SettingsFile);
                foreach (var setting in settings)
                {
                    try
                    {
                        // A line without '=' makes the index throw; the catch skips just that line
                        // and reading goes on with the rest.
                        var name = setting.Split('=')[0].Trim().ToLower();
                        var fileName = new FileInfo(setting.Split('=')[1].Trim());
                        existingFiles[name] = fileName;
                    }
                    catch (Exception)
                    { }
                }
            }
            // Set after reading, so a failed read is retried and Save never writes a list that
            // lacks the stored entries; a missing file is not read again.
            loaded = true;
        }

        private static void Save()
        {
            var settings = new List<string>();
            foreach (var existingFile in existingFiles.Keys)
            {
                settings.Add($"{existingFile}={existingFiles[existingFile].FullName}");
            }
            File.WriteAllLines(SettingsFile, settings);
        }

        private static string SettingsFile
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ExistingFiles.txt");
            }
        }

        #endregion

        #region Public Methods

        public static void RegisterExistingFile(FileInfo file)
        {
            if (!loaded)
            {
                Load();
            }
            try
            {
                if (file != null && File.Exists(file.FullName))
                {
                    // Saves only when the name is new or now points to another full path, so
                    // registering the same file again does not rewrite the settings file.
                    if ((!existingFiles.ContainsKey(file.Name.ToLower())) || (existingFiles[file.Name.ToLower()].FullName != file.FullName))
                    {
                        existingFiles[file.Name.ToLower()] = file;
                        Save();
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Returns the given file if it exists; otherwise it looks up the name, so asking for a
        /// missing D:\b\Data.bin returns a registered C:\a\data.bin when that file still exists.
        /// Null is returned when the name is unknown, when the stored file is gone, or on any
        /// exception, including a null argument.
        /// </summary>
        public static FileInfo GetExistingFile(FileInfo file)
        {
            try
            {
                if (File.Exists(file.FullName))
                {
                    return file;
                }
                if (!loaded)
                {
                    Load();
                }
                if (existingFiles.ContainsKey(file.Name.ToLower()))
                {
                    var result = existingFiles[file.Name.ToLower()];
                    if (File.Exists(result.FullName))
                    {
                        return result;
                    }
                    return null;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion
    }
}
