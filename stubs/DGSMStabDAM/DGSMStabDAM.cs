// Stand-in for the native stability library DGSMStabDAM.dll, which cannot be had: the entry points that
// Quarovan.Dam.Data.DGSMStabDAMInterface calls, in managed code. It cuts the 1D profile at an x out of a
// 2D geometry file (the D-Serie geometry that Quarovan.Geotechnics.IO reads, the 1D profile of
// Quarovan.Geotechnics' 2D profile). It creates a stability project as the input file of the stand-in of
// the stability program (stubs/DGeoStability). It grants no licence (type 0), and it refuses what no part
// of the project does: the boundaries of a 2D geometry, the critical piping length.
// Return codes as the native library's: 0 none, 4 invalid input, 8 output buffer too small.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Quarovan.Geotechnics.IO.Importers;

public static class DGSMStabDAM
{
    private const int ErrorNone = 0;
    private const int ErrorInvalidInputData = 4;
    private const int ErrorOutputBufferTooSmall = 8;
    private const string ProfileNamespace = "http://quarovan.nl/2008/ProfileDefinition";

    private static string lastError = "";

    /// <summary>The types of surface line points that the stability program knows; other points are plain.</summary>
    private static readonly string[] ProgramPointTypes =
    {
        "SurfaceLevelOutside", "DikeToeAtRiver", "DikeTopAtRiver", "DikeTopAtPolder", "ShoulderBaseInside", "ShoulderTopInside",
        "DikeToeAtPolder", "DitchDikeSide", "BottomDitchDikeSide", "BottomDitchPolderSide", "DitchPolderSide", "SurfaceLevelInside"
    };

    public static int GetDamLicenseType() => 0;

    public static int GetDamLiveLicenseType() => 0;

    public static int DllGetVersion(out int buildNumber)
    {
        buildNumber = 1;
        return ErrorNone;
    }

    public static string GetDescription() => "Stand-in of the stability library: 2D geometry to 1D profile";

    /// <summary>The last error; a buffer smaller than the message is reported with the size needed.</summary>
    public static int GetErrorMessage(StringBuilder message, ref int bufferSize)
    {
        return Write(lastError, message, ref bufferSize);
    }

    /// <summary>
    /// Writes the project that the input document (DamMStabDoc) describes to the project file it names,
    /// as the stand-in of the stability program reads it: model, polder level and dike material, the
    /// surface line's typed points, the PL-lines that have points, the 1D profile (or the 2D geometry
    /// file) and the soils.
    /// </summary>
    public static int CreateMStabProject(string inputXmlString)
    {
        try
        {
            var root = XDocument.Parse(inputXmlString).Root;
            XElement First(string name) => root.Descendants().FirstOrDefault(e => e.Name.LocalName == name);
            IEnumerable<XElement> Children(XElement parent, string name) =>
                parent?.Elements().Where(e => e.Name.LocalName == name) ?? Enumerable.Empty<XElement>();
            XElement Point(XElement point, params object[] content) => new XElement("Point",
                new XAttribute("X", (double)point.Attribute("XCoord")), new XAttribute("Z", (double)point.Attribute("YCoord")), content);

            var input = First("DamMStabInput");
            var projectFile = (string)input?.Attribute("ProjectFileName");
            if (string.IsNullOrEmpty(projectFile))
            {
                return Fail("The input names no project file");
            }
            var material = (string)input.Attribute("MaterialForDike");
            var project = new XElement("DamMStabDoc",
                new XElement("Input", new XAttribute("StabilityProjectFilename", projectFile),
                    new XAttribute("Model", (string)input.Attribute("Model") ?? "Bishop"),
                    new XAttribute("PolderLevel", (double?)input.Attribute("PolderLevel") ?? 0.0),
                    material != null ? new XAttribute("DikeEmbankmentMaterial", material) : null),
                new XElement("SurfaceLine", Children(First("SurfaceLine"), "SurfacePoint").Select(p => Point(p, new XAttribute("Type",
                    Children(First("CharacteristicPoints"), "CharacteristicPoint").Where(c => (double)c.Attribute("XCoord") == (double)p.Attribute("XCoord") &&
                        (double)c.Attribute("YCoord") == (double)p.Attribute("YCoord")).Select(c => (string)c.Attribute("Type"))
                        .FirstOrDefault(ProgramPointTypes.Contains) ?? "None")))),
                new XElement("PlLines", Children(First("PLLines"), "PLLine").Where(l => l.Elements().Any())
                    .Select(l => new XElement("PlLine", new XAttribute("Type", "Pl" + ((string)l.Attribute("PLLineType")).Substring(2)),
                        l.Elements().Select(p => Point(p))))),
                new XElement("Soils", Children(First("Soils"), "Soil").Select(soil => new XElement("Soil", soil.Attributes()))));

            var geometry2D = (string)input.Attribute("SoilGeometry2DFilename");
            var profile = First("Profile");
            if (geometry2D != null)
            {
                project.Add(new XElement("SoilProfile2D", new XAttribute("FileName", geometry2D)));
            }
            else if (profile != null)
            {
                project.Add(new XElement("SoilProfile1D", new XAttribute("Name", (string)profile.Attribute("Name") ?? ""),
                    new XAttribute("BottomLevel", (double)profile.Attribute("BottomLevel")),
                    profile.Descendants().Where(e => e.Name.LocalName == "Layer").Select((layer, i) => new XElement("Layer",
                        new XAttribute("Name", "L" + (i + 1)), new XAttribute("Soil", (string)layer.Attribute("SoilID")),
                        new XAttribute("TopLevel", (double)layer.Attribute("TopLevel")),
                        new XAttribute("IsAquifer", (bool?)layer.Attribute("IsAquifer") ?? false)))));
            }
            else
            {
                return Fail("The input has no soil profile");
            }
            new XDocument(project).Save(projectFile);
            return ErrorNone;
        }
        catch (Exception e)
        {
            return Fail(e.Message);
        }
    }

