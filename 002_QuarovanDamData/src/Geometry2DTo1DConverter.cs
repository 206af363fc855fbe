using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Quarovan.Dam.Data.Assemblers;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Soilbase;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Exception for the Geometry2DTo1DConverter
    /// </summary>
    public class Geometry2DTo1DConverterException : ApplicationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Geometry2DTo1DConverterException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message.</param>
        public Geometry2DTo1DConverterException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Converts 2D geometries with soil inside to 1D soil profiles.
    /// </summary>
    public class Geometry2DTo1DConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Geometry2DTo1DConverter"/> class.
        /// </summary>
        public Geometry2DTo1DConverter(string soilGeometry2DName, SurfaceLine2 surfaceLine, Soil dikeEmbankmentMaterial, 
            Geotechnics.Soils.SoilList soilList)
        {
            // A zero offset means the geometry origin and the surface line origin are taken to be
            // the same point.
            SoilGeometry2DName = soilGeometry2DName;
            SurfaceLine = surfaceLine;
            DikeEmbankmentMaterial = dikeEmbankmentMaterial;
            SoilList = soilList;
            XOffsetSoilGeometry2DOrigin = 0.0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Geometry2DTo1DConverter"/> class.
        /// </summary>
        public Geometry2DTo1DConverter(string soilGeometry2DName, SurfaceLine2 surfaceLine, Soil dikeEmbankmentMaterial, 
            SoilbaseDB soilBaseDB, Geotechnics.Soils.SoilList soilList, double xOffsetSoilGeometry2DOrigin)
        {
            SoilGeometry2DName = soilGeometry2DName;
            SurfaceLine = surfaceLine;
            DikeEmbankmentMaterial = dikeEmbankmentMaterial;
            // The soilBaseDB argument is not stored; soils are only ever looked up through
            // SoilList.
            SoilList = soilList;
            XOffsetSoilGeometry2DOrigin = xOffsetSoilGeometry2DOrigin;
        }

        /// <summary>
        /// Gets or sets the soil geometry 2D name.
        /// </summary>
        public string SoilGeometry2DName { get; set; }

        /// <summary>
        /// Gets or sets the surface line.
        /// </summary>
        public SurfaceLine2 SurfaceLine { get; set; }

        /// <summary>
        /// Gets or sets the dike embankment material.
        /// </summary>
        public Soil DikeEmbankmentMaterial { get; set; }

        /// <summary>
        /// Gets or sets the soil list.
        /// </summary>
        private Geotechnics.Soils.SoilList SoilList { get; set; }

        /// <summary>
        /// Gets or sets the x offset of the soilgeometry - if positive, then soil geometry x=0 is to the right of surface line x=0.
        /// </summary>
        public double XOffsetSoilGeometry2DOrigin { get; set; }

        /// <summary>
        /// Convert a 2D geometry to a 1D profile at specified X.
        /// </summary>
        /// <param name="xCoordinate">The x coordinate to perform the calculation.</param>
        /// <returns>The calculated Soil Profile1D</returns>
        public SoilProfile1D Convert(double xCoordinate)
        {
            var sectionAssembler = new DAMMStabGeometry2DSectionAssembler();

            // The section is cut in geometry coordinates. With an offset of 10 and a surface-line
            // x of 25, the cut is at x = 35 in the geometry.
            var section = new Geometry2DSectionParameters
                              {
                                  SoilGeometry2DName = Path.GetFullPath(SoilGeometry2DName),
                                  XCoordinateSection = xCoordinate + XOffsetSoilGeometry2DOrigin
                              };

            XDocument input = sectionAssembler.CreateDataTransferObject(section);

            var inputXML = input.ToString();
            // Passed as null; the service agent is expected to allocate the builder and fill it
            // through the ref parameter.
            System.Text.StringBuilder outputXML = null;

            var serviceAgent = new StabilityServiceAgent();
            serviceAgent.ConvertGeometry2DTo1D(inputXML, ref outputXML);

            // If the agent leaves outputXML null, this line throws a NullReferenceException rather
            // than giving a conversion error.
            XDocument output = XDocument.Parse(outputXML.ToString());

            Geometry2DSectionParameters outputSection = sectionAssembler.CreateOutputObject(output);

            var soilProfile = outputSection.SoilProfile;
            
            // Must run before soils are assigned, so the added dike layer also gets its soil
            // looked up by name below.
            AddDikeMaterialIfSurfaceLineAboveGeometrySurface(ref soilProfile, xCoordinate);
            // This step throws if any layer name, including the added dike material, is missing
            // from SoilList.
            AssignSoilsFromSoilbaseToProfile(soilProfile);

            return soilProfile;
        }

        /// <summary>
        /// Method to save the input file for a section
        /// </summary>
        /// <param name="xCoordinate">xCoordinate</param>
        /// <param name="doc">doc</param>
        private void SaveXMLInputFile(double xCoordinate, XDocument doc)
        {
            var fileDirectory = "Geometry2DSectionParameters";
            // The file name includes the raw x value, so different x values give different files
            // and the same x overwrites the earlier file.
            var fileName = string.Format("Geometry2DSectionParameters_{0}_{1}.xml", Path.GetFileNameWithoutExtension(SoilGeometry2DName), xCoordinate);
            if (!Directory.Exists(fileDirectory))
            {
                Directory.CreateDirectory(fileDirectory);
            }

            doc.Save(Path.Combine(fileDirectory, fileName));
        }

        /// <summary>
        /// Method to add a Soil Layer at the top of the profile if the profile top is below the surface line
        /// </summary>
        /// <param name="soilProfile">soil profile</param>
        /// <param name="xCoordinate">x coordinate</param>
        private void AddDikeMaterialIfSurfaceLineAboveGeometrySurface(ref SoilProfile1D soilProfile, double xCoordinate)
        {
            // This uses the surface-line x with no offset, unlike the section cut above, which
            // used geometry coordinates.
            double surfaceLineZ = SurfaceLine.Geometry.GetZAtUnsortedX(xCoordinate);
            // Assumes Layers is ordered top-down and not empty; Layers[0] is taken to be the
            // highest layer.
            if (surfaceLineZ > soilProfile.Layers[0].TopLevel)
            {
                ThrowIfNoDikeMaterialAssigned();
                
                // add a new layer at the top
                var newLayer = new SoilLayer1D { Id = soilProfile.GetNewUniqueLayerId() };

                newLayer.Name = DikeEmbankmentMaterial.Name;
                // Only the top level is set; the new layer's bottom is implied by the old top
                // layer below it.
                newLayer.TopLevel = surfaceLineZ;
                // Inserting at index 0 keeps the layer list in top-down order.
                soilProfile.Layers.Insert(0, newLayer);
            }
        }

        /// <summary>
        /// Method to assign the soils from the soil list to the layers of the profile
        /// </summary>
        /// <param name="soilProfile">soil profile</param>
        private void AssignSoilsFromSoilbaseToProfile(SoilProfile1D soilProfile)
        {
            foreach (SoilLayer1D layer in soilProfile.Layers)
            {
                layer.Soil = SoilList.GetSoilByName(layer.Name);
                if (layer.Soil == null)
                {
                    throw new Geometry2DTo1DConverterException(string.Format("Soil material '{0}' belonging to layer '{1}' not available in soilmaterials", layer.Name, layer.Id));
                }

                // Soils missing from AquiferDictionary keep whatever IsAquifer value the layer
                // already had.
                if (SoilList.AquiferDictionary.ContainsKey(layer.Soil))
                {
                    layer.IsAquifer = SoilList.AquiferDictionary[layer.Soil];
                }
            }

            {
                var allAquifers = soilProfile.GetAquiferLayers();
                // Fallback so that every profile has at least one aquifer; downstream piping code
                // combines aquifer layers and needs one.
                if (allAquifers.Count == 0)
                {
                    // if no aquifer has default value, then set bottom layer to aquifer.
                    soilProfile.Layers.Last().IsAquifer = true;
                }
            }
        }

        /// <summary>
        /// This method throws exception if the dikeEmbankmentMaterial is not set
        /// This should happen when we have a multiple surfacelines (multiple polderlevel Map), then not all lines might have a dike embankment material
        /// </summary>
        private void ThrowIfNoDikeMaterialAssigned()
        {
            // Only checked when a layer must actually be added, so a missing material is fine
            // wherever the surface line does not rise above the geometry.
            if (DikeEmbankmentMaterial == null)
            {
                throw new Geometry2DTo1DConverterException(string.Format("No dikeEmbankmentmaterial assigned for surfaceline '{0}'", SurfaceLine.Name));
            }
        }
    }
}
