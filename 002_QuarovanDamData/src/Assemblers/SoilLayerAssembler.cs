using System.Reflection;
using System.Xml.Linq;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.IO.DtoAssembler;

namespace Quarovan.Dam.Data.Assemblers
{
    /// <summary>
    /// This class is responsible for reading/writing the Layer element 
    /// (that is part of the Profile element and is part of the DAMMStability PLXML. 
    /// This class takes care of the transformations between the DocumentElements(dtoObjects) of the PLXML and the 
    /// Domain elements(domainObject)
    /// </summary>
    public class SoilLayerAssembler : DtoAssembler<SoilLayer1D>
    {
        private const string EmbeddedResourcePath = "Quarovan.Dam.Data.Xsd";
        private const string XMLAttributeDummyID = "dummyID";

        /// <summary>
        /// XML specifications
        /// </summary>
        public const string XmlElementName = "Layer";
        private const string XmlElementNamespace = "http://quarovan.nl/2008/ProfileDefinition";
        private const string XmlShemaName = "ProfileDefinition";

        /// <summary>
        /// the full XSD document name
        /// </summary>
        private const string XsdEmbeddedResourcePath = EmbeddedResourcePath + ".ProfileDefinition.xsd";

        /// <summary>
        /// constructor
        /// </summary>
        public SoilLayerAssembler() : 
            base(XmlElementName, XmlElementNamespace, Assembly.GetExecutingAssembly().GetEmbeddedFile(XsdEmbeddedResourcePath))
        {
            // Id is mapped to dummyID so that the base mapping does not write it as ID; ID holds
            // the layer Name.
            AddOrUpdateMapping("Id", XMLAttributeDummyID);
            AddOrUpdateMapping("Name", "ID");
        }

        /// <summary>
        /// create a soilLayer from the dto
        /// </summary>
        /// <param name="dtoObj"></param>
        /// <returns></returns>
        public override SoilLayer1D CreateDomainObject(XElement dtoObj)
        {
            // Every layer gets its own fresh Soil; SoilProfileAssembler replaces it with a shared
            // Soil per SoilID.
            SoilLayer1D result = base.CreateDomainObject(dtoObj);
            result.Soil = new Soil();
            return result;
        }

        /// <summary>
        /// create a data transfer object from the soilLayer domain object
        /// </summary>
        /// <param name="soilLayer"></param>
        /// <returns></returns>
        public override XElement CreateDataTransferObject(SoilLayer1D soilLayer)
        {
            XElement xElement = base.CreateDataTransferObject(soilLayer);

            //remove the dummyID atribute since this is used for internal relations
            XAttribute idDummyAttribute = xElement.Attribute(XMLAttributeDummyID);
            if (idDummyAttribute != null)
            {
                // The dummy attribute is removed so that the internal Id never appears in the
                // written XML.
                idDummyAttribute.Remove();
            }

            //add the reference to a soil
            var newSoilAttribute = new XAttribute("SoilID", 
				soilLayer.Soil != null ? soilLayer.Soil.Name : "");
            // A layer with no Soil writes an empty SoilID rather than omitting the attribute.
            xElement.Add(newSoilAttribute);

            return xElement;
        }
    }
}
