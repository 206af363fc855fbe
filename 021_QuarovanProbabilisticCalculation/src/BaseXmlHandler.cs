using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Caches one parsed document and one element list per file name; every lookup below goes
    /// through these dictionaries keyed by the exact file name string.
    /// </summary>
    public class BaseXmlHandler : IPossibleParametersProvider
    {
        private RunModelData runModelData;
        /// <summary>
        ///     Gets or sets the <see cref="RunModelData" />.
        /// </summary>
        public RunModelData RunModelData
        {
            get { return runModelData; }
            set { runModelData = value; }
        }

        /// <summary>
        ///     Gets and sets the dictionary with path - element pairs.
        ///     Parameters *must* be unique.
        /// </summary>
        protected Dictionary<string, List<XElement>> elements = new Dictionary<string, List<XElement>>();

        private Dictionary<string, XDocument> documents = new Dictionary<string, XDocument>();

        /// <summary>
        ///     Gets the possible parameters that can be defined for variation.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <returns>
        ///     An array with possible parameters that can be chosen.
        /// </returns>
        public string[] GetPossibleParameters(string fileName)
        {
            // Reloading replaces the cached document and resets the element list, so elements
            // collected by earlier calls for this file are dropped.
            XDocument doc = GetDocument(fileName);
            var parameters = new List<string>();
            XElement previousElement = null;
            elements[fileName].Clear();
            foreach (XElement descendant in doc.Descendants())
            {
                // bug fix for parameters for multi block output:  same property in multiple blocks occurred often and gave errors about duplicate names
                if (previousElement ==  null || previousElement.Name != descendant.Name || previousElement.Parent != descendant.Parent)
                {
                    // check for non primitive types first
                    var referencedElements = GetReferencedElements(fileName, descendant);
                    foreach (XElement referencedElement in referencedElements)
                    {
                        string name = GetParameterName(referencedElement);
                        // Names are kept unique: only the first element producing a given
                        // path-style name is recorded, and previousElement moves only when
                        // something was added.
                        if (!parameters.Contains(name))
                        {
                            elements[fileName].Add(descendant);
                            parameters.Add(name);
                            previousElement = descendant;
                        }
                    }    
                }
            }            
            return parameters.ToArray();
        }

        /// <summary>
        ///     Gets the possible attributes for a possible parameter.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="caption">The caption.</param>
        /// <returns>
        ///      An array of strings with the parameters.
        /// </returns>
        public string[] GetPossibleAttributes(string fileName, string caption)
        {
            if (elements.ContainsKey(fileName))
            {
                foreach (XElement currentElement in elements[fileName])
                {
                    if (caption == GetParameterName(currentElement))
                    {
                        // The element shown to the user may be a referenced one, so its
                        // attributes, not those of the element carrying RefKey, are listed.
                        XElement element = GetReferencedElement(fileName, currentElement);
                        string[] attributes = element.Attributes().Select(p=>p.Name.ToString()).ToArray();
                        return attributes;
                    }
                }                
            }
            // An empty array is returned when the file was never scanned or no recorded element
            // matches the caption.
            return new string[0];
        }

        /// <summary>
        /// Gets the possible names for variation based on a location and a selected parameter.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="caption">The caption.</param>
        /// <returns>
        ///      An array of strings with the parameters.
        /// </returns>
        public string[] GetPossibleNames(string fileName, string caption)
        {
            // A file not yet seen is loaded here, but that only creates an empty element list, so
            // the loop finds nothing until GetPossibleParameters has filled it.
            if (!elements.ContainsKey(fileName))
            {
                GetDocument(fileName);
            }

            foreach (XElement currentElement in elements[fileName])
            {
                if (caption == GetParameterName(currentElement))
                {
                    List<string> list = new List<string>();
                    XElement element = currentElement;
                    string prefix = string.Empty;
                    while (element != null)
                    {
                        // Each ancestor level adds one leading "-" to its attribute names, for
                        // example "Id" on the element, "-Id" on the parent and "--Id" on the
                        // grandparent; GetName strips the same prefix to walk back up.
                        list.AddRange(from p in element.Attributes()
                                      select prefix + p.Name.ToString());
                        element = element.Parent;
                        prefix += "-";
                    }
                    string[] array = list.ToArray();
                    return array;
                }
            }
            return new string[0];
        }

        /// <summary>
        /// Gets the document.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <returns></returns>
        protected XDocument GetDocument(string fileName)
        {
            var doc = LoadDocument(fileName);
            documents[fileName] = doc;
            // The element list of an earlier scan is kept, so attribute and name lookups still
            // find it; scans clear it themselves.
            if (!elements.ContainsKey(fileName))
            {
                elements[fileName] = new List<XElement>();
            }
            return documents[fileName];
        }

        /// <summary>
        /// Loads an XML document without resolving external resources.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <returns>The loaded document.</returns>
        protected static XDocument LoadDocument(string fileName)
        {
            // The resolver is null, so DTDs are parsed but no external entity or file is fetched;
            // whitespace-only text nodes are dropped on load.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null, IgnoreWhitespace = true };
            using (XmlReader reader = XmlReader.Create(fileName, settings))
            {
                return XDocument.Load(reader, LoadOptions.None);
            }
        }

        /// <summary>
        /// Gets information about the parameters in a file.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="runs">The number of runs.</param>
        /// <param name="templates">The <see cref="ParameterTemplate"/>.</param>
        /// <returns>An array of strings with the parameters in the given file.</returns>
        protected string[] GetParameters(int runs, string fileName, IList<ParameterTemplate> templates)
        {         
            var parameters = new List<string>();
            XDocument doc = GetDocument(fileName);
            
            foreach (ParameterTemplate runModelDataTemplate in templates)
            {
                bool alreadyMerged = false;
                // bug fix for duplicate input 
                // for each input template we can only use 
                // - one attribute specified in the template
                // for multi block production
                //  - same element occurs in multiple blocks with same attribute, 
                //  - no run specifications
                //  - each run has the same value,
                //  - thus parameters should not be added multiple times
                //  - thus only parameter beloning to first element is used 
                foreach (XElement element in doc.Descendants())
                {
                    // With MergeType First only the first matching element contributes names;
                    // other merge types add names for every matching element.
                    if (!alreadyMerged && GetParameterName(element) == runModelDataTemplate.Caption)
                    {
                        if(runModelDataTemplate.ValuePerRun)
                        {
                            // Per-run templates produce one name per run, for example runs = 3
                            // gives "Run1.", "Run2." and "Run3." prefixed names in that order.
                            for (int i = 0; i < runs; i++)
                            {
                                string name = GetName(element, runModelDataTemplate, i);
                                parameters.Add(name);
                            }         
                        }
                        else
                        {
                            string name = GetName(element, runModelDataTemplate);
                            parameters.Add(name);
                        }
                        if (runModelDataTemplate.MergeType ==  ParameterMergeType.First) alreadyMerged = true;
                    }
                }
            }
            return parameters.ToArray();
        }

        /// <summary>
        /// Builds a name such as "Layer.Height.Factor" or, per run, "Run2.Layer.Height.Factor"; run
        /// is zero-based and printed one-based.
        /// </summary>
        protected string GetName(XElement element, ParameterTemplate template, int run=0)
        {
            string path = element.Name.ToString();
            if (!string.IsNullOrWhiteSpace(template.NameCaption))
            {
                string nameCaption = template.NameCaption;
                var parentElement = element;
                // handle possible parent reference
                while (nameCaption.StartsWith("-"))
                {
                    nameCaption = nameCaption.Substring(1);
                    parentElement = parentElement.Parent;
                }
                if (parentElement.Attribute(nameCaption) != null)
                {
                    path = parentElement.Attribute(nameCaption).Value;
                } 
            }

            string identifier = template.Identifier;
            // Without an identifier the varied attribute's own name is used in the path.
            if (string.IsNullOrWhiteSpace(identifier))
            {
                identifier = template.Attribute;
            }
            switch (template.VariationType)
            {
                case ParameterVariationType.Value:
                    path = path + "." + identifier + ".Value";
                    break;
                case ParameterVariationType.Factor:
                    path = path + "." + identifier + ".Factor";
                    break;
                case ParameterVariationType.Shift:
                    path = path + "." + identifier + ".Shift";
                    break;
            }
            if (template.ValuePerRun)
            {
                path = "Run" + Convert.ToString(run + 1) + "." + path;
            }
            return path;
        }

        /// <summary>
        /// Gets the referenced elements.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        protected List<XElement> GetReferencedElements(string fileName, XElement element)
        {
            if (element.Attribute("RefKey") != null)
            {
                return new List<XElement>() {element};
            }
            return new List<XElement>() {element};
        }

        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        protected string GetParameterName(XElement element)
        {
            var parameterName = new StringBuilder(element.Name.ToString());
            // The result is the chain of element names from the root joined by "-", for example
            // "Root-Model-Layer"; it is used as the caption to match templates.
            while (element.Parent != null)
            {
                parameterName.Insert(0, element.Parent.Name + "-");
                element = element.Parent;
            }

            return parameterName.ToString();
        }

        /// <summary>
        /// Gets the referenced element.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="myElement">The element.</param>
        /// <returns></returns>
        protected XElement GetReferencedElement(string fileName, XElement myElement)
        {
            if (myElement.Attribute("RefKey") != null)
            {
                string refKey = myElement.Attribute("RefKey").Value;
                // When several elements share the key, the last one in the list wins; when none
                // matches, the element itself is returned.
                foreach (XElement element in elements[fileName])
                {
                    if (element.Attribute("Key") != null)
                    {
                        string key = element.Attribute("Key").Value;
                        if (key == refKey)
                        {
                            myElement = element;
                        }
                    }
                }
            }
            return myElement;
        }

        /// <summary>
        /// Gets the value indicating whether this instance supports headers (non interpolated dates etc.)
        /// </summary>
        /// <returns></returns>
        public bool SupportsHeaders()
        {
            return true;
        }

        /// <summary>
        /// Gets the value indicating whether this instance supports searching for exact reals.
        /// </summary>
        /// <returns></returns>
        public bool SupportsSearching()
        {
            return false;
        }

        /// <summary>
        /// Gets the value indicating whether this instance supports reading attributes.
        /// </summary>
        /// <returns></returns>
        public bool SupportsAttributes()
        {
            return true;
        }

        /// <summary>
        /// Gets the referenced files
        /// </summary>
        /// <param name="fileName">
        /// The fileName.
        /// </param>
        /// <returns>
        /// The array of file names.
        /// </returns>
        public string[] GetReferencedFiles(string fileName)
        {
            return new string[] { };
        }

        /// <summary>
        /// Gets the referenced file.
        /// </summary>
        /// <param name="fileName">
        /// The fileName.
        /// </param>
        /// <param name="fileNameId">
        /// The body used for file changes.
        /// </param>
        /// <returns>
        /// The file name with the given identifier.
        /// </returns>
        public string GetReferencedFile(string fileName, string fileNameId)
        {
            return fileName;
        }
    }
}
