using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.IO.DtoAssembler;

namespace Quarovan.Dam.Data.Assemblers
{
    /// <summary>
    /// This class is responsible for reading/writing the Profile element 
    /// (that is part of the DAMMStability PLXML. 
    /// This class takes care of the transformations between the DocumentElements(dtoObjects) of the PLXML and the 
    /// Domain elements(domainObject)
    /// </summary>
    public class SoilProfileAssembler<T,S> : DtoAssembler<SoilProfile1D>
    {
        private const string EmbeddedResourcePath = "Quarovan.Dam.Data.Xsd";

        private const string XmlElementName = "Profile";
        private const string XmlElementNamespace = "http://quarovan.nl/2008/ProfileDefinition";
        public const string XmlLayerCollectionElementName = "Layers";
        private const string XmlShemaName = "ProfileDefinition";

        /// <summary>
        /// the full XSD document name
        /// </summary>
        private const string XsdEmbeddedResourcePath = EmbeddedResourcePath + ".ProfileDefinition.xsd";
    

        /// <summary>
        /// The X and Y properties map to XCoordinate and YCoordinate, the attribute names used for
        /// the profile elsewhere.
        /// </summary>
        public SoilProfileAssembler() : 
            base(XmlElementName, XmlElementNamespace, Assembly.GetExecutingAssembly().GetEmbeddedFile(XsdEmbeddedResourcePath))
        {
            //update mappings
            AddOrUpdateMapping("X", "XCoordinate");
            AddOrUpdateMapping("Y", "YCoordinate");
        }

        /// <summary>
        /// Creates an instance of SoilProfile from the (Xml) dto instance
        /// Also called hydrate a domain object
        /// </summary>
        /// <param name="dtoObj"></param>
        /// <returns></returns>
        public override SoilProfile1D CreateDomainObject(XElement dtoObj)
        {
            SoilProfile1D result = base.CreateDomainObject(dtoObj);

            SoilLayerAssembler soilLayerAssembler = new SoilLayerAssembler();

            //get layers
            var layerCollectionElement = (from XElement element in dtoObj.Descendants() where element.Name.LocalName == XmlLayerCollectionElementName select element).Single();
            // Any element below the Layers element with the layer element's local name counts as a
            // layer, not only direct children.
            var layerCollectionChildrenElement = from XElement element in layerCollectionElement.Descendants() where element.Name.LocalName == soilLayerAssembler.ElementName select element;

            //create Soils
            Dictionary<string , Soil> soilDictionary = new Dictionary<string, Soil>();

            foreach (var element in layerCollectionChildrenElement)
            {
                SoilLayer1D soilLayer = soilLayerAssembler.CreateDomainObject(element);
                // Descendants never yields null, so this check always passes.
                if (element != null)
                {
                    // Throws if a Layer element has no SoilID attribute.
                    string soilID = element.Attribute("SoilID").Value;
                    Soil soil;
                    // Layers with the same SoilID share one Soil instance, so a change to that
                    // soil affects all of them.
                    if (soilDictionary.ContainsKey(soilID))
                    {
                        soil = soilDictionary[soilID];
                    }
                    else
                    {
                        soil = new Soil();
                        soil.Name = soilID;
                        soilDictionary.Add(soilID, soil);
                    }
                    soilLayer.Soil = soil;
                }
                result.Layers.Add(soilLayer);
            }
            return result;
        }

        /// <summary>
        /// Creates an Xml element with attributes and child elements on the Assembler's name and nameSpace.
        /// It assigns the attribute values of the driect attributes of the instance of dto. In case if the dto contains
        /// child relations then these are filled according to the configured mappings in AtributeDTOmapping"./>
        /// </summary>
        /// <param name="soilProfile"></param>
        /// <returns></returns>
        public override XElement CreateDataTransferObject(SoilProfile1D soilProfile)
        {
            XElement xElement = base.CreateDataTransferObject(soilProfile);

            SoilLayerAssembler soilLayerAssembler = new SoilLayerAssembler();
            //add layers
            XElement layersCollectionElement = new XElement(XmlLayerCollectionElementName);
            // The Layers element is created without a namespace, unlike the Profile element
            // produced by the base call.
            xElement.Add(layersCollectionElement);

            foreach (SoilLayer1D layer in soilProfile.Layers)
            {
                XElement layerElement = soilLayerAssembler.CreateDataTransferObject(layer);
                layersCollectionElement.Add(layerElement);
            }
         
            return xElement;
        }
    }
}
