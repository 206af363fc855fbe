/*
 * Builds Geometry2DData for a location in two service round trips: first a stability project file
 * (.sti) is written, then that file is converted into 2D geometry data. CreateGeometry2DData calls
 * CreateGeometryFile, which fills a FailureMechanismeParamatersMStab from the location, soil
 * profile and surface line, serializes it to XML and hands it to
 * StabilityServiceAgent.CreateProjectFile. It throws if the .sti file does not exist afterwards.
 * The resulting file name goes to CreateGeometry2DDataFromGeometry2D, which wraps its full path in
 * a section DTO, sends it to the service and turns the returned XML back into objects. The XML
 * sent and received in the conversion step is also saved under fixed names in the current working
 * directory.
 */
using System.Text;
using System.IO;
using System.Xml.Linq;
using System.Linq;

using Quarovan.Dam.Data.Assemblers;

namespace Quarovan.Dam.Data
{
    public class Geometry2DDataCreator
    {
        public static Geometry2DData CreateGeometry2DDataFromGeometry2D(string filename)
        {
            DAMMStabGeometry2DSectionAssembler modelAssembler = new DAMMStabGeometry2DSectionAssembler();
            Geometry2DSectionParameters param = new Geometry2DSectionParameters();
            param.SoilGeometry2DName = Path.GetFullPath(filename);
            param.XCoordinateSection = 0;
            XDocument xmldoc = modelAssembler.CreateDataTransferObject(param);
            // The service receives this string form; the XDocument itself is saved under a fixed
            // relative name, so each call replaces the previous copy.
            string strXmlOutput = xmldoc.ToString();
            // save doc to disk
            xmldoc.Save("Geometry2DDataInput.xml");

            // Execute service
            StringBuilder geometry2DDataOutput = null;
            // The output builder starts null and is filled only through the ref parameter; if the
            // service leaves it null, ToString on the parse line throws NullReferenceException.
            StabilityServiceAgent serviceAgent = new StabilityServiceAgent();
            serviceAgent.CreateGeometry2DDataFromGeometry2D(strXmlOutput, ref geometry2DDataOutput);
            // XDocument.Parse throws XmlException when the returned text is not well-formed XML.
            XDocument output = XDocument.Parse(geometry2DDataOutput.ToString());
            // save doc to disk
            output.Save("Geometry2DDataOutput.xml");

            // Deserialize Geometry2DData
            DAMMStabGeometry2DDataAssembler calculationOutputAssembler = new DAMMStabGeometry2DDataAssembler();
            Geometry2DData result = calculationOutputAssembler.CreateOutputObject(output);
            return result;
        }

        /// <summary>
        /// Exceptions from writing the project file propagate before any conversion is attempted;
        /// the .sti file and its .xml input stay in geometryDirectory.
        /// </summary>
        public static Geometry2DData CreateGeometry2DData(Location location, SoilGeometryProbability soilProfileProbability, Quarovan.Geotechnics.SurfaceLines.SurfaceLine2 surfaceLine, string geometryDirectory)
        {
            string geometryFilename;
            CreateGeometryFile(location, soilProfileProbability, surfaceLine, geometryDirectory, out geometryFilename);

            return CreateGeometry2DDataFromGeometry2D(geometryFilename);
        }

