// Stand-in for the native GEF converter DGSGEF.dll, which cannot be had: the entry points that
// Quarovan.Geotechnics.IO.DGSGEFInterface calls, done in managed code. It reads a GEF file (header lines
// "#KEY= values" up to "#EOH=", then the data records) and writes the cone penetration test or boring as
// XML in the namespaces of the CPTDefinition and BoringDefinition classes, with the prefix "tns".
// Cone penetration tests: penetration length (quantity 1, or the corrected depth 11) in m, cone resistance
// (2), local friction (3) and pore pressure (6) in MPa, friction number (4) in %; level = #ZID - depth.
// Borings: upper and lower depth (quantities 1 and 2) and the first quoted text of a record as soil name.
// Return codes as the native library's: 0 none, 4 invalid input, 8 output buffer too small.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

public static class DGSGEF
{
    private const int ErrorNone = 0;
    private const int ErrorInvalidInputData = 4;
    private const int ErrorOutputBufferTooSmall = 8;
    private const double DefaultVoid = 9.87E+08;
    private const string CptNamespace = "http://quarovan.nl/2008/CPTDefinition";
    private const string BoringNamespace = "http://geotechnics.example/2008/BoringDefinition";

    private static string lastError = "";

    public static int DllGetVersion(out int buildNumber)
    {
        buildNumber = 1;
        return ErrorNone;
    }

    public static int GetErrorMessage(StringBuilder message, ref int bufferSize)
    {
        return Output(lastError, message, ref bufferSize);
    }

    public static int ConvertCPTGefFileToXMLAsString(string fileName, StringBuilder outputXml, ref int bufferSize)
    {
        return Convert(ReadFile(fileName), false, outputXml, ref bufferSize);
    }

    public static int ConvertCPTGefAsStringToXMLAsString(string input, StringBuilder outputXml, ref int bufferSize)
    {
        return Convert(input, false, outputXml, ref bufferSize);
    }

    public static int ConvertBoringGefFileToXMLAsString(string fileName, StringBuilder outputXml, ref int bufferSize)
    {
        return Convert(ReadFile(fileName), true, outputXml, ref bufferSize);
    }

    public static int ConvertBoringGefAsStringToXMLAsString(string input, StringBuilder outputXml, ref int bufferSize)
    {
        return Convert(input, true, outputXml, ref bufferSize);
    }

    private static string ReadFile(string fileName)
    {
        try
        {
            return File.ReadAllText(fileName);
        }
        catch (Exception e)
        {
            lastError = e.Message;
            return null;
        }
    }

    private static int Output(string text, StringBuilder output, ref int bufferSize)
    {
        if (text.Length >= bufferSize)
        {
            bufferSize = text.Length + 1;
            return ErrorOutputBufferTooSmall;
        }
        output.Clear().Append(text);
        bufferSize = text.Length;
        return ErrorNone;
    }

    private static int Convert(string input, bool boring, StringBuilder outputXml, ref int bufferSize)
    {
        if (input == null)
        {
            return ErrorInvalidInputData;
        }
        try
        {
            var gef = new GefFile(input);
            lastError = "";
            return Output(boring ? gef.BoringXml() : gef.CptXml(), outputXml, ref bufferSize);
        }
        catch (FormatException e)
        {
            lastError = e.Message;
            return ErrorInvalidInputData;
        }
    }

    private class GefFile
    {
        private readonly Dictionary<string, List<string[]>> header = new Dictionary<string, List<string[]>>();
        private readonly Dictionary<int, int> columnOfQuantity = new Dictionary<int, int>();
        private readonly Dictionary<int, double> voidOfColumn = new Dictionary<int, double>();
        private readonly List<double[]> records = new List<double[]>();
        private readonly List<string> recordTexts = new List<string>();

