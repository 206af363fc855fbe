/*
 * Converts Geometry2DSectionParameters to and from the DamMStabDoc XML. Writing adds a
 * Geometry2DSectionInput element carrying the 2D geometry file name and the section's X
 * coordinate. When a soil profile is set, writing also adds a Profile element whose Layers
 * children are in the ProfileDefinition namespace, which is declared on the root under the prefix
 * tnsa. Writing gives each layer without an Id a fresh Id on the caller's profile object before
 * the aquifer references are written, so the layer IDs and the aquifer references agree. Reading
 * fills a fresh object from the first matching input and Profile elements, matched by local name
 * only.
 */
using System.Linq;
using System.Xml.Linq;
using Quarovan.Dam.Data.Assemblers;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.IO;
using Quarovan.Standard.IO.DtoAssembler;

namespace Quarovan.Dam.Data.Assemblers
{
    /// <summary>
    /// This class is responsible for reading/writing the DAMMstability PLXML.
    /// This class takes care of the transformations between the DocumentElements(dtoObjects) of the PLXML and the 
    /// Domain elements(domainObject)
    /// </summary>
    public class DAMMStabGeometry2DSectionAssembler : DtoDocumentAssembler<Geometry2DSectionParameters, Geometry2DSectionParameters>
    {

        #region constants

        /// <summary>
        /// class xml definitions
        /// </summary>
        public const string XmlElementNameGeometry2DSectionInput = "Geometry2DSectionInput";

        #endregion
        public const string XmlElementGeometry2DSectionInput = "Geometry2DSectionInput";
        /// <summary>
        /// Attribute names shared by the writer and the reader, so the two sides stay in step.
        /// </summary>
        public const string XmlAttributeSoilGeometry2DFilename = "SoilGeometry2DFilename";
        public const string XmlAttributeXCoordinateSection = "XCoordinateSection";
        /// <summary>
        /// constructor
        /// </summary>
        public DAMMStabGeometry2DSectionAssembler() : 
            base("DamMStabDoc", "http://quarovan.nl/2008/DamMStabDocDefinition", "Quarovan.Dam.Data.Xsd.DamMStabDocDefinition.xsd")
        {
        }

        /// <summary>
        /// create a data transfer object from the geometry2DSectionParameters
        /// </summary>
        /// <param name="geometry2DSectionParameters"></param>
        /// <returns></returns>
        public override XDocument CreateDataTransferObject(Geometry2DSectionParameters geometry2DSectionParameters)
        {
            // The base class supplies the document and its root; everything below is appended to
            // that root.
            XDocument xDocument = base.CreateDataTransferObject(geometry2DSectionParameters);

            XNamespace tnsb = ElementNamespace;
            XElement geometry2DSectionParametersElement = GetGeometry2DSectionParametersElement(geometry2DSectionParameters, tnsb);
            // The section input element is added before the profile, so it comes first among the
            // root's children.
            xDocument.Root.Add(geometry2DSectionParametersElement);

            // The profile is optional; without it the document holds only the section input
            // element.
            var soilprofile = geometry2DSectionParameters.SoilProfile;

            if ((soilprofile != null))
            {
                // The assembler is created only to obtain the ProfileDefinition namespace, and its
                // constructor loads its embedded schema resource.
                SoilProfileAssembler<SoilLayer1D, Soil> soilProfileAssembler = new SoilProfileAssembler<SoilLayer1D, Soil>();
                XNamespace tnsa = soilProfileAssembler.ElementNamespace;
                // Declaring the namespace once on the root lets the Layers and Layer elements
                // share the tnsa prefix instead of each one carrying its own xmlns declaration.
                xDocument.Root.Add(new XAttribute(XNamespace.Xmlns + "tnsa", tnsa.NamespaceName));
                XElement profileElement = GetProfileElement(soilprofile, tnsb, tnsa);
                xDocument.Root.Add(profileElement);
            }
            return xDocument;
        }

