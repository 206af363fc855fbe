/*
 * Reads the DamMStabDoc XML into a Geometry2DData by turning each Boundary element into one layer,
 * in document order. Each layer holds a soil name and a boundary line built from the SurfacePoint
 * elements under that Boundary. Writing starts from the document the base class builds from the
 * root name, namespace and schema resource passed to its constructor, and appends to that root the
 * element returned by the geometry helper. Elements are matched by local name only, so the
 * namespace or prefix an element carries has no effect on reading.
 */
using System;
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
    public class DAMMStabGeometry2DDataAssembler : DtoDocumentAssembler<Geometry2DData, Geometry2DData>
    {

        #region constants

        /// <summary>
        /// class xml definitions
        /// </summary>
        public const string XmlElementNameGeometry2DData = "Geometry2DData";

        #endregion
        /// <summary>
        /// Element and attribute names shared by the reader below; YCoord is stored into the
        /// point's Z, so the file's vertical axis is Y while the domain calls it Z.
        /// </summary>
        public const string XmlElementGeometry2DData = "Geometry2DData";
        public const string XmlElementBoundary = "Boundary";
        public const string XmlAttributeBoundaryIndex = "BoundaryIndex";
        public const string XmlAttributeSoilname = "Soilname";
        public const string XmlElementSurfacePoint = "SurfacePoint";
        public const string XmlAttributeXCoord = "XCoord";
        public const string XmlAttributeYCoord = "YCoord";
        /// <summary>
        /// constructor
        /// </summary>
        public DAMMStabGeometry2DDataAssembler() : 
            base("DamMStabDoc", "http://quarovan.nl/2008/DamMStabDocDefinition", "Quarovan.Dam.Data.Xsd.DamMStabDocDefinition.xsd")
        {
        }

        /// <summary>
        /// create a data transfer object from the geometry2DData
        /// </summary>
        /// <param name="geometry2DData"></param>
        /// <returns></returns>
        public override XDocument CreateDataTransferObject(Geometry2DData geometry2DData)
        {
            // The base document must have a root element, because the element built below is added
            // to xDocument.Root without a null check.
            XDocument xDocument = base.CreateDataTransferObject(geometry2DData);

            // The element is placed in the assembler's own document namespace so it sits in the
            // same namespace as the root.
            XNamespace tnsb = ElementNamespace;
            XElement geometry2DDataElement = GetGeometry2DDataElement(geometry2DData, tnsb);
            xDocument.Root.Add(geometry2DDataElement);

            return xDocument;
        }

        /// <summary>
        /// create a Geometry2DData element
        /// </summary>
        /// <param name="geometry2DData"></param>
        /// <param name="tnsb"></param>
        /// <returns></returns>
        private static XElement GetGeometry2DDataElement(Geometry2DData geometry2DData, XNamespace tnsb)
        {
            XElement result = null;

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
            foreach (SoilLayer1D layer in profile.Layers)
            {
                if (layer.Id == null)
                {
                    layer.Id = profile.GetNewUniqueLayerId();
                }
                XElement layerElement = new XElement(tnsa + SoilLayerAssembler.XmlElementName);
                layersElement.Add(layerElement);
                layerElement.Add(new XAttribute("ID", string.Format("{0}", layer.Id)));
                layerElement.Add(new XAttribute("SoilID", layer.Soil.Name));
                layerElement.Add(new XAttribute("TopLevel", layer.TopLevel));
            }
        }


        #region createOutput

        /// <summary>
        /// create a Geometry2DData from the dto
        /// </summary>
        /// <param name="dtoDocument"></param>
        /// <returns></returns>
        public override Geometry2DData CreateOutputObject(XDocument dtoDocument)
        {
            // A new object per call, so a document with no Boundary element yields a
            // Geometry2DData with no layers rather than null.
            Geometry2DData geometry2DData = new Geometry2DData();

            // Descendants() searches the whole tree, so Boundary elements are found at any depth
            // and in any namespace; the query is lazy and runs once, in the foreach below.
            var boundaryLineElements =
                dtoDocument.Descendants().Where(x => x.Name.LocalName == XmlElementBoundary);
                
            foreach (XElement boundaryLineElement in boundaryLineElements)
            {
                var layer = new Geometry2DLayer();
                // A Boundary without a Soilname attribute gets an empty string instead of null, so
                // later code can use soilName without a null check.
                if (boundaryLineElement.Attribute(XmlAttributeSoilname) != null)
                {
                    layer.soilName = DtoHelperServices.AttributeAs<string>(boundaryLineElement, XmlAttributeSoilname);
                }
                else
                {
                    layer.soilName = "";
                }
                // SurfacePoint elements are collected at any depth below this Boundary, in
                // document order, which becomes the point order of the line.
                var pointElements =
                    boundaryLineElement.Descendants().Where(x => x.Name.LocalName == XmlElementSurfacePoint);
                var boundaryLine = new Geometry2DBoundaryLine();
                // A Boundary with no SurfacePoint children still produces a layer, with an empty
                // boundary line.
                foreach (XElement pointElement in pointElements)
                {
                    var point = new Geometry2DPoint();
                    // Example: SurfacePoint XCoord="12.5" YCoord="3" becomes a point with X = 12.5
                    // and Z = 3.
                    point.X = DtoHelperServices.AttributeAs<double>(pointElement, XmlAttributeXCoord);
                    point.Z = DtoHelperServices.AttributeAs<double>(pointElement, XmlAttributeYCoord);
                    boundaryLine.Points.Add(point);
                }
                layer.boundaryLine = boundaryLine;
                // Layers are added in the order their Boundary elements appear in the document.
                geometry2DData.AddLayer(layer);
            }

            return geometry2DData;
        }


        #endregion



    }
}