    public static int CreateGeometry2DData(string inputXml, StringBuilder outputXml, ref int bufferSize)
    {
        return Fail("The stand-in of the stability library gives no boundaries of a 2D geometry");
    }

    /// <summary>No critical piping length (NaN): the stand-in does not calculate it.</summary>
    public static double CalculatePipingLength(int pointCount, double[] x, double[] z)
    {
        lastError = "The stand-in of the stability library calculates no piping length";
        return double.NaN;
    }

    /// <summary>
    /// Reads the section input (geometry file name and x) of the document and answers the document
    /// with the 1D profile at that x: its layers (id, soil name, top level) from top to bottom.
    /// </summary>
    public static int ConvertGeometry2DTo1D(string inputXml, StringBuilder outputXml, ref int bufferSize)
    {
        try
        {
            var document = XDocument.Parse(inputXml);
            var section = document.Descendants().First(e => e.Name.LocalName == "Geometry2DSectionInput");
            var fileName = (string)section.Attribute("SoilGeometry2DFilename");
            var x = XmlConvert.ToDouble((string)section.Attribute("XCoordinateSection"));
            var profile2D = new SoilProfile2DFromDSerieFileImporter().ConvertToSoilProfile2D(fileName);
            if (profile2D == null)
            {
                return Fail("The geometry file " + fileName + " does not exist");
            }
            var profile = profile2D.GetSoilProfile1D(x);
            if (profile.Layers.Count == 0)
            {
                return Fail("The geometry file " + fileName + " has no layers at x = " + x);
            }
            XNamespace ns = document.Root.Name.Namespace;
            XNamespace profileNs = ProfileNamespace;
            var profileElement = new XElement(ns + "Profile",
                new XAttribute("Name", profile.Name),
                new XAttribute("XCoordinate", x),
                new XAttribute("YCoordinate", 0.0),
                new XAttribute("PhreaticLevel", profile.PhreaticLevel),
                new XAttribute("HasPhreaticLevel", profile.HasPhreaticLevel),
                new XAttribute("BottomLevel", profile.BottomLevel),
                new XElement(profileNs + "Layers", profile.Layers.Select((layer, i) => new XElement(profileNs + "Layer",
                    new XAttribute("ID", "L" + (i + 1)),
                    new XAttribute("SoilID", layer.Soil.Name),
                    new XAttribute("TopLevel", layer.TopLevel)))));
            var output = new XElement(document.Root.Name, new XAttribute(XNamespace.Xmlns + "tnsa", ProfileNamespace), section, profileElement);
            return Write(output.ToString(), outputXml, ref bufferSize);
        }
        catch (Exception e)
        {
            return Fail(e.Message);
        }
    }

    private static int Fail(string message)
    {
        lastError = message;
        return ErrorInvalidInputData;
    }

    private static int Write(string text, StringBuilder output, ref int bufferSize)
    {
        if (text.Length + 1 > bufferSize)
        {
            bufferSize = text.Length + 1;
            return ErrorOutputBufferTooSmall;
        }
        output.Clear().Append(text);
        return ErrorNone;
    }
}