        private static void CreateGeometryFile(Location location, SoilGeometryProbability soilProfileProbability, Quarovan.Geotechnics.SurfaceLines.SurfaceLine2 surfaceLine, string geometryDirectory, out string geometryFilename)
        {
            // The base name comes from the location name, the "PL" marker and the soil geometry
            // name; the .sti extension and the directory are added afterwards.
            geometryFilename = StabilityCalculator.DetermineCalculationFilename(location.Name, "PL", soilProfileProbability.SoilGeometryName, -1);
            geometryFilename = geometryFilename + ".sti";
            geometryFilename = Path.Combine(geometryDirectory, geometryFilename);

            // Stays null when the probability has no 2D geometry name; otherwise it is resolved
            // against the project map and the location's 2D folder, e.g. "C:\p", "geo" and "a.sti"
            // give "C:\p\geo\a.sti". If a later part is rooted, Path.Combine drops the parts
            // before it.
            string soilGeometry2DFilename = null;
            if (soilProfileProbability.SoilGeometry2DName != null)
            {
                soilGeometry2DFilename = Path.GetFullPath(Path.Combine(DamProject.ProjectMap, Path.Combine(location.MapForSoilGeometries2D, soilProfileProbability.SoilGeometry2DName)));
            }
            SoilGeometry soilGeometry = new SoilGeometry(soilProfileProbability.SoilProfile, soilProfileProbability.SoilGeometry2DName);

            FailureMechanismeParamatersMStab failureMechanismeParametersMStab = new FailureMechanismeParamatersMStab();

            // A single straight line from the first to the last surface-line point, using their X
            // and Z; the cast needs Geometry to be a GeometryPointString, and First or Last throw
            // InvalidOperationException when there are no points.
            PLLines pLLines = new PLLines();
            PLLine pLLine = new PLLine();
            var points = ((Quarovan.Geometry.GeometryPointString)surfaceLine.Geometry).Points;
            pLLine.Points.Add(new PLLinePoint(points.First().X, points.First().Z));
            pLLine.Points.Add(new PLLinePoint(points.Last().X, points.Last().Z));

            // All four line types share one PLLine instance, so changing the points of one changes
            // them all.
            pLLines.Lines[PLLineType.PL1] = pLLine;
            pLLines.Lines[PLLineType.PL2] = pLLine;
            pLLines.Lines[PLLineType.PL3] = pLLine;
            pLLines.Lines[PLLineType.PL4] = pLLine;

            failureMechanismeParametersMStab.Location = location;
            failureMechanismeParametersMStab.PLLines = pLLines;
            failureMechanismeParametersMStab.SoilProfile = soilGeometry.SoilProfile;
            failureMechanismeParametersMStab.MStabParameters.GeometryCreationOptions.SoilGeometryType = soilGeometry.SoilGeometryType;
            failureMechanismeParametersMStab.MStabParameters.GeometryCreationOptions.SoilGeometry2DFilename = soilGeometry2DFilename;
            failureMechanismeParametersMStab.MStabParameters.GeometryCreationOptions.MaterialForDike = location.DikeEmbankmentMaterial;
            failureMechanismeParametersMStab.MStabParameters.GeometryCreationOptions.MaterialForShoulder = location.ShoulderEmbankmentMaterial;
            // The origin is negated: an XSoilGeometry2DOrigin of 12.5 gives an offset of -12.5.
            failureMechanismeParametersMStab.MStabParameters.GeometryCreationOptions.XOffsetSoilGeometry2DOrigin = -location.XSoilGeometry2DOrigin;
            failureMechanismeParametersMStab.MStabParameters.SoilDatabaseName = location.SoildatabaseName;
            failureMechanismeParametersMStab.MStabParameters.Model = MStabModelType.Bishop;
            // This is the .sti path the service is expected to write, and it is checked for
            // existence below.
            failureMechanismeParametersMStab.MStabParameters.ProjectFileName = geometryFilename;
            failureMechanismeParametersMStab.SurfaceLine = surfaceLine;

            DamMStabAssembler damMStabAssembler = new DamMStabAssembler();
            XDocument inputDoc = damMStabAssembler.CreateDataTransferObject(failureMechanismeParametersMStab);
            // The input XML is saved beside the project file as "<name>.sti.xml".
            inputDoc.Save(geometryFilename + ".xml");

            StabilityServiceAgent serviceAgent = new StabilityServiceAgent();
            // No result is read from this call; success is judged only by whether the file exists.
            serviceAgent.CreateProjectFile(inputDoc.ToString());

            if (!File.Exists(geometryFilename))
            {
                throw new DamFailureMechanismeCalculatorException("Geometry file (sti) is not created.");
            }
        }
    }
}
