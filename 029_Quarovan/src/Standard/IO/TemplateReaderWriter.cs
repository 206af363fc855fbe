/*
 * Produces a text file from a template by copying lines, filling $name$ fields with property
 * values, and repeating <name>...</name> blocks once for each item of a list property. Write reads
 * the whole template and hands the lines to GetLinesFromTemplate. That method calls itself on each
 * block body, with the current list item as its only source. FindPropertyValue looks a name up in
 * the sources in order and takes the first non-null value.
 */
using System;
using System.IO;
using System.Collections;
using System.Globalization;

namespace Quarovan.Standard.IO
{
    /// <summary>
    /// Uses a template (text) file and source object to fill in template blanks
    /// </summary>
    /// <remarks>
    /// Template contains lines, which can contain $...$ blanks. 
    /// These blanks are filled with the properties of the given object.
    /// Use $blank:d$ to output a number instead of a string, usefull for (true/false)
    /// Subtemplates can be used to create a loop per item in a list. 
    /// For example define a begin and end text inline a file as follows:
    /// &lt;subfile&gt;
    /// Only between begin and end texts will the subtemplate be executed.
    /// &lt;/subfile&gt;
    /// </remarks>
    [Obsolete("Only used in Settlement")]
    internal class TemplateReaderWriter
    {
        private readonly FileInfo templateFile;

        public TemplateReaderWriter(FileInfo templateFile)
        {
            this.templateFile = templateFile;
        }

        public void Write(FileInfo targetFile, params IPropertyObject[] sources)
        {
            var templateReader = new StreamReader(templateFile.FullName);
            // The target is created or emptied before the template is read.
            var writer = File.CreateText(targetFile.FullName);

            ArrayList lines = new ArrayList();
            string line;
            while ((line = templateReader.ReadLine()) != null)
            {
                lines.Add(line);
            }

            string[] newLines = GetLinesFromTemplate((string[]) lines.ToArray(typeof (string)), sources);
            for (int i = 0; i < newLines.Length; i++)
            {
                writer.WriteLine(newLines[i]);
            }

            writer.Close();
            templateReader.Close();
        }

        private string[] GetLinesFromTemplate(string[] lines, params IPropertyObject[] sources)
        {
            ArrayList newLines = new ArrayList();
            int lineIndex = 0;
            while (lineIndex < lines.Length)
            {
                string line = lines[lineIndex++];

                // Field lines are checked first, so a line containing both '$' and a leading '<'
                // is filled in, not treated as a block.
                if (line.IndexOf('$') >= 0)
                {
                    // Field names land at odd indexes: "Name=$Name$ ($Count:d$)" splits into
                    // "Name=", "Name", " (", "Count:d", ")"; only the odd parts are replaced.
                    string[] splittedNameValues = line.Split('$');                  // split property name and value
                    for (var i = 0; i < splittedNameValues.Length; i++)
                    {
                        if (i%2 == 1)
                        {
                            var valueName = splittedNameValues[i];
                            string appendString = "";
                            // The text after ':' is a format; only "d" changes the output.
                            if (valueName.IndexOf(':') >= 0)
                            {
                                appendString = valueName.Split(':')[1];
                                valueName = valueName.Split(':')[0];
                            }
                            var value = FindPropertyValue(valueName, sources);

                            // A name with no value stays in the line as plain text, without its
                            // '$' signs.
                            if (value != null)
                            {
                                // A list is written as its count; a double uses the invariant
                                // culture (the culture named ""); a bool gives "TRUE"/"FALSE", or
                                // "1"/"0" with :d; an enum gives its number with :d and its name
                                // otherwise.
                                if (value is IList)
                                    value = ((IList) value).Count.ToString();
                                else if (value is double)
                                    value = ((double) value).ToString(CultureInfo.GetCultureInfo(""));
                                else if (value is bool)
                                {
                                    if (appendString.Equals("d"))
                                    {
                                        value = ((bool) value) ? "1" : "0";
                                    }
                                    else
                                    {
                                        value = ((bool) value).ToString().ToUpper();
                                    }
                                }
                                else if (value is Enum)
                                    if (appendString.Equals("d"))
                                    {
                                        value = (int) value;
                                    }
                                splittedNameValues[i] = value.ToString();
                            }
                        }
                    }
                    string newline = "";
                    foreach (var str in splittedNameValues)
                    {
                        newline += str;
                    }
                    // create new line
                    newLines.Add(newline);
                }
                else if (line.StartsWith("<"))
                {
                    // For "<Layers>" the parts are "", "Layers", "", so the block name is
                    // "Layers".
                    string[] splittedProperty = line.Split(new char[] {'<', '>'});
                    string subfileType = splittedProperty[1];
                    IList items = FindPropertyValue(subfileType, sources) as IList;
                    ArrayList bodyLines = new ArrayList();
                    // The body runs up to an exact "</Layers>" line or to the end of the template;
                    // the closing line is not output.
                    while (lineIndex < lines.Length)
                    {
                        string subLine = lines[lineIndex++];
                        if (subLine.Equals("</" + subfileType + ">")) break;
                        bodyLines.Add(subLine);
                    }
                    // A block whose property is missing or not a list produces no output.
                    if (items != null)
                        foreach (IPropertyObject item in items)
                        {
                            // Inside the block only the item is a source, so properties of the
                            // outer sources cannot be used there.
                            string[] newSubLines = GetLinesFromTemplate((string[]) bodyLines.ToArray(typeof (string)), item);
                            newLines.AddRange(newSubLines);
                        }
                }
                else
                {
                    newLines.Add(line);
                }
            }
            return (string[]) newLines.ToArray(typeof (string));
        }

        private object FindPropertyValue(string property, params IPropertyObject[] sources)
        {
            // Sources are searched in the order given, and the first one whose indexer returns a
            // non-null value wins.
            for (int i = 0; i < sources.Length; i++)
            {
                if (sources[i][property] != null)
                {
                    return sources[i][property];
                }
            }
            return null;
        }
    }
}
