/*
 * Stores the paths of Python and Java executables in a settings object that can be saved as XML in
 * the machine-wide application data folder. It also finds a Python interpreter for a requested
 * version. RunnerFileSettings holds the data: a current Python path, a Java path, and a sorted
 * list of Python files with versions. RunnerSettings is a static front that loads this object
 * lazily on first use, reads and writes the file only while Enabled is true, and caches
 * interpreter version text per path. When no stored path fits, lookups fall back to the
 * GetPythonFile and GetJavaFile extension methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Standard.IO;
using Quarovan.Standard.IO.Xml;
using Quarovan.Standard.Logging;

namespace Quarovan.Standard
{
    /// <summary>
    /// IsPersistent answers true for every property. For collection items it answers false only for
    /// a VersionedFile whose Version fails IsValidVersion.
    /// </summary>
    public class RunnerFileSettings: IPersistent
    {
        private string java = string.Empty;
        private string python = string.Empty;
        private readonly List<VersionedFile> pythonFiles = new List<VersionedFile>();

        public RunnerFileSettings()
        {
        }

        public string Python
        {
            get
            {
                return python;
            }
            set
            {
                python = value;
            }
        }

        public List<VersionedFile> PythonFiles
        {
            get
            {
                return pythonFiles;
            }
        }

        /// <summary>
        /// Sorts the list in place, in the order VersionedFile defines, and scans from the end so
        /// the last matching entry wins. An entry matches only if its file still exists and its
        /// version is valid. Returns null when nothing matches.
        /// </summary>
        public string GetPythonFile(string pythonVersion)
        {
            pythonFiles.Sort();
            for (int index = pythonFiles.Count - 1; index >= 0; index--)
            {
                if (pythonFiles[index].IsVersion(pythonVersion) && File.Exists(pythonFiles[index].FileName) && pythonFiles[index].Version.IsValidVersion())
                {
                    return pythonFiles[index].FileName;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs after loading. It removes entries whose file no longer exists and overwrites a
        /// stored version that disagrees with the one GetPythonVersion reports for the file.
        /// Looping over a ToArray copy allows removal from the list during the loop.
        /// </summary>
        public void Initialize()
        {
            foreach (VersionedFile pythonFile in pythonFiles.ToArray())
            {
                if (File.Exists(pythonFile.FileName))
                {
                    string pyVersion = pythonFile.FileName.GetPythonVersion();
                    if (!pythonFile.IsVersion(pyVersion))
                    {
                        pythonFile.Version = pyVersion;
                    }
                }
                else
                {
                    pythonFiles.Remove(pythonFile);
                }
            }
        }

        public string Java
        {
            get
            {
                return java;
            }
            set
            {
                java = value;
            }
        }

        /// <summary>
        /// When no Java path is stored, asks the "1".GetJavaFile() extension for one and keeps its
        /// full name. It then sets modified so the caller can save. Returns null if the path is
        /// still blank, and does not check that a stored path exists.
        /// </summary>
        public FileInfo GetJava(out bool modified)
        {
            modified = false;
            if (string.IsNullOrWhiteSpace(java))
            {
                FileInfo file = "1".GetJavaFile();
                if (file != null)
                {
                    modified = true;
                    java = file.FullName;
                }
            }
            if (string.IsNullOrWhiteSpace(java))
            {
                return null;
            }
            return new FileInfo(java);
        }

        public void SetJava(FileInfo value)
        {
            java = value != null ? value.FullName : string.Empty;
        }

        /// <summary>
        /// Adds an entry only for a non-blank path that is not listed yet, then re-sorts the list.
        /// An existing entry keeps its old version even when a different version is passed.
        /// </summary>
        public void SetPython(string pythonFile, string version)
        {
            if (!string.IsNullOrWhiteSpace(pythonFile))
            {
                VersionedFile versionedFile = pythonFiles.FirstOrDefault(p => p.FileName == pythonFile);
                if (versionedFile == null)
                {
                    var file = new VersionedFile
                    {
                        Version = version,
                        FileName = pythonFile
                    };

                    pythonFiles.Add(file);
                    pythonFiles.Sort();
                }
            }
        }


        public bool IsPersistent(string property)
        {
            return true;
        }

        public bool IsPersistent(string collectionProperty, object collectionItem)
        {
            if (collectionItem is VersionedFile file)
            {
                return file.Version.IsValidVersion();
            }
            return true;
        }
    }

    public class RunnerSettings
    {
        #region Static Fields

        /// <summary>
        /// Stays null until Instance or Load first runs.
        /// </summary>
        private static RunnerFileSettings instance = null;
        private static bool enabled = false;
        /// <summary>
        /// Caches version text per interpreter path for the three version methods. Nothing clears
        /// it, so a path reports the version read the first time for the rest of the process.
        /// </summary>
        private static readonly Dictionary<string, string> pythonVersions = new Dictionary<string, string>();

        #endregion

        #region Static Methods

        /// <summary>
        /// With allowChangeVersion, the current Python path is used regardless of the requested
        /// version. Otherwise the best stored entry for the version is used, then the
        /// pythonVersion.GetPythonFile extension.
        /// </summary>
        private static string GetPython(string pythonVersion, bool allowChangeVersion)
        {
            string pythonFile = string.Empty;
            if (allowChangeVersion)
            {
                pythonFile = Instance.Python;
            }
            else
            {
                pythonFile = Instance.GetPythonFile(pythonVersion);
                if (string.IsNullOrWhiteSpace(pythonFile))
                {
                    FileInfo file = pythonVersion.GetPythonFile();
                    if (file != null)
                    {
                        pythonFile = file.FullName;
                    }
                }
            }

            if (allowChangeVersion)
            {
                if (string.IsNullOrWhiteSpace(pythonFile))
                {
                    pythonFile = Instance.Python;
                    if (!string.IsNullOrWhiteSpace(pythonFile) && File.Exists(pythonFile))
                    {
                        if (IsPythonVersionKnown(pythonFile))
                        {
                            SetPython(pythonFile, GetPythonVersionText(pythonFile));
                            Save();
                        }
                    }
                }

            }

            return pythonFile;
        }

        /// <summary>
        /// Records the file in the known list and also makes it the current Python path.
        /// </summary>
        private static void SetPython(string pythonFile, string version)
        {
            Instance.SetPython(pythonFile, version);
            Instance.Python = pythonFile;
        }

        public static bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        /// <summary>
        /// When disabled, or when no settings file exists, starts from empty settings. A loaded
        /// object goes through Initialize so that stale entries are pruned and versions corrected.
        /// Deserialization errors are not caught here.
        /// </summary>
        public static void Load()
        {
            if (enabled && File.Exists(SettingsFile))
            {
                var deserializer = new XmlDeserializer();
                instance = (RunnerFileSettings)deserializer.XmlDeserialize(SettingsFile, typeof(RunnerFileSettings));
                instance.Initialize();
            }
            else
            {
                instance = new RunnerFileSettings();
            }
        }

        public static void Save()
        {
            if (enabled)
            {
                var serializer = new XmlSerializer();
                serializer.Serialize(instance, SettingsFile);
            }
        }

        /// <summary>
        /// The first access calls Load, so the value of Enabled at that moment decides whether the
        /// settings file is read at all.
        /// </summary>
        private static RunnerFileSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    Load();
                }
                return instance;
            }
        }

        private static string SettingsFile
        {
            get
            {
                // The same fixed file name in the common application data folder is shared by
                // every user and process on the machine.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ProbabilisticSettings.xml");
            }
        }

        /// <summary>
        /// Returns null while disabled. Otherwise it tries, in order: the stored or found path if
        /// it passes IsValidFileName, then an extension lookup by version when the path is blank,
        /// then the "3".GetPythonFile() extension when allowChangeVersion is true.
        /// </summary>
        public static FileInfo GetPythonFile(string pythonVersion, bool allowChangeVersion)
        {
            if (Enabled)
            {
                string pythonFile = GetPython(pythonVersion, allowChangeVersion);
                // IsValidFileName checks only for blanks and invalid path characters, not that the
                // file exists.
                if (IsValidFileName(pythonFile))
                {
                    return new FileInfo(pythonFile);
                }

                if (string.IsNullOrWhiteSpace(pythonFile))
                {
                    FileInfo file = pythonVersion.GetPythonFile();
                    if (file != null)
                    {
                        return file;
                    }
                }

                if (allowChangeVersion && string.IsNullOrWhiteSpace(pythonFile))
                {
                    return "3".GetPythonFile();
                }

                return null;
            }
            return null;
        }

        /// <summary>
        /// Unlike the two-argument overload, this works whether or not Enabled is set. It uses the
        /// stored entries first and then the extension lookup.
        /// </summary>
        public static FileInfo GetPythonFile(string pythonVersion)
        {
            string pythonFile = Instance.GetPythonFile(pythonVersion);
            if (!string.IsNullOrWhiteSpace(pythonFile))
            {
                return new FileInfo(pythonFile);
            }

            return pythonVersion.GetPythonFile();
        }

        /// <summary>
        /// Changes only the in-memory settings, which are written only when Save runs. pythonFile
        /// must not be null.
        /// </summary>
        public static void SetPythonFile(FileInfo pythonFile, string pythonVersion)
        {
            SetPython(pythonFile.FullName, pythonVersion);
        }

        private static bool IsValidFileName(string fileName)
        {
            return !string.IsNullOrWhiteSpace(fileName) && fileName.IndexOfAny(Path.GetInvalidPathChars()) < 0;
        }

        /// <summary>
        /// Computes the version text once per existing path and reuses it afterwards. A missing
        /// file gives an empty string and is not cached.
        /// </summary>
        public static string GetPythonVersion(string pythonFile)
        {
            if (File.Exists(pythonFile))
            {
                if (!pythonVersions.ContainsKey(pythonFile))
                {
                    pythonVersions[pythonFile] = pythonFile.GetPythonVersion();
                }
                return pythonVersions[pythonFile];
            }
            return string.Empty;
        }

        /// <summary>
        /// True only when the file exists and its cached or newly computed version text is not
        /// blank.
        /// </summary>
        public static bool IsPythonVersionKnown(string pythonFile)
        {
            if (File.Exists(pythonFile))
            {
                if (!pythonVersions.ContainsKey(pythonFile))
                {
                    pythonVersions[pythonFile] = pythonFile.GetPythonVersion();
                }
                return !string.IsNullOrWhiteSpace(pythonVersions[pythonFile]);
            }
            return false;
        }

        /// <summary>
        /// Behaves like GetPythonVersion, except that a missing file gives "Not found".
        /// </summary>
        public static string GetPythonVersionText(string pythonFile)
        {
            if (File.Exists(pythonFile))
            {
                if (!pythonVersions.ContainsKey(pythonFile))
                {
                    pythonVersions[pythonFile] = pythonFile.GetPythonVersion();
                }
                return pythonVersions[pythonFile];
            }
            return "Not found";
        }

        /// <summary>
        /// Saves immediately only when GetJava filled in a previously empty Java path, so the
        /// discovered path is kept for later runs while enabled.
        /// </summary>
        public static FileInfo GetJavaFile()
        {
            FileInfo result = Instance.GetJava(out bool modified);
            if (modified)
            {
                Save();
            }
            return result;
        }

        /// <summary>
        /// Changes only the in-memory settings. A null value clears the stored path.
        /// </summary>
        public static void SetJavaFile(FileInfo value)
        {
            Instance.SetJava(value);
        }

        #endregion
    }
}