        /// <summary>
        /// create a Geometry2DSectionInput element
        /// </summary>
        /// <param name="geometry2DSectionParameters"></param>
        /// <param name="tnsb"></param>
        /// <returns></returns>
        private static XElement GetGeometry2DSectionParametersElement(Geometry2DSectionParameters geometry2DSectionParameters, XNamespace tnsb)
        {
            // XAttribute rejects a null value, so SoilGeometry2DName must be set before writing.
            // The double XCoordinateSection is formatted with XmlConvert, so the text does not
            // depend on the current culture.
            var result = new XElement(tnsb + XmlElementNameGeometry2DSectionInput, 
                                       new XAttribute(XmlAttributeSoilGeometry2DFilename, geometry2DSectionParameters.SoilGeometry2DName),
                                       new XAttribute(XmlAttributeXCoordinateSection, geometry2DSectionParameters.XCoordinateSection));



            return result;
        }

        #region Profile

        /// <summary>
        /// Get a profile element with the specicied namespaces
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="tns"></param>
        /// <param name="tnsa"></param>
        /// <returns></returns>
        private static XElement GetProfileElement(SoilProfile1D profile, XNamespace tns, XNamespace tnsa)
        {
            // Profile itself is in the document namespace passed as tns, while its Layers and
            // Layer children use tnsa.
            var result = new XElement(tns + "Profile");
            result.Add(new XAttribute("Name", profile.Name));
            result.Add(new XAttribute("XCoordinate", profile.X));
            result.Add(new XAttribute("YCoordinate", profile.Y));
            result.Add(new XAttribute("PhreaticLevel", profile.PhreaticLevel));
            result.Add(new XAttribute("HasPhreaticLevel", profile.HasPhreaticLevel));
            result.Add(new XAttribute("BottomLevel", profile.BottomLevel));

            // The Layers element is written only when the profile has layers; the reader treats a
            // missing Layers element as an empty list.
            if (profile.Layers.Count > 0)
            {
                XElement layersElement = new XElement(tnsa + SoilProfileAssembler<SoilLayer1D, Soil>.XmlLayerCollectionElementName);
                // This runs before the aquifer attributes below because it assigns Ids to layers
                // that lack one. A referenced layer that is also in Layers then has an Id, and
                // XAttribute accepts it instead of rejecting a null.
                GetProfileLayersElement(profile, tnsa, layersElement);
                result.Add(layersElement);
            }
            // Each of the three aquifer roles is optional and is written as a reference to a layer
            // ID, not as a copy of the layer.
            if (profile.BottomAquiferLayer != null)
            {
                result.Add(new XAttribute("BottomSandLayerID", profile.BottomAquiferLayer.Id));
            }
            if (profile.InBetweenAquiferLayer != null)
            {
                result.Add(new XAttribute("InBetweenSandLayerID", profile.InBetweenAquiferLayer.Id));
            }
            if (profile.InfiltrationLayer != null)
            {
                result.Add(new XAttribute("InfiltrationLayerID", profile.InfiltrationLayer.Id));
            }
            return result;
        }

        /// <summary>
        /// Add profile's layers to layersElement
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="tnsa"></param>
        /// <param name="layersElement"></param>
        private static void GetProfileLayersElement(SoilProfile1D profile, XNamespace tnsa, XElement layersElement)
        {
            // Layers are written in list order, which the reader keeps when it rebuilds the list.
            foreach (SoilLayer1D layer in profile.Layers)
            {
                if (layer.Id == null)
                {
                    // This writes the new Id back onto the caller's layer, so saving changes the
                    // profile in memory.
                    layer.Id = profile.GetNewUniqueLayerId();
                }
                XElement layerElement = new XElement(tnsa + SoilLayerAssembler.XmlElementName);
                layersElement.Add(layerElement);
                // string.Format turns the Id into its text form for the ID attribute.
                layerElement.Add(new XAttribute("ID", string.Format("{0}", layer.Id)));
                // Every layer must have a Soil, because its Name is read here without a null
                // check.
                layerElement.Add(new XAttribute("SoilID", layer.Soil.Name));
                layerElement.Add(new XAttribute("TopLevel", layer.TopLevel));
            }
        }

