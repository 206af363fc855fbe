using System.Xml;
using System.Xml.Schema;

namespace Quarovan.Standard.IO.Xml
{
    /// <summary>
    /// Class validates whether an xml document complies to a schema. 
    /// </summary>
    public class XmlSchemaValidator
    {
        private static bool isValidXml = true;
        private static string validationErrorMessage = "";
        private static XmlTextReader xMLTextReader;
        private static XmlReader xMLValidatingReader;

        ///<summary>
        /// Methot validates whether an xml document complies to a schema
        /// while using the method the callback methods are used
        ///</summary>
        ///<param name="aXMLFileName">
        /// The name, path and type of the xml file
        ///</param>
        ///<param name="aSchemaURI">
        /// The location of the schema that should be correct
        ///</param>
        ///<param name="aErrorMessage">
        /// The error message that the item generates
        ///</param>
        ///<returns>
        /// True if the xml file is valid and complies to the schema else false
        ///</returns>
        public static bool ValidXmlDoc(string aXMLFileName, string aSchemaURI, ref string aErrorMessage)

        {
            // The caller's incoming message seeds the shared message, so a non-empty value passed
            // in is treated like a validation message at the end.
            validationErrorMessage = aErrorMessage;
            isValidXml = true;
            
            try
            {
                // create the xmltextreader with the path to the xml file
                xMLTextReader = new XmlTextReader(aXMLFileName);
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                xMLTextReader.XmlResolver = null;

                // Create the XmlReaderSettings by object creation
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;

                // Using Schema in the XmlReaderSettings 
                settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;
                // Warnings also reach the callback, so a warning alone makes the result false.
                settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;

                 // Handling the validation process by adding a callback handle.
                settings.ValidationEventHandler += ValidationCallBack;

                //Adding the schema objects in the XmlReaderSettings
                settings.Schemas.Add("LanguageSupport", aSchemaURI);

                //Initialize XmlReader object with Xtr (create a new XmlReader with the settings)
                xMLValidatingReader = XmlReader.Create(xMLTextReader, settings);

                // Validation happens as nodes are read, so the whole document must be read to
                // report every problem.
                while (xMLValidatingReader.Read()) { }


                ClearObjects();
            }
            catch (System.Exception)
            {
                // Any exception, such as a missing file, malformed XML or an unloadable schema,
                // counts as not valid.
                isValidXml = false;
                ClearObjects();
            }

            // A message from the callback takes priority over the generic text used for
            // exceptions.
            if (validationErrorMessage != "")
            {
                aErrorMessage = validationErrorMessage;
            }
            else if (!isValidXml)
            {
                // An exception was thrown, add some additional information
                aErrorMessage = @"The xml File does not comply with the schema." + aErrorMessage;
            }
            else
            {
                // A valid file always comes back with an empty message.
                aErrorMessage = "";
            }

            return isValidXml;
        }

        /// <summary>
        /// Clears the used objects.
        /// </summary>
        public static void ClearObjects()
        {
            // The null checks make this safe to call repeatedly, since the callback and both exit
            // paths all call it.
            if (xMLValidatingReader != null)
            {
                xMLValidatingReader.Close();
                xMLValidatingReader = null;
            }

            if (xMLTextReader != null)
            {
                xMLTextReader.Close();
                xMLTextReader = null;
            }
        }

        private static void ValidationCallBack(object sender, ValidationEventArgs args)
        {
            
            // Only the most recent message is kept; earlier ones are overwritten.
            validationErrorMessage = args.Message;
            isValidXml = false;
            ClearObjects();
        }
    }
}
