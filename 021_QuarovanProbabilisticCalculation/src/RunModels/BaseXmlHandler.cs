/*
 * Scans XML model files to offer and name parameters, each identified by the path of element names
 * from the root joined with '-'. GetPossibleParameters fills the per-file element list that
 * GetPossibleAttributes, GetPossibleNames and RefKey resolution read afterwards, so a scan must
 * come first for those to find anything. GetParameters and GetName turn templates into parameter
 * names in template, document and run order. XmlInputHandler.ApplyInput walks x in that same
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Quarovan.Probabilistic.Calculation.RunModels 
{
    public class BaseXmlHandler : IPossibleParametersProvider
    {
        /// <summary>
        /// Holds the latest parse of each file; GetDocument overwrites the entry on every call.
        /// </summary>
        private readonly Dictionary<string, XDocument> documents = new Dictionary<string, XDocument>();

        /// <summary>
        /// Holds the elements found in each file by the latest scan and is shared with subclasses.
        /// GetDocument creates the empty list, and the scans clear and refill it.
        /// </summary>
        protected Dictionary<string, List<XElement>> elements = new Dictionary<string, List<XElement>>();
        public RunModelData RunModelData { get; set; }

        /// <summary>
        /// Walks all elements in document order and keeps the first element for each distinct path
        /// name. An element with the same name and parent as the last kept element is skipped
        /// without a lookup, so repeated siblings are passed over. For
        /// &lt;Root&gt;&lt;A/&gt;&lt;A/&gt;&lt;/Root&gt; it returns Root and Root-A and keeps those
        /// two elements.
        /// </summary>
        public string[] GetPossibleParameters(string fileName)
        {
            var document = GetDocument(fileName);
            var parameters = new List<string>();
            XElement lastElement = null;
            // The key exists because GetDocument created it; clearing drops the previous scan's
            // elements.
            elements[fileName].Clear();
            foreach (var element in document.Descendants())
            {
                if (lastElement == null ||
                    lastElement.Name != element.Name ||
                    lastElement.Parent != element.Parent)
                {
                    {
                        foreach (var referencedElement in GetReferencedElements(fileName, element))
                        {
                            var parameterName = GetParameterName(referencedElement);
                            if (!parameters.Contains(parameterName))
                            {
                                elements[fileName].Add(element);
                                parameters.Add(parameterName);

                                lastElement = element;
                            }
                        }
                    }
                }
            }
            
            return parameters.ToArray();
        }

        /// <summary>
        /// Returns the attribute names of the first scanned element with the given path name,
        /// following RefKey to the keyed element. The result is empty for a file that was never
        /// scanned or for an unknown caption.
        /// </summary>
        public string[] GetPossibleAttributes(string fileName, string caption)
        {
            if (elements.ContainsKey(fileName))
            {
                foreach (var element in elements[fileName])
                {
                    if (caption == GetParameterName(element))
                    {
                        return GetReferencedElement(fileName, element).Attributes().Select(p => p.Name.ToString()).ToArray();
                    }
                }
            }

            return new string[0];
        }

        /// <summary>
        /// Lists the attribute names of the matched element and of each ancestor, adding one '-'
        /// per level up; GetName reads NameCaption in the same notation. For &lt;A y='1'&gt;&lt;B
        /// x='2'/&gt;&lt;/A&gt; and caption A-B the result is x, -y. For a file not yet scanned,
        /// GetDocument only registers an empty list, so the result is empty.
        /// </summary>
        public string[] GetPossibleNames(string fileName, string caption)
        {
            if (!elements.ContainsKey(fileName))
            {
                GetDocument(fileName);
            }

            foreach (var element in elements[fileName])
            {
                if (caption == GetParameterName(element))
                {
                    var names = new List<string>();
                    var prefix = string.Empty;
                    var currentElement = element;
                    while (currentElement != null)
                    {
                        names.AddRange(currentElement.Attributes().Select(p => prefix + p.Name));
                        currentElement = currentElement.Parent;
                        prefix += "-";
                    }

                    return names.ToArray();
                }
            }

            return new string[0];
        }

        public bool SupportsHeaders()
        {
            return true;
        }

        public bool SupportsSearching()
        {
            return false;
        }

        public bool SupportsAttributes()
        {
            return true;
        }

        /// <summary>
        /// Each file stands alone: it lists no referenced files, and GetReferencedFile resolves any
        /// id to the file itself.
        /// </summary>
        public string[] GetReferencedFiles(string fileName)
        {
            return new string[0];
        }

        public string GetReferencedFile(string fileName, string fileNameId)
        {
            return fileName;
        }

        /// <summary>
        /// Always reparses the file; the element list of an earlier scan is kept, so attribute
        /// and name lookups still find it, and scans clear it themselves.
        /// </summary>
        protected XDocument GetDocument(string fileName)
        {
            var document = XDocument.Load(fileName);
            documents[fileName] = document;
            if (!elements.ContainsKey(fileName))
            {
                elements[fileName] = new List<XElement>();
            }
            return documents[fileName];
        }

        /// <summary>
        /// For each template, matches elements by path name. A ValuePerRun template yields
        /// Run1..RunN names per match, and only MergeType Multiple keeps matching after the first
        /// element. With runs = 2 and a ValuePerRun template that is not Multiple, the output is
        /// Run1.name then Run2.name.
        /// </summary>
        protected string[] GetParameters(int runs, string fileName, IList<ParameterTemplate> templates)
        {
            var parameters = new List<string>();
            var document = GetDocument(fileName);
            foreach (var template in templates)
            {
                var found = false;
                foreach (var element in document.Descendants())
                {
                    if (!found && GetParameterName(element) == template.Caption)
                    {
                        if (template.ValuePerRun)
                        {
                            for (var j = 0; j < runs; j++)
                            {
                                var name = GetName(element, template, j);
                                parameters.Add(name);
                            }
                        }
                        else
                        {
                            var name = GetName(element, template);
                            parameters.Add(name);
                        }

                        if (template.MergeType != ParameterMergeType.Multiple)
                        {
                            found = true;
                        }
                    }
                }
            }

            return parameters.ToArray();
        }

        /// <summary>
        /// Starts from the element name, replaced by the value of the NameCaption attribute when
        /// present; each leading '-' in NameCaption moves one parent up. The identifier falls back
        /// to the varied attribute, and a Value, Factor or Shift suffix is added. Example:
        /// &lt;Layer id='Sand' k='1'/&gt; with NameCaption id, attribute k, Factor and ValuePerRun
        /// at run 0 gives Run1.Sand.k.Factor.
        /// </summary>
        protected string GetName(XElement element, ParameterTemplate template, int run = 0)
        {
            var name = element.Name.ToString();
            if (!string.IsNullOrWhiteSpace(template.NameCaption))
            {
                var localNameCaption = template.NameCaption;
                var element2 = element;
                while (localNameCaption.StartsWith("-"))
                {
                    localNameCaption = localNameCaption.Substring(1);
                    element2 = element2.Parent;
                }

                if (element2.Attribute(localNameCaption) != null)
                {
                    name = element2.Attribute(localNameCaption).Value;
                }
            }

            var identifier = template.Identifier;
            if (string.IsNullOrWhiteSpace(identifier))
            {
                identifier = template.Attribute;
            }

            switch (template.VariationType)
            {
                case ParameterVariationType.Value:
                    name += "." + identifier + ".Value";
                    break;
                case ParameterVariationType.Factor:
                    name += "." + identifier + ".Factor";
                    break;
                case ParameterVariationType.Shift:
                    name += "." + identifier + ".Shift";
                    break;
            }

            if (template.ValuePerRun)
            {
                name = "Run" + Convert.ToString(run + 1) + "." + name;
            }

            return name;
        }

        /// <summary>
        /// Both branches return a list holding only the element itself, with or without RefKey.
        /// </summary>
        protected List<XElement> GetReferencedElements(string fileName, XElement element)
        {
            if (element.Attribute("RefKey") != null)
            {
                return new List<XElement>() {element};
            }

            return new List<XElement> {element};
        }

        /// <summary>
        /// Prepends each ancestor's name, so the Layer in
        /// &lt;Root&gt;&lt;Soil&gt;&lt;Layer/&gt;&lt;/Soil&gt;&lt;/Root&gt; gives Root-Soil-Layer.
        /// </summary>
        protected string GetParameterName(XElement element)
        {
            var parameterName = new StringBuilder(element.Name.ToString());
            while (element.Parent != null)
            {
                parameterName.Insert(0, element.Parent.Name + "-");
                element = element.Parent;
            }

            return parameterName.ToString();
        }

        /// <summary>
        /// Searches only the file's scanned element list for a Key equal to RefKey. With several
        /// matches the last one wins; with none, the element itself is returned.
        /// </summary>
        protected XElement GetReferencedElement(string fileName, XElement myElement)
        {
            if (myElement.Attribute("RefKey") != null)
            {
                var ketRef = myElement.Attribute("RefKey").Value;
                foreach (var element in elements[fileName])
                {
                    if (element.Attribute("Key") != null && element.Attribute("Key").Value == ketRef)
                    {
                        myElement = element;
                    }
                }
            }

            return myElement;
        }
    }
}