        #endregion

        #region createOutput

        /// <summary>
        /// create a Geometry2DSectionParameters from the dto
        /// </summary>
        /// <param name="dtoDocument"></param>
        /// <returns></returns>
        public override Geometry2DSectionParameters CreateOutputObject(XDocument dtoDocument)
        {
            // Any element missing from the document leaves the matching properties at the values a
            // new object starts with.
            Geometry2DSectionParameters geometry2DSectionParameters = new Geometry2DSectionParameters();

            // Only the first Geometry2DSectionInput anywhere in the document is read; any later
            // ones are ignored.
            var geometry2DSectionInputElement =
                dtoDocument.Descendants().Where(x => x.Name.LocalName == XmlElementNameGeometry2DSectionInput).FirstOrDefault();



            if (geometry2DSectionInputElement != null)
            {
                geometry2DSectionParameters.SoilGeometry2DName = DtoHelperServices.AttributeAs<string>(geometry2DSectionInputElement, XmlAttributeSoilGeometry2DFilename);
                geometry2DSectionParameters.XCoordinateSection = DtoHelperServices.AttributeAs<double>(geometry2DSectionInputElement, XmlAttributeXCoordinateSection);
            }


            // As with the input element, only the first Profile, found at any depth, is used.
            var profileElement = dtoDocument.Descendants().Where(x => x.Name.LocalName == "Profile").FirstOrDefault();

            if (profileElement != null)
            {
                SoilProfile1D soilprofile = new SoilProfile1D();
                soilprofile.Name = DtoHelperServices.AttributeAs<string>(profileElement, "Name");
                soilprofile.X = DtoHelperServices.AttributeAs<double>(profileElement, "XCoordinate");
                soilprofile.Y = DtoHelperServices.AttributeAs<double>(profileElement, "YCoordinate");
                soilprofile.PhreaticLevel = DtoHelperServices.AttributeAs<double>(profileElement, "PhreaticLevel");
                soilprofile.HasPhreaticLevel = DtoHelperServices.AttributeAs<bool>(profileElement, "HasPhreaticLevel");
                soilprofile.BottomLevel = DtoHelperServices.AttributeAs<double>(profileElement, "BottomLevel");
                
                // SingleOrDefault returns null when the Profile has no Layers element and throws
                // if it finds more than one. Example: one Layers element with two Layer children
                // gives a profile with two layers.
                var layerCollectionElement = (from XElement element in profileElement.Descendants() where element.Name.LocalName == SoilProfileAssembler<SoilLayer1D, Soil>.XmlLayerCollectionElementName select element).SingleOrDefault();
                if (layerCollectionElement != null)
                {
                    var layerCollectionChildrenElement = from XElement element in layerCollectionElement.Descendants() where element.Name.LocalName == SoilLayerAssembler.XmlElementName select element;

                    foreach (XElement element in layerCollectionChildrenElement)
                    {
                        var layer = new SoilLayer1D();
                        layer.Id = DtoHelperServices.AttributeAs<string>(element, "ID");
                        // The soil name from SoilID is stored as the layer's Name. This method
                        // sets no Soil on the layer.
                        layer.Name = DtoHelperServices.AttributeAs<string>(element, "SoilID");
                        layer.TopLevel = DtoHelperServices.AttributeAs<double>(element, "TopLevel");
                        soilprofile.Layers.Add(layer);
                    }
                }
                // The profile is attached only when a Profile element was found; otherwise
                // SoilProfile keeps its starting value.
                geometry2DSectionParameters.SoilProfile = soilprofile;
            }
            return geometry2DSectionParameters;
        }


        #endregion



    }
}
