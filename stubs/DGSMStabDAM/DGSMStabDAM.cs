// Stand-in for the native stability library DGSMStabDAM.dll, which cannot be had: the entry points that
// Quarovan.Dam.Data.DGSMStabDAMInterface calls, in managed code. It cuts the 1D profile at an x out of a
// 2D geometry file (the D-Serie geometry that Quarovan.Geotechnics.IO reads, the 1D profile of
// Quarovan.Geotechnics' 2D profile). It grants no licence (type 0), and it refuses what no part of the
// project does: creating stability projects, the boundaries of a 2D geometry, the critical piping length.
// Return codes as the native library's: 0 none, 4 invalid input, 8 output buffer too small.
using System;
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

    public static int CreateMStabProject(string inputXmlString)
    {
        return Fail("The stand-in of the stability library creates no stability projects");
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
