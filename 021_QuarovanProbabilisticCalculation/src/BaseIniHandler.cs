using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Base class for handling ini file input.
    /// </summary>
    public class BaseIniHandler : IPossibleParametersProvider
    {
        /// <summary>
        /// Keyed by section caption; these caches are filled by GetPossibleParameters and read by
        /// GetPossibleAttributes and GetPossibleNames.
        /// </summary>
        private Dictionary<string, List<string>> attributes = new Dictionary<string,List<string>>();
        private Dictionary<string, List<string>> names = new Dictionary<string, List<string>>();
        /// <summary>
        /// Maps a key in the ini file to its value, as written, for values that resolve to an
        /// existing file.
        /// </summary>
        private Dictionary<string, string> files = new Dictionary<string, string>();
        private string filesSource;
        private RunModelData runModelData;

        /// <summary>
        /// Gets or sets how to run the model.
        /// </summary>
        public RunModelData RunModelData
        {
            get { return runModelData; }
            set { runModelData = value; }
        }

        #region Dll Getters

        /// <summary>
        /// Gets all the referenced files in a certain ini file.
        /// </summary>
        /// <param name="fileName">File name of the ini file.</param>
        /// <returns>All file names.</returns>
        public string[] GetReferencedFiles(string fileName)
        {
            // The cache is rebuilt on every call, so it reflects only the most recently scanned
            // file.
            files.Clear();
            filesSource = fileName;
            string directory = new FileInfo(fileName).DirectoryName;
            var ids = new List<string>();
            // Sections are ignored here: any key=value line whose value resolves to an existing
            // file is treated as a file reference.
            foreach (var line in Uncomment(File.ReadAllLines(fileName)))
            {
                if (line.Contains('='))
                {
                    // is parameter
                    var key = line.Split('=')[0].Trim();
                    // Only the text between the first and second '=' is taken, so a value that
                    // contains '=' is truncated.
                    var val = line.Split('=')[1].Trim();
                    var relative = val;
                    // Relative values are resolved against the ini file's folder, not the working
                    // directory.
                    if (!Path.IsPathRooted(relative))
                    {
                        relative = Path.Combine(directory, relative);
                    }

                    if (File.Exists(relative))
                    {
                        // The first occurrence of a key wins; later lines with the same key are
                        // ignored.
                        if (!ids.Contains(key))
                        {
                            ids.Add(key);
                            files[key] = val;
                        }
                    }
                }
            }

            return ids.ToArray();
        }

        /// <summary>
        /// Gets the referenced file given the fileName.
        /// </summary>
        /// <param name="fileName">File name of the ini file.</param>
        /// <param name="fileNameId">Id of the requested file.</param>
        /// <returns>Required file name.</returns>
        public string GetReferencedFile(string fileName, string fileNameId)
        {
            if (String.IsNullOrWhiteSpace(fileNameId))
            {
                return fileName;
            }

            // Lazy fill: if the cache is empty or was filled from a different ini file, the file
            // is scanned now.
            // Parallel runs share this handler, so the cache is rebuilt and read under one lock.
            string val;
            lock (files)
            {
                if (files.Count == 0 || filesSource != fileName)
                {
                    GetReferencedFiles(fileName);
                }

                files.TryGetValue(fileNameId, out val);
            }

            if (val != null)
            {
                if (!Path.IsPathRooted(val))
                {
                    var directory = new FileInfo(fileName).DirectoryName;
                    val = Path.Combine(directory, val);
                }

                return val;
            }

            // An unknown id gives an empty string, not null and not the ini file itself.
            return String.Empty;
        }

        /// <summary>
        /// Gets all the possible parameters for a certain ini file.
        /// </summary>
        /// <param name="fileName">File name of the ini file.</param>
        /// <returns>All possible parameters.</returns>
        public string[] GetPossibleParameters(string fileName)
        {
            // Only attributes is cleared; names keeps entries from earlier files unless the same
            // caption overwrites them.
            attributes.Clear();
            var captions = new List<string>();
            string currentCaption = string.Empty;
            foreach (var line in Uncomment(File.ReadAllLines(fileName)))
            {
                if (line.StartsWith("["))
                {
                    // is caption
                    string caption = line.Trim('[', ']', ' ');
                    // A repeated caption switches currentCaption back, so its keys are added to
                    // the lists of that caption.
                    if (!captions.Contains(caption))
                    {
                        captions.Add(caption);
                        attributes[caption] = new List<string>();
                        names[caption] = new List<string>();
                    }

                    currentCaption = caption;
                }
                else if (line.Contains('=') && !String.IsNullOrWhiteSpace(currentCaption))
                {
                    // is parameter
                    var key = line.Split('=')[0].Trim();
                    var val = line.Split('=')[1].Trim();
                    // A "quantity" line declares a table column, so its value, not its key,
                    // becomes an attribute.
                    if (key.ToLower() == "quantity")
                    {
                        if (!attributes[currentCaption].Contains(val))
                        {
                            attributes[currentCaption].Add(val);
                        }
                    }
                    else if (key.ToLower() != "unit" && !String.IsNullOrWhiteSpace(currentCaption))
                    {
                        double dummy;
                        var isNumeric = Double.TryParse(val, out dummy);
                        // Numeric values mark tunable attributes; non-numeric values mark name
                        // keys that identify a section. For example, level=2.5 adds "level" as an
                        // attribute and id=north adds "id" as a name.
                        if (isNumeric)
                        {
                            // attribute name and value
                            if (!attributes[currentCaption].Contains(key))
                            {
                                attributes[currentCaption].Add(key);
                            }
                        }
                        else
                        {
                            // attribute name and name
                            if (!names[currentCaption].Contains(key))
                            {
                                names[currentCaption].Add(key);
                            }
                        }
                    }
                }
            }

            return captions.ToArray();
        }

        /// <summary>
        /// Gets all the possible names in a certain ini file.
        /// </summary>
        /// <param name="fileName">File name of the ini file.</param>
        /// <param name="caption">Caption of the considered section.</param>
        /// <returns>All attribute names.</returns>
        public string[] GetPossibleAttributes(string fileName, string caption)
        {
            // Returns data only after GetPossibleParameters has run; fileName is not read here.
            if (attributes.ContainsKey(caption))
            {
                return attributes[caption].ToArray();
            }

            return new string[] { };
        }

        /// <summary>
        /// Gets all the possible names in a certain ini file.
        /// </summary>
        /// <param name="fileName">File name of the ini file.</param>
        /// <param name="caption">Caption of the considered section.</param>
        /// <returns>All names.</returns>
        public string[] GetPossibleNames(string fileName, string caption)
        {
            // Like GetPossibleAttributes, this relies on the cache and returns nothing before the
            // scan.
            if (names.ContainsKey(caption))
            {
                return names[caption].ToArray();
            }

            return new string[] { };
        }

        /// <summary>
        /// Gets the existing names in the file for a certain IntegratedModel parameter.
        /// </summary>
        /// <param name="fileName">File name of the ini file.</param>
        /// <param name="caption">Caption of the section.</param>
        /// <param name="nameCaption">Caption of the name line.</param>
        /// <param name="attribute">The attribute.</param>
        /// <returns>The existing names.</returns>
        protected string[] GetNames(string fileName, string caption, string nameCaption, string attribute)
        {
            var names = new List<string>();

            string[] lines = Uncomment(File.ReadAllLines(fileName));
            var containsCaption = false;
            var containsAttribute = false;
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                if (line.StartsWith("["))
                {
                    // is caption
                    var newCaption = line.Trim('[', ']', ' ');
                    // Every new caption resets the flags, so only lines in matching sections that
                    // hold the attribute count.
                    containsCaption = newCaption == caption;

                    if (containsCaption)
                    {
                        containsAttribute = SectionContainsAttribute(lines, i, attribute);
                    }
                }
                else if (line.Contains('='))
                {
                    // is parameter
                    if (containsCaption && containsAttribute)
                    {
                        var key = line.Split('=')[0].Trim();
                        var val = line.Split('=')[1].Trim();
                        // Each value of the name key is listed once, in the order of the file,
                        // across all matching sections.
                        if (key == nameCaption && !names.Contains(val))
                        {
                            names.Add(val);
                        }
                    }
                }
            }

            return names.ToArray();
        }

        /// <summary>
        /// Finds a matching template to the parameter.
        /// </summary>
        /// <param name="templates">The templates.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="name">The name.</param>
        /// <returns>
        /// The matching template.
        /// </returns>
        protected ParameterTemplate FindMatchingTemplate(IList<ParameterTemplate> templates, string parameter, ref string name)
        {
            foreach (var template in templates)
            {
                // The first template that matches wins, so the order of templates decides
                // overlaps; Matches may also set name.
                if (template.Matches(template, parameter, ref name))
                {
                    return template;
                }
            }

            // On no match name is cleared and null is returned, and callers that dereference the
            // result will throw.
            name = string.Empty;
            return null;
        }

        /// <summary>
        /// Uncomments the specified lines.
        /// </summary>
        /// <param name="lines">The lines.</param>
        /// <returns>
        /// The uncommented lines.
        /// </returns>
        protected string[] Uncomment(string[] lines)
        {
            var uncommented = new List<string>();
            foreach (string line in lines)
            {
                string l = line.Trim();
                if (l.Length > 0)
                {
                    // Everything after the first '#' is a comment, so values cannot contain '#'.
                    l = l.Split('#')[0].Trim();
                }

                // Blank lines and comment-only lines are dropped, so the indices that follow are
                // over the filtered lines.
                if (!String.IsNullOrWhiteSpace(l))
                {
                    uncommented.Add(l);
                }
            }

            return uncommented.ToArray();
        }

        /// <summary>
        /// Determines whether the specified section contains the name.
        /// </summary>
        /// <param name="lines">The lines.</param>
        /// <param name="index">The index.</param>
        /// <param name="template">The template.</param>
        /// <param name="name">The name.</param>
        /// <returns>
        ///   <c>true</c> if the specified section contains name; otherwise, <c>false</c>.
        /// </returns>
        protected bool SectionContainsName(string[] lines, int index, ParameterTemplate template, string name)
        {
            // An empty name matches every section.
            if (string.IsNullOrWhiteSpace(name))
            {
                return true;
            }

            // The scan covers only the block of key=value lines directly after the caption and
            // stops at the first table row or caption.
            for (int j = index + 1; j < lines.Length; j++)
            {
                string line = lines[j];
                if (!line.Contains('='))
                {
                    break;
                }

                var key = line.Split('=')[0].Trim();
                var val = line.Split('=')[1].Trim();
                if (key == template.NameCaption && val == name)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified section contains the attribute.
        /// </summary>
        /// <param name="lines">The lines.</param>
        /// <param name="index">The index.</param>
        /// <param name="attribute">The attribute.</param>
        /// <returns>
        ///   <c>true</c> if the specified section contains attribute; otherwise, <c>false</c>.
        /// </returns>
        protected bool SectionContainsAttribute(string[] lines, int index, string attribute)
        {
            if (string.IsNullOrWhiteSpace(attribute))
            {
                return true;
            }

            for (int j = index + 1; j < lines.Length; j++)
            {
                string line = lines[j];
                if (!line.Contains('='))
                {
                    break;
                }

                var key = line.Split('=')[0].Trim();
                var val = line.Split('=')[1].Trim();
                if (key == attribute)
                {
                    return true;
                }
                // An attribute also counts when it is a table column declared by a "quantity"
                // line.
                if (key == "quantity" && val == attribute)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region IPossibleParametersProvider Members

        /// <summary>
        /// Does this File Support contain section headers.
        /// </summary>
        /// <returns>The Boolean Statement.</returns>
        public bool SupportsHeaders()
        {
            // Ini files are split into [caption] sections, unlike his files.
            return true;
        }

        /// <summary>
        /// Does this File handler support searching Names.
        /// </summary>
        /// <returns>The Boolean statement.</returns>
        public bool SupportsSearching()
        {
            return false;
        }

        /// <summary>
        /// Does this File hanlder support searching attributes.
        /// </summary>
        /// <returns>The Boolean Statement.</returns>
        public bool SupportsAttributes()
        {
            return true;
        }

        #endregion
    }
}
