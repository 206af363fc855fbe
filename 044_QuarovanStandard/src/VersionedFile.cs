/*
 * Holds a version string paired with a file name, and hands ordering and version matching to
 * StringSupport, passing this entry's version as the first argument.
 */
using System;

namespace Quarovan.Standard
{
    public class VersionedFile : IComparable<VersionedFile>
    {
        /// <summary>
        /// Both fields start as empty strings, so a default-built instance never returns null until
        /// a setter assigns one.
        /// </summary>
        private string version = string.Empty;
        private string fileName = string.Empty;

        public VersionedFile()
        {
        }

        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }

        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }

        /// <summary>
        /// Orders by version alone; file names play no part, so two entries with equal versions
        /// compare as equal.
        /// </summary>
        public int CompareTo(VersionedFile other)
        {
            return StringSupport.CompareVersions(version, other.Version);
        }

        public bool IsVersion(string pythonVersion)
        {
            return StringSupport.IsVersion(version, pythonVersion);
        }

        /// <summary>
        /// For example, version "3.8" and file name "a.zip" give "3.8: a.zip".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: {1}", this.Version, this.FileName);
        }
    }
}
