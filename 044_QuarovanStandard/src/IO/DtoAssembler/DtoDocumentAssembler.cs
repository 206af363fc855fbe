using System.IO;
using System.Xml.Linq;
using Quarovan.Standard.Extensions;

namespace Quarovan.Standard.IO.DtoAssembler
{
    /// <summary>
    /// Writes an input object as an XML document (a data transfer document) and reads an output
    /// object from one. The base writes the document element; derived assemblers fill it and read
    /// the output.
    /// </summary>
    public abstract class DtoDocumentAssembler<TInput, TOutput>
    {
        /// <param name="documentElementName">The name of the document element</param>
        /// <param name="elementNamespace">Its namespace</param>
        /// <param name="schemaResourceName">The manifest name of the XSD that the derived
        /// assembler's assembly embeds for the document</param>
        protected DtoDocumentAssembler(string documentElementName, string elementNamespace, string schemaResourceName)
        {
            DocumentElementName = documentElementName;
            ElementNamespace = elementNamespace;
            using (var reader = new StreamReader(GetType().Assembly.GetEmbeddedFile(schemaResourceName)))
            {
                Schema = reader.ReadToEnd();
            }
        }

        public string DocumentElementName { get; }

        public string ElementNamespace { get; }

        /// <summary>
        /// The text of the XSD that defines the document.
        /// </summary>
        public string Schema { get; }

        /// <summary>
        /// A document with only its document element, in the assembler's namespace.
        /// </summary>
        public virtual XDocument CreateDataTransferObject(TInput input)
        {
            XNamespace ns = ElementNamespace;
            return new XDocument(new XDeclaration("1.0", "utf-8", null),
                                 new XElement(ns + DocumentElementName, new XAttribute(XNamespace.Xmlns + "tnsb", ElementNamespace)));
        }

        public abstract TOutput CreateOutputObject(XDocument dtoDocument);
    }
}
