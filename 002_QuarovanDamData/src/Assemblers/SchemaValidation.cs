using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Quarovan.Standard.Extensions;

namespace Quarovan.Dam.Data.Assemblers
{
    /// <summary>
    /// Validates the documents of the assemblers against their schemas, embedded in this assembly.
    /// </summary>
    internal static class SchemaValidation
    {
        /// <summary>
        /// Whether the document is valid against the schema; else <paramref name="message"/> tells
        /// the first reason why not.
        /// </summary>
        internal static bool Validate(XDocument document, string elementNamespace, string xsdResourcePath, out string message)
        {
            var schemas = new XmlSchemaSet();
            using (var reader = XmlReader.Create(Assembly.GetExecutingAssembly().GetEmbeddedFile(xsdResourcePath)))
            {
                schemas.Add(elementNamespace, reader);
            }
            string error = null;
            document.Validate(schemas, (sender, e) => error = error ?? e.Message);
            message = error ?? "";
            return error == null;
        }
    }
}
