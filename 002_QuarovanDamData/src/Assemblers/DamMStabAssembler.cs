/*
 * Turns FailureMechanismeParamatersMStab into the DamMStabDoc document and back. Writing starts
 * from the base class's document. To its root it appends, in turn, a DamMStabInput element and
 * then the surface line, the PL-lines and the profile, each left out when null. The DamMStabInput
 * attributes mix settings of the parameters, their MStab parameters and the geometry creation
 * options. Reading looks each part up by local name at any depth, so the document's namespace is
 * not checked, and fills a new object part by part.
 */
using System.Linq;
using System.Xml.Linq;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.IO;
using Quarovan.Standard.IO.DtoAssembler;

namespace Quarovan.Dam.Data.Assemblers
{
    /// <summary>
    /// Writes the input document from which the stability library creates a stability project
    /// (DamMStabDoc): the MStab parameters with their geometry creation options, the location's
    /// name, its surface line, the PL-lines and the 1D soil profile; and reads that input back.
    /// </summary>
    public class DamMStabAssembler : DtoDocumentAssembler<FailureMechanismeParamatersMStab, FailureMechanismeParamatersMStab>
    {
        public const string XmlElementDamMStabInput = "DamMStabInput";
        public const string XmlElementSurfaceLine = "SurfaceLine";
        public const string XmlElementPLLines = "PLLines";
        public const string XmlElementPLLine = "PLLine";
        public const string XmlAttributePLLineType = "PLLineType";
        public const string XmlElementSurfacePoint = "SurfacePoint";
        public const string XmlAttributeXCoord = "XCoord";
        public const string XmlAttributeYCoord = "YCoord";

        /// <summary>
        /// The root element name, the namespace and the embedded schema resource path are handed to
        /// the base class; the elements added below are named in ElementNamespace.
        /// </summary>
        public DamMStabAssembler() :
            base("DamMStabDoc", "http://quarovan.nl/2008/DamMStabDocDefinition", "Quarovan.Dam.Data.Xsd.DamMStabDocDefinition.xsd")
        {
        }

        /// <summary>
        /// The document of the parameters; values that are not set (null) are left out, as are
        /// a missing surface line, PL-lines or profile.
        /// </summary>
        public override XDocument CreateDataTransferObject(FailureMechanismeParamatersMStab parameters)
        {
            XDocument xDocument = base.CreateDataTransferObject(parameters);
            XNamespace tnsb = ElementNamespace;
            MStabParameters mStabParameters = parameters.MStabParameters;
            // MStabParameters and its GeometryCreationOptions are dereferenced without a check, so
            // both must be set before writing; the location, surface line, PL-lines and profile
            // may be null.
            MStabGeometryCreationOptions options = mStabParameters.GeometryCreationOptions;

            var inputElement = new XElement(tnsb + XmlElementDamMStabInput);
            // A null location gives a null name, which AddAttribute drops, so the attribute is
            // left out rather than written empty; LocationName is not read back.
            AddAttribute(inputElement, "LocationName", parameters.Location?.Name);
            AddAttribute(inputElement, "ProjectFileName", mStabParameters.ProjectFileName);
            AddAttribute(inputElement, "SoilDatabaseName", mStabParameters.SoilDatabaseName);
            // AddAttribute tests for null only, so a value such as false or 0 is still written,
            // with XAttribute turning it into text.
            AddAttribute(inputElement, "Model", mStabParameters.Model);
            AddAttribute(inputElement, "ZonesType", mStabParameters.ZonesType);
            AddAttribute(inputElement, "IsStabilityCheckOnUplift", parameters.IsStabilityCheckOnUplift);
            AddAttribute(inputElement, "SoilGeometryType", options.SoilGeometryType);
            AddAttribute(inputElement, "SoilGeometry2DFilename", options.SoilGeometry2DFilename);
            AddAttribute(inputElement, "XOffsetSoilGeometry2DOrigin", options.XOffsetSoilGeometry2DOrigin);
            AddAttribute(inputElement, "MaterialForDike", options.MaterialForDike);
            AddAttribute(inputElement, "MaterialForShoulder", options.MaterialForShoulder);
            AddAttribute(inputElement, "IsDrySituation", options.IsDrySituation);
            xDocument.Root.Add(inputElement);

            if (parameters.SurfaceLine != null)
            {
                // Only X and Z of each geometry point are written, in the order of the points; the
                // surface line's Y is dropped.
                xDocument.Root.Add(new XElement(tnsb + XmlElementSurfaceLine,
                    parameters.SurfaceLine.Geometry.Points.Select(p => GetPointElement(tnsb, p.X, p.Z))));
            }

            if (parameters.PLLines != null)
            {
                // There is one PLLine element per entry of the Lines dictionary. Its key goes into
                // the PLLineType attribute and its points become SurfacePoint children, so reading
                // can put each point list back under its type.
                xDocument.Root.Add(new XElement(tnsb + XmlElementPLLines,
                    parameters.PLLines.Lines.Select(line => new XElement(tnsb + XmlElementPLLine,
                        new XAttribute(XmlAttributePLLineType, line.Key),
                        line.Value.Points.Select(p => GetPointElement(tnsb, p.X, p.Z))))));
            }

            if (parameters.SoilProfile != null)
            {
                xDocument.Root.Add(new SoilProfileAssembler<SoilLayer1D, Soil>().CreateDataTransferObject(parameters.SoilProfile));
            }
            return xDocument;
        }

