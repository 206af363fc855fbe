/*
 * Collects the .resx files from folders named in a list file and writes their untyped string
 * entries into one XML language file. The file is grouped into Assembly elements (per listed
 * folder) and File elements (per .resx). Each entry becomes an ID holding a String element whose
 * Default and per-language attributes all start as the resource text. CreateOrAppendXmlFile either
 * writes a new file in one pass with XmlTextWriter or, when appending to an existing file, loads
 * it and merges entry by entry through AppendXmlNode. LoadFilesFromAssemblyListFile fills the path
 * dictionary and runningPath that both routes read. Entry names are prefixed with the namespace
 * found in the sibling Designer.cs file.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using Quarovan.Standard.IO.Xml;

namespace Quarovan.Standard.IO
{
    internal class ResxToXmlConverter
    {
        #region Data Members

        /// <summary>
        /// The three paths are set on each CreateOrAppendXmlFile call and read by the loading and
        /// append methods.
        /// </summary>
        private string assemblyListFilePath = "";
        private string xSDFilePath = "";
        private string xmlFilePath = "";
        /// <summary>
        /// Maps each .resx path to the listed folder it was found under.
        /// </summary>
        private Dictionary<string, string> filePathDictionary;
        /// <summary>
        /// The folder of the list file, written as the Path of the root element.
        /// </summary>
        private string runningPath;
        /// <summary>
        /// Only the append route uses these; AppendXmlNode edits xmlDocument, so AppendXmlFile must
        /// load it first.
        /// </summary>
        private XmlDocument xmlDocument;
        private XmlReader xmlReader;
        #endregion

        #region Constructor
        public ResxToXmlConverter()
        {
            filePathDictionary = new Dictionary<string, string>();
        }
        #endregion

        #region Public Methods
        public void CreateOrAppendXmlFile(string aXmlFilePath, string aXSDFilePath, string aAssemblyListFilePath,
            List<string> aLangaugeAttributeList, bool append)
        {

            xmlFilePath = aXmlFilePath;
            xSDFilePath = aXSDFilePath;
            assemblyListFilePath = aAssemblyListFilePath;

            // Nothing is written when the list file is missing or no .resx file was found.
            if (LoadFilesFromAssemblyListFile())
            {
                var appPathStr = "";
                var boolCloseAssemblyNode = false;

                if (File.Exists(xmlFilePath))
                {
                    // Merging happens only when the file already exists and append is set; in
                    // every other case the file is created or overwritten.
                    if (append)
                    {
                        //Append records to the Xml file.
                        AppendXmlFile(aLangaugeAttributeList);
                        return;
                    }
                }

                //Create the xml file.
                var xmlTextWriter = new XmlTextWriter(xmlFilePath, null);
                xmlTextWriter.Formatting = Formatting.Indented;
                xmlTextWriter.WriteStartDocument(false);

                //Write The Root node
                xmlTextWriter.WriteStartElement("Assemblies");
                xmlTextWriter.WriteAttributeString("Path", runningPath);
                xmlTextWriter.WriteAttributeString("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                xmlTextWriter.WriteAttributeString("xmlns:xsd", "http://www.w3.org/2001/XMLSchema");
                // The default namespace "LanguageSupport" is also used for elements created when
                // appending, so merged elements serialize without their own xmlns.
                xmlTextWriter.WriteAttributeString("xmlns", "LanguageSupport");

                foreach (string resImagesFileName in filePathDictionary.Keys)
                {
                    // Files from the same folder share one Assembly element only when they come
                    // one after another in the dictionary's enumeration; a change of folder closes
                    // the current Assembly and opens a new one.
                    if (appPathStr == "")
                    {
                        appPathStr = filePathDictionary[resImagesFileName];
                        boolCloseAssemblyNode = true;

                        //Write The Assembly node  

                        xmlTextWriter.WriteStartElement("Assembly");
                        xmlTextWriter.WriteAttributeString("Path", appPathStr);
                    }
                    else if (appPathStr != filePathDictionary[resImagesFileName])
                    {
                        appPathStr = filePathDictionary[resImagesFileName];
                        //End of Assembly node
                        xmlTextWriter.WriteEndElement();

                        //Write The Assembly node                          
                        xmlTextWriter.WriteStartElement("Assembly");
                        xmlTextWriter.WriteAttributeString("Path", appPathStr);
                        boolCloseAssemblyNode = true;
                    }
                    else
                    {
                        boolCloseAssemblyNode = false;
                    }

                    //Write The File node
                    xmlTextWriter.WriteStartElement("File");
                    xmlTextWriter.WriteAttributeString("Path", resImagesFileName);

                    using (var reader = XmlReader.Create(resImagesFileName))
                    {
                        var document = new XmlDocument();
                        document.Load(reader);
                        document.Normalize();
                        var elementList = document.GetElementsByTagName("data");
                        foreach (XmlNode elementNode in elementList)
                        {
                            var acceptNode = true;
                            // Entries carrying a type attribute are skipped, so only untyped
                            // entries are kept.
                            if (elementNode.Attributes["type"] != null)
                            {
                                acceptNode = false;
                            }
                            if (acceptNode)
                            {
                                var nodeValue = elementNode.Attributes["name"].Value;
                                if (!nodeValue.Contains("OcxState"))
                                {
                                    // For C:\App\Forms\Main.resx with namespace App.Forms, this
                                    // yields "App.Forms.Main.resx", cut to "App.Forms.Main", so an
                                    // entry "Title" is stored as "App.Forms.Main.Title".
                                    var nodeFullNameStr = GetFullName(resImagesFileName);

                                    if (nodeFullNameStr.EndsWith(".resx"))
                                    {
                                        nodeFullNameStr = nodeFullNameStr.Substring(0, nodeFullNameStr.LastIndexOf('.'));
                                    }
                                    nodeValue = nodeValue.Insert(0, nodeFullNameStr + ".");

                                    // Names containing ">>" are left out.
                                    if (!nodeValue.Contains(">>"))
                                    {
                                        var valueNode = elementNode.SelectSingleNode("value");
                                        if (valueNode != null)
                                        {
                                            //Add ID node
                                            xmlTextWriter.WriteStartElement("ID");
                                            xmlTextWriter.WriteAttributeString("Name", nodeValue);

                                            //Add String node
                                            xmlTextWriter.WriteStartElement("String");

                                            var defaultValue =
                                                string.IsNullOrEmpty(valueNode.InnerText)
                                                    ? string.Empty
                                                    : valueNode.InnerText;

                                            xmlTextWriter.WriteAttributeString("Default", defaultValue);
                                            // Every language attribute starts as a copy of the
                                            // default text.
                                            if (aLangaugeAttributeList.Count > 0)
                                            {
                                                for (var j = 0; j < aLangaugeAttributeList.Count; j++)
                                                {
                                                    xmlTextWriter.WriteAttributeString(aLangaugeAttributeList[j],
                                                        defaultValue);
                                                }
                                            }
                                            xmlTextWriter.WriteEndElement(); // close "String"
                                            xmlTextWriter.WriteEndElement();  // close "ID"
                                        }
                                    }
                                }
                            }
                        }
                        xmlTextWriter.WriteEndElement(); // close "File"
                    }
                }

                if (boolCloseAssemblyNode)
                {
                    xmlTextWriter.WriteEndElement();  // close "Assembly"
                }
                xmlTextWriter.WriteEndElement();  // close "Assemblies"

                xmlTextWriter.WriteEndDocument();
                xmlTextWriter.Flush();
                xmlTextWriter.Close();

                // The validation message and any validation error are discarded; the written file
                // stays as it is.
                try
                {
                    var message = "";
                    XmlSchemaValidator.ValidXmlDoc(xmlFilePath, xSDFilePath, ref message);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns the file name, prefixed with the namespace and a dot when one is found, for
        /// example "App.Forms.Main.resx".
        /// </summary>
        public string GetFullName(string aItem)
        {

            var fullName = "";
            fullName = Path.GetFileName(aItem);
            var strNameSpace = GetNamespace(aItem);
            if (strNameSpace != "")
            {
                fullName = strNameSpace + "." + fullName;
            }
            return fullName;
        }

        /// <summary>
        /// Looks for a Designer.cs file next to the resource, named by the text before the first
        /// dot, so both "Main.resx" and "Main.de.resx" lead to "Main.Designer.cs".
        /// </summary>
        public string GetNamespace(string aFilePath)
        {
            var namespaceStr = "";
            try
            {
                var ResXFileName = Path.GetFileName(aFilePath);
                // The path is split at '\\'; a path without one makes Substring throw, and the
                // catch turns that into an empty namespace.
                var dirPath = aFilePath.Substring(0, aFilePath.LastIndexOf('\\'));
                var chkFilePath = dirPath + "\\" + ResXFileName.Substring(0, ResXFileName.IndexOf('.')) + ".Designer.cs";
                if (File.Exists(chkFilePath))
                {
                    var reader = File.OpenText(chkFilePath);
                    string line = null;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Only a line that begins with "namespace" at its first character matches;
                        // the first such line decides.
                        if (line.StartsWith("namespace"))
                        {
                            var splittedLine = line.Split(' ');
                            if (splittedLine.Length > 1)
                            {
                                // The second space-separated token is taken and cut at '/' or '{',
                                // so "namespace App.Forms{" gives "App.Forms".
                                namespaceStr = splittedLine[1];
                                if (namespaceStr.IndexOf('/') > -1)
                                {
                                    namespaceStr = namespaceStr.Substring(0, namespaceStr.IndexOf('/'));
                                }

                                if (namespaceStr.IndexOf('{') > -1)
                                {
                                    namespaceStr = namespaceStr.Substring(0, namespaceStr.IndexOf('{'));
                                }
                                break;
                            }
                        }
                    }
                    reader.Close();
                }
            }
            catch
            {
            }
            // Empty when there is no Designer.cs file, no matching line, or any error.
            return namespaceStr;
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Emptying the dictionary before each load keeps Dictionary.Add from meeting keys left
        /// over from an earlier load.
        /// </summary>
        private void clearLists()
        {
            filePathDictionary.Clear();
        }

        /// <summary>
        /// Reloads the file list, loads the existing XML, merges each untyped entry into it and
        /// saves over the same path.
        /// </summary>
        private void AppendXmlFile(List<string> aLangaugeAttributeList)
        {

            if (LoadFilesFromAssemblyListFile())
            {
                xmlReader = XmlReader.Create(xmlFilePath);
                xmlDocument = new XmlDocument();
                xmlDocument.Load(xmlReader);
                xmlDocument.Normalize();
                foreach (var strimageFileName in filePathDictionary.Keys)
                {
                    using (var reader = XmlReader.Create(strimageFileName))
                    {
                        var document = new XmlDocument();
                        document.Load(reader);
                        document.Normalize();
                        var elementList = document.GetElementsByTagName("data");
                        foreach (XmlNode elementNode in elementList)
                        {
                            var acceptNode = true;
                            if (elementNode.Attributes["type"] != null)
                            {
                                acceptNode = false;
                            }
                            if (acceptNode)
                            {
                                var str = elementNode.Attributes["name"].Value;
                                if (!str.Contains("OcxState"))
                                {
                                    var strNameSpace = GetFullName(strimageFileName);

                                    if (strNameSpace.EndsWith(".resx"))
                                    {
                                        strNameSpace = strNameSpace.Substring(0, strNameSpace.LastIndexOf('.'));
                                    }
                                    str = str.Insert(0, strNameSpace + ".");
                                    if (!str.Contains(">>"))
                                    {

                                        var valueNode = elementNode.SelectSingleNode("value");
                                        if (valueNode != null)
                                        {
                                            var defaultValue = string.IsNullOrEmpty(valueNode.InnerText) ? string.Empty : valueNode.InnerText;

                                            // The listed folder becomes the Assembly path and the
                                            // .resx path becomes the File path.
                                            AppendXmlNode(str, defaultValue, filePathDictionary[strimageFileName],
                                                strimageFileName, aLangaugeAttributeList);

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The reader still holds the file open, so it is closed before Save writes to the
                // same path.
                xmlReader.Close();
                xmlDocument.Save(xmlFilePath);
                try
                {
                    var strValidmessage = "";
                    XmlSchemaValidator.ValidXmlDoc(xmlFilePath, xSDFilePath, ref strValidmessage);
                }
                catch
                {

                }
            }

        }

        /// <summary>
        /// If any element anywhere already has this Name, only missing language attributes are
        /// added to its first child, each copied from Default. Otherwise the Assembly, File and ID
        /// elements are found or created along the path.
        /// </summary>
        private void AppendXmlNode(string aID, string aValue, string aAssemblyNodePath, string aFileNodePath,
                                   List<string> aLangaugeAttributeList)
        {
            object assemblyNode = null, fileNode = null, IDNode = null;
            var assemblyNodeExists = false;
            var FileNodeExists = false;
            var IDNodeExists = false;
            var isRootNeworEdited = false;

            var xmlRootNode = xmlDocument.DocumentElement;
            // The wildcard matches elements in any namespace, so the LanguageSupport default
            // namespace does not hide existing IDs.
            var nodePath = "//*[@Name='" + aID + "']";

            if (xmlRootNode.SelectSingleNode(nodePath, null) == null)
            {
                isRootNeworEdited = true;
            }
            else
            {
                // An existing ID with no children, or a call with no languages, drops through with
                // isRootNeworEdited false and changes nothing.
                if (xmlRootNode.SelectSingleNode(nodePath, null).ChildNodes.Count > 0 &&
                    aLangaugeAttributeList.Count > 0)
                {
                    var IDNodeChild = xmlRootNode.SelectSingleNode(nodePath, null).ChildNodes[0];
                    for (var i = 0; i < aLangaugeAttributeList.Count; i++)
                    {
                        if (IDNodeChild.Attributes[aLangaugeAttributeList[i]] == null)
                        {
                            var refAttribute = xmlDocument.CreateAttribute(aLangaugeAttributeList[i]);
                            refAttribute.Value = IDNodeChild.Attributes["Default"].Value;
                            IDNodeChild.Attributes.Append(refAttribute);
                        }
                    }
                    return;
                }
            }

            if (isRootNeworEdited)
            {
                // GetElementsByTagName matches on the element name as written, so Assembly
                // elements in the default namespace are found.
                var nodeList = xmlDocument.GetElementsByTagName("Assembly");

                foreach (XmlNode assemblyNodeStr in nodeList)
                {
                    if (assemblyNodeStr.Attributes["Path"] != null &&
                        assemblyNodeStr.Attributes["Path"].Value == aAssemblyNodePath)
                    {
                        assemblyNodeExists = true;
                        assemblyNode = assemblyNodeStr;
                        break;
                    }
                }
                if (!assemblyNodeExists)
                {
                    //Create Assembly node
                    assemblyNode = xmlDocument.CreateElement("Assembly", "LanguageSupport");
                    var appPathAttribute = xmlDocument.CreateAttribute("Path");
                    appPathAttribute.Value = aAssemblyNodePath;
                    ((XmlNode)assemblyNode).Attributes.Append(appPathAttribute);
                    var assemblyListNode = xmlDocument.DocumentElement;
                    assemblyListNode.AppendChild((XmlNode)assemblyNode);

                }

                {
                    // The File element is looked for only among the direct children of this
                    // Assembly, by its Path.
                    var FilesList = ((XmlNode)assemblyNode).ChildNodes;
                    foreach (XmlNode file in FilesList)
                    {
                        if (file.Attributes["Path"] != null && file.Attributes["Path"].Value == aFileNodePath)
                        {
                            FileNodeExists = true;
                            fileNode = file;
                            break;
                        }
                    }

                    if (!FileNodeExists)
                    {
                        //Create file node
                        fileNode = xmlDocument.CreateElement("File", "LanguageSupport");

                        var imageFileAttribute = xmlDocument.CreateAttribute("Path");
                        imageFileAttribute.Value = aFileNodePath;
                        ((XmlNode)fileNode).Attributes.Append(imageFileAttribute);

                        ((XmlNode)assemblyNode).AppendChild((XmlNode)fileNode);
                    }

                    {
                        var IDListNode = ((XmlNode)fileNode).ChildNodes;
                        foreach (XmlNode id in IDListNode)
                        {
                            // Normally nothing matches here, since the document-wide search above
                            // already found no element with this Name.
                            if (id.Attributes["Name"] != null && id.Attributes["Name"].Value == aID)
                            {
                                IDNodeExists = true;
                                IDNode = id;
                                break;
                            }
                        }

                        if (!IDNodeExists)
                        {
                            //Create ID node
                            IDNode = xmlDocument.CreateElement("ID", "LanguageSupport");
                            var nameAttribute = xmlDocument.CreateAttribute("Name");
                            nameAttribute.Value = aID;
                            ((XmlNode)IDNode).Attributes.Append(nameAttribute);

                            //Create String node
                            XmlNode StringNode = xmlDocument.CreateElement("String", "LanguageSupport");
                            var defaultAttribute = xmlDocument.CreateAttribute("Default");
                            defaultAttribute.Value = aValue;
                            StringNode.Attributes.Append(defaultAttribute);
                            // As in the new-file route, each language attribute starts with the
                            // default text.
                            for (var j = 0; j < aLangaugeAttributeList.Count; j++)
                            {
                                var Languageattribute = xmlDocument.CreateAttribute(aLangaugeAttributeList[j]);
                                Languageattribute.Value = aValue;
                                StringNode.Attributes.Append(Languageattribute);
                            }

                            ((XmlNode)IDNode).AppendChild(StringNode);

                            ((XmlNode)fileNode).AppendChild((XmlNode)IDNode);
                        }
                    }
                }
            }
        }

        /// <returns>Whether it succeeded</returns>
        private bool LoadFilesFromAssemblyListFile()
        {
            // Runs before the existence check, so a failed load also leaves the dictionary empty.
            clearLists();
            if (!File.Exists(assemblyListFilePath))
            {
                return false;
            }

            //Open the file to read from.
            TextReader readFile = new StreamReader(assemblyListFilePath);
            string line, AppPath1;

            while ((line = readFile.ReadLine()) != null)
            {
                // Each line is a folder path appended directly to the application base directory.
                AppPath1 = AppDomain.CurrentDomain.BaseDirectory + line;

                if (Directory.Exists(AppPath1))
                {
                    // Searches subfolders too; every .resx found is mapped to the listed folder,
                    // not to its own subfolder.
                    var resImagesFileName = Directory.GetFiles(AppPath1, "*.resx", SearchOption.AllDirectories);

                    if (resImagesFileName.Length > 0)
                    {
                        for (var i = 0; i < resImagesFileName.Length; i++)
                        {
                            filePathDictionary.Add(resImagesFileName[i], AppPath1);
                        }
                    }
                }
            }
            readFile.Close();

            // Keeps everything before the last '\\' of the full path, so "C:\Tools\list.txt" gives
            // "C:\Tools".
            var temppath = Path.GetFullPath(assemblyListFilePath);
            runningPath = temppath.Remove(temppath.LastIndexOf("\\"), (temppath.Length - temppath.LastIndexOf("\\")));


            // Succeeds only when at least one .resx file was found, not merely when the list file
            // exists.
            if (filePathDictionary.Count > 0)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
