// Stand-in for DDAMStiWriter.exe, the converter that turns the input document of the external
// stability program (written by 005's MStabXmlDoc) into that program's input file. Called as
// DDAMStiWriter.exe /f "<name>.sti.xml"; it checks the document (a surface line of at least two
// points, and a 1D profile whose layers' soils are listed, or a 2D geometry file) and writes
// "<name>.sti" next to it. The .sti it writes is the checked document itself, which the
// DGeoStability stand-in reads. A document it cannot convert gives a message on the error output,
// exit code 1 and no .sti.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace DDAMStiWriter
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var index = Array.IndexOf(args, "/f");
            if (index < 0 || index + 1 >= args.Length)
            {
                Console.Error.WriteLine("Usage: DDAMStiWriter /f <input xml file>");
                return 1;
            }
            var xmlFile = args[index + 1];
            try
            {
                var document = XDocument.Load(xmlFile);
                var error = Check(document.Root);
                if (error != null)
                {
                    Console.Error.WriteLine(xmlFile + ": " + error);
                    return 1;
                }
                var stiFile = xmlFile.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) ? xmlFile.Substring(0, xmlFile.Length - 4) : xmlFile + ".sti";
                document.Save(stiFile);
                Console.WriteLine("Written: " + stiFile);
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(xmlFile + ": " + e.Message);
                return 1;
            }
        }

        private static string Check(XElement root)
        {
            if (root == null || root.Name != "DamMStabDoc" || root.Element("Input") == null)
            {
                return "not a stability input document";
            }
            if (root.Element("SurfaceLine")?.Elements("Point").Count() < 2)
            {
                return "the surface line has less than two points";
            }
            var profile2D = root.Element("SoilProfile2D");
            if (profile2D != null)
            {
                return File.Exists((string) profile2D.Attribute("FileName")) ? null : "the 2D geometry file is not found: " + (string) profile2D.Attribute("FileName");
            }
            var layers = root.Element("SoilProfile1D")?.Elements("Layer").ToList();
            if (layers == null || layers.Count == 0)
            {
                return "no soil profile";
            }
            var soils = root.Element("Soils")?.Elements("Soil").Select(s => (string) s.Attribute("Name")).ToList();
            var missing = layers.Select(l => (string) l.Attribute("Soil")).FirstOrDefault(s => soils == null || !soils.Contains(s));
            return missing == null ? null : $"soil '{missing}' of the profile is not defined";
        }
    }
}