        /// <summary>
        /// The parameters, PL-lines and profile of the document; the location and surface line
        /// belong to the project and are not read back.
        /// </summary>
        public override FailureMechanismeParamatersMStab CreateOutputObject(XDocument dtoDocument)
        {
            var result = new FailureMechanismeParamatersMStab();
            // Matching on LocalName finds the input element whatever its namespace or depth; when
            // it is missing, the MStab parameters keep the values the new object started with.
            var inputElement = dtoDocument.Descendants().FirstOrDefault(x => x.Name.LocalName == XmlElementDamMStabInput);
            if (inputElement != null)
            {
                // The new object must already hold MStabParameters with GeometryCreationOptions,
                // as both are used without a null check.
                MStabParameters mStabParameters = result.MStabParameters;
                MStabGeometryCreationOptions options = mStabParameters.GeometryCreationOptions;
                mStabParameters.ProjectFileName = inputElement.AttributeAs<string>("ProjectFileName");
                mStabParameters.SoilDatabaseName = inputElement.AttributeAs<string>("SoilDatabaseName");
                mStabParameters.Model = inputElement.AttributeAs<MStabModelType>("Model");
                mStabParameters.ZonesType = inputElement.AttributeAs<MStabZonesType>("ZonesType");
                result.IsStabilityCheckOnUplift = inputElement.AttributeAs<bool>("IsStabilityCheckOnUplift");
                options.SoilGeometryType = inputElement.AttributeAs<SoilGeometryType>("SoilGeometryType");
                options.SoilGeometry2DFilename = inputElement.AttributeAs<string>("SoilGeometry2DFilename");
                options.XOffsetSoilGeometry2DOrigin = inputElement.AttributeAs<double>("XOffsetSoilGeometry2DOrigin");
                options.MaterialForDike = inputElement.AttributeAs<string>("MaterialForDike");
                options.MaterialForShoulder = inputElement.AttributeAs<string>("MaterialForShoulder");
                options.IsDrySituation = inputElement.AttributeAs<bool>("IsDrySituation");
            }

            // PLLines is replaced only when at least one PLLine element is found; otherwise it
            // keeps what the constructor gave it.
            var plLineElements = dtoDocument.Descendants().Where(x => x.Name.LocalName == XmlElementPLLine).ToList();
            if (plLineElements.Count > 0)
            {
                result.PLLines = new PLLines();
                foreach (XElement plLineElement in plLineElements)
                {
                    // The indexer relies on a new PLLines holding a line for each type it is asked
                    // for. Points are appended, so two elements of the same type, say with three
                    // and two points, fill that one line with all five.
                    PLLine plLine = result.PLLines.Lines[plLineElement.AttributeAs<PLLineType>(XmlAttributePLLineType)];
                    // Only direct SurfacePoint children count; the YCoord written from Z becomes
                    // the second coordinate of PLLinePoint.
                    plLine.Points.AddRange(plLineElement.Elements().Where(x => x.Name.LocalName == XmlElementSurfacePoint).Select(p =>
                        new PLLinePoint(p.AttributeAs<double>(XmlAttributeXCoord), p.AttributeAs<double>(XmlAttributeYCoord))));
                }
            }

            // The first Profile element at any depth is given to SoilProfileAssembler, the same
            // assembler that writes the profile.
            var profileElement = dtoDocument.Descendants().FirstOrDefault(x => x.Name.LocalName == "Profile");
            if (profileElement != null)
            {
                result.SoilProfile = new SoilProfileAssembler<SoilLayer1D, Soil>().CreateDomainObject(profileElement);
            }
            return result;
        }

        /// <summary>
        /// Skipping null keeps unset settings out of the document instead of writing empty
        /// attributes.
        /// </summary>
        private static void AddAttribute(XElement element, string name, object value)
        {
            if (value != null)
            {
                element.Add(new XAttribute(name, value));
            }
        }

        /// <summary>A point as the library reads it: X and the vertical coordinate as YCoord.</summary>
        private static XElement GetPointElement(XNamespace tnsb, double x, double z)
        {
            return new XElement(tnsb + XmlElementSurfacePoint, new XAttribute(XmlAttributeXCoord, x), new XAttribute(XmlAttributeYCoord, z));
        }
    }
}