        public GefFile(string text)
        {
            var lines = text.Replace("\r", "").Split('\n');
            int i = 0;
            for (; i < lines.Length; i++)
            {
                var line = lines[i].Trim();
                if (!line.StartsWith("#"))
                {
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq < 0)
                {
                    throw new FormatException("Header line without '=': " + line);
                }
                var key = line.Substring(1, eq - 1).Trim().ToUpperInvariant();
                if (key == "EOH")
                {
                    i++;
                    break;
                }
                var values = line.Substring(eq + 1).Split(',').Select(v => v.Trim()).ToArray();
                if (!header.ContainsKey(key))
                {
                    header[key] = new List<string[]>();
                }
                header[key].Add(values);
            }
            if (!header.ContainsKey("GEFID"))
            {
                throw new FormatException("No GEF file: #GEFID is missing.");
            }
            foreach (var info in Values("COLUMNINFO"))
            {
                columnOfQuantity[(int) Number(info, 3)] = (int) Number(info, 0) - 1;
            }
            foreach (var columnVoid in Values("COLUMNVOID"))
            {
                voidOfColumn[(int) Number(columnVoid, 0) - 1] = Number(columnVoid, 1);
            }
            string separator = Value("COLUMNSEPARATOR", 0, null);
            string recordSeparator = Value("RECORDSEPARATOR", 0, null);
            int columns = (int) Number(Values("COLUMN").FirstOrDefault() ?? new[] {"0"}, 0);
            for (; i < lines.Length; i++)
            {
                var line = lines[i].Trim();
                if (recordSeparator != null && line.EndsWith(recordSeparator))
                {
                    line = line.Substring(0, line.Length - recordSeparator.Length).Trim();
                }
                if (line.Length == 0)
                {
                    continue;
                }
                int quote = line.IndexOf('\'');
                string numbers = quote >= 0 ? line.Substring(0, quote) : line;
                var fields = (separator != null ? numbers.Split(separator[0]) : numbers.Split((char[]) null))
                             .Select(f => f.Trim()).Where(f => f.Length > 0).ToArray();
                if (fields.Length < columns)
                {
                    throw new FormatException("Record with too few columns: " + lines[i]);
                }
                records.Add(fields.Take(columns).Select(f => Number(new[] {f}, 0)).ToArray());
                recordTexts.Add(quote >= 0 ? line.Substring(quote + 1).Split('\'')[0].Trim() : "");
            }
        }

