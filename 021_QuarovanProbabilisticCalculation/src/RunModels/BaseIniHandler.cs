using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Standard.Language;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    /// <summary>
    /// Class <see cref="BaseIniHandler"/> handles Ini Files.
    /// </summary>
    public class BaseIniHandler : IPossibleParametersProvider
    {
        /// <summary>
        /// Per section caption, the quantity values and the keys whose value parses as a number;
        /// filled by GetPossibleParameters and read by GetPossibleAttributes.
        /// </summary>
        private readonly Dictionary<string, List<string>> attributes = new Dictionary<string, List<string>>();
        /// <summary>
        /// Per section caption, the keys whose value does not parse as a number. It is never
        /// cleared, so entries from earlier files stay.
        /// </summary>
        private readonly Dictionary<string, List<string>> names = new Dictionary<string, List<string>>();
        /// <summary>
        /// Maps a key to its raw value, as written, for each value that names an existing file.
        /// GetReferencedFile reads it as a cache.
        /// </summary>
        private readonly Dictionary<string, string> files = new Dictionary<string, string>();
        /// <summary>
        /// The file from which <see cref="files"/> was last filled.
        /// </summary>
        private string filesFileName;

        /// <summary>
        /// The associated run model data.
        /// </summary>
        public RunModelData RunModelData { get; set; }

        /// <summary>
        /// Gets referenced files.
        /// </summary>
        /// <param name="fileName">The file name to be investigated.</param>
        /// <returns>The references.</returns>
        public string[] GetReferencedFiles(string fileName)
        {
            // The cache is rebuilt from this file only, so a key seen in an earlier file no longer
            // resolves after this call.
            files.Clear();
            filesFileName = fileName;
            var directory = new FileInfo(fileName).DirectoryName;
            var items = new List<string>();
            var lines = File.ReadAllLines(fileName);
            foreach (var line in Uncomment(lines))
            {
                if (line.Contains('='))
                {
                    // Only the text between the first and second '=' is kept, so "a=b=c" gives the
                    // value "b".
                    var name = line.Split('=')[0].Trim();
                    var value = line.Split('=')[1].Trim();

                    var filename = value;
                    // A relative value is checked against the folder of the investigated file and
                    // not the working directory; "data.ini" next to "C:\m\run.ini" is checked as
                    // "C:\m\data.ini".
                    if (!Path.IsPathRooted(filename))
                    {
                        filename = Path.Combine(directory, filename);
                    }

                    // The first key that names an existing file wins. A later line with the same
                    // key is ignored, even if it points to another file.
                    if (File.Exists(filename) && !items.Contains(name))
                    {
                        items.Add(name);
                        files[name] = value;
                    }
                }
            }

            return items.ToArray();
        }

        /// <summary>
        /// Gets the referenced file at the specified file name and file name id.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="fileNameId">The file name ID.</param>
        /// <returns>The referenced file.</returns>
        public string GetReferencedFile(string fileName, string fileNameId)
        {
            // An empty id means the template reads the given file itself.
            if (string.IsNullOrWhiteSpace(fileNameId))
            {
                return fileName;
            }

            // The cache is filled lazily. A cache filled from another file is rebuilt from this
            // file, so ids are resolved against the given file.
            // Parallel runs share this handler, so the cache is rebuilt and read under one lock.
            string file;
            lock (files)
            {
                if (files.Count == 0 || filesFileName != fileName)
                {
                    GetReferencedFiles(fileName);
                }

                files.TryGetValue(fileNameId, out file);
            }

            if (file != null)
            {
                if (!Path.IsPathRooted(file))
                {
                    // The stored value keeps its relative form, so it is combined here with the
                    // folder of fileName.
                    file = Path.Combine(new FileInfo(fileName).DirectoryName, file);
                }

                return file;
            }

            // An unknown id gives an empty path and not null; callers that open it will fail on
            // the empty name.
            return string.Empty;
        }

        /// <summary>
        /// Gets the possible parameters in an Ini file.
        /// </summary>
        /// <param name="fileName">the file name.</param>
        /// <returns>the possible parameters and their names.</returns>
        public string[] GetPossibleParameters(string fileName)
        {
            attributes.Clear();
            var items = new List<string>();
            var lines = File.ReadAllLines(fileName);
            var section = string.Empty;
            foreach (var line in Uncomment(lines))
            {
                // Lines come from Uncomment, so they are already trimmed and a section header
                // starts exactly at the first character.
                if (line.StartsWith("["))
                {
                    var caption = line.Trim('[', ']', ' ');
                    // A repeated section caption is not added again, but section is moved to it,
                    // so its keys are added to that section.
                    if (!items.Contains(caption))
                    {
                        items.Add(caption);
                        attributes[caption] = new List<string>();
                        names[caption] = new List<string>();
                    }

                    section = caption;
                }
                else if (line.Contains('=') && !string.IsNullOrWhiteSpace(section))
                {
                    var name = line.Split('=')[0].Trim();
                    var value = line.Split('=')[1].Trim();

                    // "quantity" lines list the column names of a table. Their values become
                    // attributes, while a key with a numeric value becomes an attribute by its key
                    // name.
                    if (name.ToLower() == "quantity")
                    {
                        if (!attributes[section].Contains(value))
                        {
                            attributes[section].Add(value);
                        }
                    }
                    else if (name.ToLower() == "unit")
                    {
                        //ignore
                    }
                    else if (string.IsNullOrWhiteSpace(section))
                    {
                        continue;
                    }
                    else
                    {
                        double asDouble;
                        // This parse uses the current culture, so whether "1.5" counts as numeric
                        // can depend on the machine's locale.
                        if (double.TryParse(value, out asDouble))
                        {
                            if (!attributes[section].Contains(name))
                            {
                                attributes[section].Add(name);
                            }
                        }
                        else if (!names[section].Contains(name))
                        {
                            names[section].Add(name);
                        }
                    }
                }
            }

            return items.ToArray();
        }

        /// <summary>
        /// Gets the possible attributes for the <paramref name="caption"/>.
        /// </summary>
        /// <param name="fileName">The fileName to be investigated.</param>
        /// <param name="caption">The parameter caption.</param>
        /// <returns>The possible attributes.</returns>
        public string[] GetPossibleAttributes(string fileName, string caption)
        {
            if (attributes.ContainsKey(caption))
            {
                return attributes[caption].ToArray();
            }

            return new string[0];
        }

        /// <summary>
        /// Gets the possible names for a parameter in the output file.
        /// </summary>
        /// <param name="fileName">The filename.</param>
        /// <param name="caption">The parameter caption.</param>
        /// <returns>The possible names.</returns>
        public string[] GetPossibleNames(string fileName, string caption)
        {
            if (names.ContainsKey(caption))
            {
                return names[caption].ToArray();
            }

            return new string[0];
        }

        /// <summary>
        /// Gets a value indicating whether the handler supports headers.
        /// </summary>
        /// <returns></returns>
        public bool SupportsHeaders()
        {
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether the handler supports searching.
        /// </summary>
        /// <returns></returns>
        public bool SupportsSearching()
        {
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether the handler supports attributes.
        /// </summary>
        /// <returns></returns>
        public bool SupportsAttributes()
        {
            return true;
        }

        /// <summary>
        /// Gets the possible names.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="caption"></param>
        /// <param name="nameCaption"></param>
        /// <param name="attribute"></param>
        /// <returns></returns>
        protected string[] GetNames(string fileName, string caption, string nameCaption,
            string attribute)
        {
            // This local list hides the names field; the cached names are not touched here.
            var names = new List<string>();
            var lines = Uncomment(File.ReadAllLines(fileName));
            var right = false;
            var containsName = false;
            for (var i = 0; i < lines.Length; i++)
            {
                var line = lines[i];

                if (line.StartsWith("["))
                {
                    // Every section header resets the match, so only keys under the section with
                    // exactly this caption are collected.
                    right = line.Trim('[', ']', ' ') == caption;
                    if (right)
                    {
                        // When an attribute is given, the section must hold it in its leading
                        // key/value block, or the whole section is skipped.
                        containsName = SectionContainsAttribute(lines, i, attribute);
                    }
                }
                else if (line.Contains('=') & right & containsName)
                {
                    var name = line.Split('=')[0].Trim();
                    var value = line.Split('=')[1].Trim();

                    // Values of nameCaption keys are collected once each, in file order; they name
                    // the instances of the section.
                    if (name == nameCaption && !names.Contains(value))
                    {
                        names.Add(value);
                    }
                }
            }

            return names.ToArray();
        }

        /// <summary>
        /// Finds the parameter matching <paramref name="parameter"/> based on the collection of possible<paramref name="templates"/>.
        /// </summary>
        /// <param name="templates">The possible parameter templates.</param>
        /// <param name="parameter">The model's vector parameter.</param>
        /// <param name="name">The name of the parameter.</param>
        /// <returns>The <see cref="ParameterTemplate"/> that matches the <paramref name="parameter"/>.</returns>
        protected ParameterTemplate FindMatchingTemplate(IList<ParameterTemplate> templates, string parameter,
            ref string name)
        {
            foreach (var template in templates)
            {
                // name is passed by reference and set by Matches, so on success it holds the name
                // that was matched.
                if (template.Matches(template, parameter, ref name))
                {
                    return template;
                }
            }

            // On no match, callers receive null together with an empty name and have to handle
            // both.
            name = string.Empty;
            return null;
        }

        /// <summary>
        /// Removes the comments from the <paramref name="lines"/> of the ini file.
        /// </summary>
        /// <param name="lines">The lines of the ini file.</param>
        /// <returns>The uncommented lines.</returns>
        protected string[] Uncomment(string[] lines)
        {
            var uncommentedLines = new List<string>();
            foreach (var line in lines)
            {
                var l = line.Trim();
                if (l.Length > 0)
                {
                    // Everything after the first '#' is a comment, including inside a value, so "a
                    // = x#y" gives "a = x".
                    l = l.Split('#')[0].Trim();
                }

                // Blank and comment-only lines are dropped, so indices into the result do not
                // match line numbers in the file.
                if (!string.IsNullOrWhiteSpace(l))
                {
                    uncommentedLines.Add(l);
                }
            }

            return uncommentedLines.ToArray();
        }

        /// <summary>
        /// Determines whether the section at <paramref name="index"/> contains a <paramref name="template"/> (with name <paramref name="name"/>).
        /// </summary>
        /// <param name="lines">The lines of the ini file.</param>
        /// <param name="index">The index of the section.</param>
        /// <param name="template">The template of the parameter.</param>
        /// <param name="name">The name of the parameter (reference).</param>
        /// <returns>true if the section contains a template, otherwise false.</returns>
        protected bool SectionContainsName(string[] lines, int index, ParameterTemplate template, string name)
        {
            // With no name to match, every section of the template caption is accepted.
            if (string.IsNullOrWhiteSpace(name))
            {
                return true;
            }

            // Only the key/value block directly under the header is searched; the first line
            // without '=' (a table row or the next header) ends the search.
            for (var i = index + 1; i < lines.Length; i++)
            {
                var line = lines[i];
                if (!line.Contains('='))
                {
                    break;
                }

                var n = line.Split('=')[0].Trim();
                var v = line.Split('=')[1].Trim();
                // The match is on the template's NameCaption key and is exact and case-sensitive.
                if (n == template.NameCaption && v == name)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether the section at <paramref name="index"/> contains an <paramref name="attribute"/>.
        /// </summary>
        /// <param name="lines">The lines of the ini file.</param>
        /// <param name="index">The index of the section.</param>
        /// <param name="attribute">The attribute of the parameter.</param>
        /// <returns>true if the section contains a template, otherwise false.</returns>
        protected bool SectionContainsAttribute(string[] lines, int index, string attribute)
        {
            // An empty attribute accepts any section.
            if (string.IsNullOrWhiteSpace(attribute))
            {
                return true;
            }

            for (var i = index + 1; i < lines.Length; i++)
            {
                var line = lines[i];
                if (!line.Contains('='))
                {
                    break;
                }

                var n = line.Split('=')[0].Trim();
                var v = line.Split('=')[1].Trim();
                // A section holds the attribute either as its own key or as one of its "quantity"
                // column names; here "quantity" is compared in lowercase only, unlike in
                // GetPossibleParameters.
                if (n == attribute)
                {
                    return true;
                }

                if (n == "quantity" && v == attribute)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
