using System;
using System.Xml.Linq;
using Quarovan.Standard.IO.DtoAssembler;

namespace Quarovan.Dam.Data.Assemblers
{
    /// <summary>
    /// Reads the calculation parameters document (Xsd/CalculationParameters.xsd) into
    /// <see cref="CalculationParameters"/>, and validates a document against its schema. The
    /// working paths are attributes of the document element; the CalculationModules and
    /// MStabParameters elements (with its GeometryCreationOptions and CalculationOptions) carry
    /// the properties of their objects as attributes of the same names.
    /// </summary>
    public class CalculationParametersAssembler
    {
        public const string XmlElementName = "CalculationParameters";
        public const string XmlElementCalculationModules = "CalculationModules";
        public const string XmlElementMStabParameters = "MStabParameters";
        public const string XmlElementGeometryCreationOptions = "GeometryCreationOptions";
        public const string XmlElementCalculationOptions = "CalculationOptions";
        private const string XsdEmbeddedResourcePath = "Quarovan.Dam.Data.Xsd.CalculationParameters.xsd";

        public string ElementNamespace => "http://quarovan.nl/2012/CalculationParameters";

        /// <summary>
        /// The parameters the document holds; an element that is left out leaves its object null
        /// (CalculationModules, MStabParameters) or at its defaults (the MStab options).
        /// </summary>
        public CalculationParameters CreateDomainObject(XDocument document)
        {
            XNamespace ns = ElementNamespace;
            var root = document.Root ?? throw new ArgumentException("The document is empty");
            var result = Read<CalculationParameters>(root);
            var modules = root.Element(ns + XmlElementCalculationModules);
            if (modules != null)
            {
                result.CalculationModules = Read<CalculationModules>(modules);
            }
            var mstab = root.Element(ns + XmlElementMStabParameters);
            if (mstab != null)
            {
                var parameters = Read<MStabParameters>(mstab);
                var geometryOptions = mstab.Element(ns + XmlElementGeometryCreationOptions);
                if (geometryOptions != null)
                {
                    parameters.GeometryCreationOptions = Read<MStabGeometryCreationOptions>(geometryOptions);
                }
                var calculationOptions = mstab.Element(ns + XmlElementCalculationOptions);
                if (calculationOptions != null)
                {
                    parameters.CalculationOptions = Read<MStabCalculationOptions>(calculationOptions);
                }
                result.MStabParameters = parameters;
            }
            return result;
        }

        /// <summary>
        /// Whether the document is valid against the schema; else <paramref name="message"/> tells
        /// why not.
        /// </summary>
        public bool ValidateSchema(XDocument document, out string message)
        {
            return SchemaValidation.Validate(document, ElementNamespace, XsdEmbeddedResourcePath, out message);
        }

        private T Read<T>(XElement element) where T : new()
        {
            return new DtoAssembler<T>(element.Name.LocalName, ElementNamespace, null).CreateDomainObject(element);
        }
    }
}