        public string CptXml()
        {
            int depthColumn = Column(11) >= 0 ? Column(11) : Column(1);
            int qcColumn = Column(2);
            if (depthColumn < 0 || qcColumn < 0)
            {
                throw new FormatException("A cone penetration test needs the columns of penetration length and cone resistance.");
            }
            double groundLevel = Number(Value("ZID", 1, "0"));
            return Write(CptNamespace, "CPT", w =>
            {
                w.WriteAttributeString("Name", Value("TESTID", 0, ""));
                w.WriteAttributeString("Projectname", Value("PROJECTID", 1, Value("PROJECTID", 0, "")));
                WriteNumber(w, "XWorld", Number(Value("XYID", 1, "0")));
                WriteNumber(w, "YWorld", Number(Value("XYID", 2, "0")));
                WriteNumber(w, "GroundLevel", groundLevel);
                w.WriteAttributeString("LevelType", "NAP");
                w.WriteAttributeString("XYCoordinateSystem", "RD");
                var preExcavation = Values("MEASUREMENTVAR").FirstOrDefault(v => v[0] == "13");
                if (preExcavation != null)
                {
                    WriteNumber(w, "PreExcavation", Number(preExcavation, 1));
                }
                foreach (var entity in new[] {"LevelVoid", "qcVoid", "FrictionVoid", "WaterPressureVoid", "FrictionNumberVoid"})
                {
                    WriteNumber(w, entity, DefaultVoid);
                }
                w.WriteStartElement("MeasuredData", CptNamespace);
                foreach (var record in records)
                {
                    w.WriteStartElement("Datarow", CptNamespace);
                    double depth = Field(record, depthColumn);
                    WriteNumber(w, "Level", depth == DefaultVoid ? DefaultVoid : groundLevel - depth);
                    WriteNumber(w, "qc", Field(record, qcColumn));
                    WriteField(w, "friction", record, Column(3));
                    WriteField(w, "WaterPressure", record, Column(6));
                    WriteField(w, "FrictionNumber", record, Column(4));
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteStartElement("AvailibleEntities", CptNamespace);
                WriteEntities(w, CptNamespace, "AvailibleEntity", new[] {4, 3, 6}, new[] {"Friction", "LocalFriction", "PorePressure"});
                w.WriteEndElement();
            });
        }

        public string BoringXml()
        {
            int topColumn = Column(1);
            int bottomColumn = Column(2);
            if (topColumn < 0 || bottomColumn < 0)
            {
                throw new FormatException("A boring needs the columns of upper and lower depth.");
            }
            double groundLevel = Number(Value("ZID", 1, "0"));
            return Write(BoringNamespace, "Boring", w =>
            {
                w.WriteAttributeString("Name", Value("TESTID", 0, ""));
                WriteNumber(w, "Xworld", Number(Value("XYID", 1, "0")));
                WriteNumber(w, "Yworld", Number(Value("XYID", 2, "0")));
                WriteNumber(w, "GroundLevel", groundLevel);
                w.WriteAttributeString("XYCoordinateSystem", "RD");
                foreach (var entity in new[] {"TopVoid", "BottomVoid", "MedianVoid", "GammaSatVoid", "GammaUnsatVoid"})
                {
                    WriteNumber(w, entity, DefaultVoid);
                }
                w.WriteStartElement("MeasuredData", BoringNamespace);
                for (int r = 0; r < records.Count; r++)
                {
                    w.WriteStartElement("Datarow", BoringNamespace);
                    double top = Field(records[r], topColumn), bottom = Field(records[r], bottomColumn);
                    WriteNumber(w, "TopLevel", top == DefaultVoid ? DefaultVoid : groundLevel - top);
                    WriteNumber(w, "BottomLevel", bottom == DefaultVoid ? DefaultVoid : groundLevel - bottom);
                    w.WriteAttributeString("SoilName", recordTexts[r]);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteStartElement("AvailableEntities", BoringNamespace);
                w.WriteEndElement();
            });
        }

        private static string Write(string nameSpace, string root, Action<XmlWriter> content)
        {
            var text = new StringBuilder();
            using (var w = XmlWriter.Create(text, new XmlWriterSettings {OmitXmlDeclaration = true}))
            {
                w.WriteStartElement("tns", root, nameSpace);
                content(w);
                w.WriteEndElement();
            }
            return text.ToString();
        }

        private void WriteEntities(XmlWriter w, string nameSpace, string element, int[] quantities, string[] names)
        {
            for (int q = 0; q < quantities.Length; q++)
            {
                if (Column(quantities[q]) >= 0)
                {
                    w.WriteStartElement(element, nameSpace);
                    w.WriteAttributeString("Value", names[q]);
                    w.WriteEndElement();
                }
            }
        }

        /// <summary>A missing or void value is written as the void of the entity.</summary>
        private void WriteField(XmlWriter w, string name, double[] record, int column)
        {
            if (column >= 0)
            {
                WriteNumber(w, name, Field(record, column));
            }
        }

        private double Field(double[] record, int column)
        {
            double value = column < record.Length ? record[column] : DefaultVoid;
            return voidOfColumn.TryGetValue(column, out double columnVoid) && value == columnVoid ? DefaultVoid : value;
        }

        private static void WriteNumber(XmlWriter w, string name, double value)
        {
            w.WriteAttributeString(name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        private int Column(int quantity)
        {
            return columnOfQuantity.TryGetValue(quantity, out int column) ? column : -1;
        }

        private IEnumerable<string[]> Values(string key)
        {
            return header.TryGetValue(key, out var values) ? values : Enumerable.Empty<string[]>();
        }

        private string Value(string key, int index, string fallback)
        {
            var values = Values(key).FirstOrDefault();
            return values != null && index < values.Length && values[index].Length > 0 ? values[index] : fallback;
        }

        private static double Number(string[] values, int index)
        {
            if (index >= values.Length || !double.TryParse(values[index], NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
            {
                throw new FormatException("Not a number: " + string.Join(",", values));
            }
            return value;
        }

        private static double Number(string value)
        {
            return Number(new[] {value}, 0);
        }
    }
}
