/*
 * Validates an XML file against an XSD schema by reading it to the end through a schema-validating
 * reader. The state lives in static fields shared by all calls. ValidXmlDoc resets that state, the
 * validation callback records the last error and marks the result invalid, and ClearObjects closes
 * and releases both readers.
 */
using System.Xml;
using System.Xml.Schema;
using System.IO;

namespace Quarovan.Standard.IO.Xml
{
    class XmlSchemaValidator
    {
        static private bool isValidXml = true;
        static private string validationErrorMessage = "";
        static private XmlTextReader xMLTextReader = null;
        static private XmlReader xMLValidatingReader = null;

        public XmlSchemaValidator()
        {
        }
        public static bool ValidXmlDoc(string aXMLFileName, string aSchemaURI, ref string aErrorMessage)
        {
            isValidXml = true;
            // Because the field starts with the caller's text, a non-empty incoming message is
            // handed back unchanged unless a validation event replaces it.
            validationErrorMessage = aErrorMessage;
            try
            {
                xMLTextReader = new XmlTextReader(aXMLFileName);
                // With a null resolver, the text reader resolves no external resources such as
                // DTDs or entities.
                xMLTextReader.XmlResolver = null;
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.ValidationType = ValidationType.Schema;
                // Inline schemas in the document are also processed, and warnings reach the
                // callback as well as errors.
                readerSettings.ValidationFlags |= System.Xml.Schema.XmlSchemaValidationFlags.ProcessInlineSchema;
                readerSettings.ValidationFlags |= System.Xml.Schema.XmlSchemaValidationFlags.ReportValidationWarnings;
                readerSettings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(ValidationCallBack);
                // The schema at aSchemaURI is registered under the LanguageSupport target
                // namespace.
                readerSettings.Schemas.Add("LanguageSupport", aSchemaURI);
                xMLValidatingReader = XmlReader.Create(xMLTextReader, readerSettings);
                // Validation happens as a side effect of reading, so the loop only pulls nodes
                // until the end.
                while (xMLValidatingReader.Read())
                {}
                ClearObjects();
            }
            catch
            {
                // Any exception, such as a missing file or malformed XML, counts as invalid, and
                // its message is not kept.
                isValidXml = false;
                ClearObjects();
            }
            // A recorded message wins. An exception with no message gives the generic text
            // followed by the caller's original text, and a clean pass clears the message.
            if (validationErrorMessage != "")
            {
                aErrorMessage = validationErrorMessage;
            }
            else if (!isValidXml)
            {
                aErrorMessage = "The xml File does not comply with the schema." + aErrorMessage;
            }
            else
            {
                aErrorMessage = "";
            }
            return isValidXml;
        }

        public static void ClearObjects()
        {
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
            // Each event overwrites the previous one, so the last warning or error received
            // becomes the message.
            validationErrorMessage = args.Message;
            isValidXml = false;
            ClearObjects();
        }

    }
}
