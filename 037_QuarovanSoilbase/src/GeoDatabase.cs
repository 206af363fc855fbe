/*
 * Reads a geotechnical database into soils, 1D and 2D soil profiles, cone penetration tests and
 * borings. The file extension decides whether an Access file is read through OleDb or a Firebird
 * file through the Firebird client. One connection is opened by whichever read method first finds
 * it null, and it is reused until Close or Dispose. Materials are loaded once into a dictionary
 * keyed by material number, together with an aquifer flag per soil and a map from original to
 * renamed soil names, and the profile readers resolve their layers through these. Text blobs are
 * split into lines and passed to a D-Series converter or GEF importers, whose results then take
 * their name, description and coordinates from the row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Text;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.ConePenetrationTest;
using Quarovan.Geotechnics.IO;
using Quarovan.Geotechnics.IO.Importers;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.IO;
using FirebirdSql.Data.FirebirdClient;
using DefaultClassFactory = Quarovan.Standard.DefaultClassFactory;
using SoilProfileFromDSerieConverter = Quarovan.Geotechnics.IO.Importers.SoilProfile2DFromDSerieStringsConverter;

namespace Quarovan.Soilbase
{
    /// <summary>
    /// Factory and FileName are inherited from Importer; every constructor sets the factory because
    /// ReadSoilDictionary creates each soil through it.
    /// </summary>
    public class GeoDatabase : Importer, IDisposable
    {
        /// <summary>
        /// Aquifer flag per soil, filled by ReadSoilDictionary. A key can be a soil from the
        /// caller's list rather than one read here (the renamed "Undetermined" case).
        /// </summary>
        private Dictionary<Soil, bool> aquiferDictionary;
        private IDbConnection connection;
        /// <summary>
        /// Maps a material's database name to the soil renamed to stay unique against the caller's
        /// list. It is filled only when soils are not reused, and it is handed to the 2D converter
        /// and the boring importer.
        /// </summary>
        private Dictionary<string, Soil> originalSoilNamesDictionary;
        /// <summary>
        /// When true, materials keep their database names and are not checked against the caller's
        /// soil list for clashes.
        /// </summary>
        private bool reUseSoils;
        private Dictionary<int, SoilSegment> segmentDictionary;
        /// <summary>
        /// Material number (MA_NR) to soil. Null means materials have not been read yet, and that
        /// is what makes the read methods call ReadSoilDictionary.
        /// </summary>
        private Dictionary<int, Soil> soilDictionary;
        /// <summary>
        /// Host name used only in the Firebird connection string.
        /// </summary>
        private string server = "localhost";

        public GeoDatabase()
        {
            Factory = new DefaultClassFactory();
        }

        public GeoDatabase(string path)
        {
            Factory = new DefaultClassFactory();
            FileName = path;
        }

        public GeoDatabase(string path, string server)
        {
            Factory = new DefaultClassFactory();
            this.server = server;
            FileName = path;
        }

        public string Path { get { return FileName; } }

        public string Server { get { return server; } }

        public bool ReUseSoils { get { return reUseSoils; } set { reUseSoils = value; } }

        /// <summary>
        /// DatabaseType throws for an unknown extension before any connection object is made. Both
        /// of its possible results assign a connection, so the Open call below always has one.
        /// </summary>
        public void Open()
        {
            switch (DatabaseType)
            {
                case GeoDatabaseType.Access:
                    // The builder fails first where OleDb is missing (Mono), before a connection
                    // exists whose finalizer would throw on the finalizer thread.
                    connection = new OleDbConnection(new OleDbConnectionStringBuilder(ConnectionString).ConnectionString);
                    break;
                case GeoDatabaseType.Firebird:
                    connection = new FbConnection(ConnectionString);
                    break;
            }
            connection.Open();
        }

        /// <summary>
        /// Setting the field to null makes the next read method reopen through its own null check.
        /// </summary>
        public void Close()
        {
            if (connection != null)
            {
                connection.Close();
                connection = null;
            }
        }

        /// <summary>
        /// Each ODGEOMETRIES row becomes one profile whose layers come from ReadSoilProfileLayers.
        /// That method may append new soils to soilList, so the caller's list grows as a side
        /// effect.
        /// </summary>
        public List<SoilProfile1D> ReadSoilProfiles(List<Soil> soilList)
        {
            if (connection == null)
            {
                Open();
            }

            if (soilDictionary == null)
            {
                ReadSoilDictionary(soilList);
            }

            List<SoilProfile1D> soilProfiles = new List<SoilProfile1D>();

            IDataReader reader = GetDataReader("select OD_NR, OD_NAME, OD_RDX, OD_RDY, OD_GEOL_ZONE, OD_CHANCE_OCCUR from ODGEOMETRIES");
            while (reader.Read())
            {
                SoilProfile1D soilProfile = new SoilProfile1D();
                // This number is the key used to look up the profile's rows in ODGEOLAYERS.
                var nr = reader.GetInt32(0);
                soilProfile.Name = reader.GetString(1).Trim();
                soilProfile.X = reader.GetDouble(2);
                soilProfile.Y = reader.GetDouble(3);

                soilProfile.ProbabilityOfOccurrence = reader.GetDouble(5);
                ReadSoilProfileLayers(soilProfile, nr, soilList);
                soilProfiles.Add(soilProfile);
            }
            reader.Close();

            return soilProfiles;
        }

        /// <summary>
        /// Returns a new list of the stored segments, or an empty list while segmentDictionary is
        /// null.
        /// </summary>
        public List<SoilSegment> ReadSegments()
        {
            var list = new List<SoilSegment>();
            if (segmentDictionary != null)
            {
                list.AddRange(segmentDictionary.Values);
            }
            return list;
        }

        /// <summary>
        /// Each SUBPROJECTS row carries its geometry as D-Series text in the SP_GEO blob. The
        /// converter resolves soil names against soilList and the renamed-name map. Rows for which
        /// the converter yields no profile are skipped.
        /// </summary>
        public List<SoilProfile2D> ReadSoilProfiles2D(List<Soil> soilList)
        {
            if (connection == null)
            {
                Open();
            }

            if (soilDictionary == null)
            {
                ReadSoilDictionary(soilList);
            }

            List<SoilProfile2D> soilProfiles = new List<SoilProfile2D>();

            IDataReader reader = GetDataReader("select SP_NR, SP_NAME, SP_DESCR, SP_RDX1, SP_RDY1, SP_RDX2, SP_RDY2, SP_GEO from SUBPROJECTS");
            while (reader.Read())
            {
                var nr = reader.GetInt32(0);
                var name = reader.GetString(1).Trim();
                var x1 = reader.GetDouble(3);
                var y1 = reader.GetDouble(4);
                var x2 = reader.GetDouble(5);
                var y2 = reader.GetDouble(6);
                // With a null buffer, IDataReader.GetBytes returns the field length instead of
                // copying anything.
                var length = reader.GetBytes(7, 0, null, 0, int.MaxValue);

                var buffer = new byte[length - 1]; // length includes the null byte. Which we do not want.
                // For example, a field length of 101 gives a 100-byte buffer, so only bytes 0 to
                // 99 are copied and the final byte never reaches the line split.
                reader.GetBytes(7, 0, buffer, 0, buffer.Length);


                List<string> dSeriesStrings = GetStringListFromBuffer(buffer);

                var converter = new SoilProfileFromDSerieConverter
                {
                    Soils = soilList,
                    OriginalSoilNamesDictionary = originalSoilNamesDictionary
                };

                converter.ConvertToSoilProfile2D(dSeriesStrings);
                var soilProfile = converter.SoilProfile2D;

                if (soilProfile != null)
                {
                    foreach (SoilLayer2D layer in soilProfile.Surfaces)
                    {
                        // The layer holds the soil of its name from soilList (not necessarily a
                        // material read here) or no soil, so the flag is taken from the database
                        // material of that name, ignoring case as the converter does.
                        layer.IsAquifer = layer.Soil != null && aquiferDictionary.Any(a => a.Value && a.Key.Name.Equals(layer.Soil.Name, StringComparison.InvariantCultureIgnoreCase));
                    }
                    // Name and end points from the row override whatever the converter produced.
                    soilProfile.Name = name;
                    soilProfile.XBegin = x1;
                    soilProfile.YBegin = y1;
                    soilProfile.XEnd = x2;
                    soilProfile.YEnd = y2;
                    soilProfiles.Add(soilProfile);
                }
            }
            reader.Close();

            return soilProfiles;
        }

        /// <summary>
        /// Each CPTS row holds a GEF file in the CP_FILE blob. Null names and descriptions become
        /// empty strings. Rows the GEF importer rejects are left out of the result.
        /// </summary>
        public List<ConePenetrationTestData> ReadCPTs()
        {
            if (connection == null)
            {
                Open();
            }

            List<ConePenetrationTestData> cptList = new List<ConePenetrationTestData>();

            IDataReader reader = GetDataReader("select CP_NR, CP_NAME, CP_DESCR, CP_XRD, CP_YRD, CP_FILE from CPTS");
            while (reader.Read())
            {
                ConePenetrationTestData cpt = new ConePenetrationTestData();
                cpt.Name = !reader.IsDBNull(1) ? reader.GetString(1).Trim() : "";
                cpt.Description = !reader.IsDBNull(2) ? reader.GetString(2).Trim() : "";
                cpt.X = reader.GetDouble(3);
                cpt.Y = reader.GetDouble(4);

                var length = reader.GetBytes(5, 0, null, 0, int.MaxValue);

                var buffer = new byte[length - 1]; // length includes the null byte. Which we do not want.
                reader.GetBytes(5, 0, buffer, 0, buffer.Length);

                List<string> gefFileStrings = GetStringListFromBuffer(buffer);
                // Rejoins the lines with Environment.NewLine after each one, the last included.
                // Lines "A" and "B" become "A", newline, "B", newline.
                string content = "";
                foreach (string s in gefFileStrings)
                {
                    content = content + s + Environment.NewLine;
                }

                var cptFileImporter = new GefCptFileImporter();
                // The importer builds a new object, so the row fields held in the placeholder cpt
                // are copied onto it.
                if (cptFileImporter.FillFromGefString(cpt.Name, content))
                {
                    ConePenetrationTestData conePenetrationTestData = cptFileImporter.ConePenetrationTestData;
                    conePenetrationTestData.Name = cpt.Name;
                    conePenetrationTestData.Description = cpt.Description;
                    conePenetrationTestData.X = cpt.X;
                    conePenetrationTestData.Y = cpt.Y;
                    cptList.Add(conePenetrationTestData);
                }
            }
            reader.Close();

            return cptList;
        }

        /// <summary>
        /// Works like ReadCPTs but on BORINGS. It does not load materials itself, so the
        /// renamed-name map passed to the importer is whatever an earlier read left, or null if
        /// nothing has been read yet.
        /// </summary>
        public List<Boring> ReadBorings(SoilList soilList)
        {
            if (connection == null)
            {
                Open();
            }

            List<Boring> boringList = new List<Boring>();

            IDataReader reader = GetDataReader("select BO_NR, BO_NAME, BO_DESCR, BO_XRD, BO_YRD, BO_FILE from BORINGS");
            while (reader.Read())
            {
                // This boring only carries the row fields until the importer's result replaces it.
                Boring boring = new Boring(soilList);
                boring.Name = !reader.IsDBNull(1) ? reader.GetString(1).Trim() : "";
                boring.Description = !reader.IsDBNull(2) ? reader.GetString(2).Trim() : "";
                boring.X = reader.GetDouble(3);
                boring.Y = reader.GetDouble(4);
                
                var length = reader.GetBytes(5, 0, null, 0, int.MaxValue);

                var buffer = new byte[length - 1]; // length includes the null byte. Which we do not want.
                reader.GetBytes(5, 0, buffer, 0, buffer.Length);

                List<string> gefFileStrings = GetStringListFromBuffer(buffer);
                string content = "";
                foreach (string s in gefFileStrings)
                {
                    content = content + s + Environment.NewLine;
                }

                var boringFileImporter = new GefBoringFileImporter();
                boringFileImporter.OriginalSoilNamesDictionary = originalSoilNamesDictionary;
                if (boringFileImporter.FillFromGefString(boring.Name, content, soilList))
                {
                    Boring boringImported = boringFileImporter.Boring;
                    boringImported.Name = boring.Name;
                    boringImported.Description = boring.Description;
                    boringImported.X = boring.X;
                    boringImported.Y = boring.Y;
                    boringList.Add(boringImported);
                }
            }
            reader.Close();

            return boringList;
        }

        /// <summary>
        /// Wraps the loaded soils in a SoilList together with the aquifer dictionary. Materials are
        /// loaded only on the first call, so a later call with a different list returns the soils
        /// resolved against the first one.
        /// </summary>
        public SoilList ReadSoils(List<Soil> soilList)
        {
            if (soilDictionary == null)
            {
                ReadSoilDictionary(soilList);
            }

            List<Soil> soils = new List<Soil>();

            if (soilDictionary != null)
            {
                soils = soilDictionary.Values.ToList();
            }

            SoilList soilsOut = new SoilList();
            soilsOut.Soils.AddRange(soils);
            soilsOut.AquiferDictionary = aquiferDictionary;
            return soilsOut;
        }

        /// <summary>
        /// Joins parameter names to the values of one material. "SoilIsAquifer" sets the out flag,
        /// and every other name is applied to the soil by SoilUtils. The flag stays false if the
        /// material has no such row.
        /// </summary>
        public void ReadSoilParameters(Soil soil, int materialNr, out bool isAquifer)
        {
            IDataReader reader = GetDataReader("select Parametervalues.PV_NR, " + "   Parametervalues.PN_NR, " +
                                               "   Parametervalues.PV_VALUE, " +
                                               "   ParameterNames.PN_NAME " +
                                               "from ParameterNames, Parametervalues " +
                                               " where ParameterNames.PN_NR = Parametervalues.PN_NR and " +
                                               "   Parametervalues.MA_NR = " + materialNr.ToString());
            isAquifer = false;
            while (reader.Read())
            {
                int pvNr = reader.GetInt32(1);
                string propertyName = reader.GetString(3).Trim();
                double value = Convert.ToDouble(reader.GetValue(2));

                if (propertyName == "SoilIsAquifer")
                {
                    isAquifer = SoilUtils.DoubleToBool(value);
                }
                else
                {
                    SoilUtils.SetSoilParameter(soil, propertyName, value);
                }
            }
            reader.Close();
        }

        /// <summary>
        /// Runs with events suppressed. The returned list is discarded, but the call fills the
        /// material dictionaries on this object for later reads.
        /// </summary>
        public override void Import()
        {
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                                                             {
                                                                 var soilList = new List<Soil>();
                                                                 ReadSoils(soilList);
                                                             });
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Recomputed from FileName on each access. For example, "Site.FDB" gives "fdb", which maps
        /// to Firebird.
        /// </summary>
        private GeoDatabaseType DatabaseType
        {
            get
            {
                string extension = System.IO.Path.GetExtension(FileName).ToLower().Trim('.');
                switch (extension)
                {
                    case "fdb":
                    case "gdb":
                        return GeoDatabaseType.Firebird;
                    case "mdb":
                        return GeoDatabaseType.Access;
                    default:
                        throw new Exception("Unknown database type: " + FileName);
                }
            }
        }


        /// <summary>
        /// Access uses the JET 4.0 OLE DB provider with the file path. Firebird uses the server
        /// field, port 3050, dialect 3 and pooling.
        /// </summary>
        private string ConnectionString
        {
            get
            {
                switch (DatabaseType)
                {
                    case GeoDatabaseType.Access:
                        return string.Format(
                            "Provider=Microsoft.JET.OLEDB.4.0;data source={0}",
                            FileName);
                    case GeoDatabaseType.Firebird:
                        return string.Format(
                            "User=SYSDBA;Password=masterkey;Database={0};DataSource={1};Port=3050;Dialect=3;Charset=NONE;Role=;Connection lifetime=15;Pooling=true;MinPoolSize=0;MaxPoolSize=50;Packet Size=8192;ServerType=1",
                            FileName, server);
                }
                return null;
            }
        }

        /// <summary>
        /// Firebird files get an FbCommand, and any other type gets an OleDbCommand. The casts
        /// assume the connection was created by Open for the same FileName.
        /// </summary>
        private IDataReader GetDataReader(string query)
        {
            if (DatabaseType == GeoDatabaseType.Firebird)
            {
                var command = new FbCommand(query, (FbConnection) connection);
                return command.ExecuteReader();
            }

            {
                var command = new OleDbCommand(query, (OleDbConnection) connection);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// Decodes the bytes as ASCII. ReadLine splits on CR, LF or CRLF and drops the terminators,
        /// so a trailing newline adds no empty line and an empty buffer gives an empty list.
        /// </summary>
        private List<string> GetStringListFromBuffer(byte[] buffer)
        {
            MemoryStream stream = new MemoryStream(buffer);
            stream.Position = 0;

            List<string> lines = new List<string>();
            using (StreamReader reader = new StreamReader(stream, Encoding.ASCII))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lines.Add(line);
                }
            }
            return lines;
        }

        /// <summary>
        /// Layers are read in OL_LAYERNR order. Each material number goes through soilDictionary to
        /// its database soil and then to the soil of the same name in soilList, ignoring case. A
        /// material number missing from soilDictionary throws KeyNotFoundException.
        /// </summary>
        private void ReadSoilProfileLayers(SoilProfile1D soilProfile, int soilProfileNr, List<Soil> soilList)
        {
            IDataReader reader = GetDataReader("select MA_NR, OL_LAYERNR, OL_LEVEL from ODGEOLAYERS where OD_NR = " + soilProfileNr.ToString() + " ORDER BY OL_LAYERNR");
            while (reader.Read())
            {
                SoilLayer1D layer = new SoilLayer1D();
                var layerNr = reader.GetInt32(1);
                layer.Name = layerNr.ToString();
                // Ids follow the layer's position rather than its number; the third layer gets
                // "L2" because two layers are already present.
                layer.Id = "L" + soilProfile.Layers.Count;
                var materialNr = reader.GetInt32(0);
                var originalSoil = soilDictionary[materialNr];

                var soil = soilList.FirstOrDefault(s => s.Name.Equals(originalSoil.Name, StringComparison.InvariantCultureIgnoreCase));
                // A missing soil is created with a random colour and appended to soilList, so
                // later layers and profiles find it instead of creating another.
                if (soil == null)
                {
                    soil = new Soil
                           {
                               Name = originalSoil.Name
                           };
                    soil.GenerateRandomColor();
                    soilList.Add(soil);
                }
                
                layer.Soil = soil;
                layer.TopLevel = Convert.ToDouble(reader.GetValue(2));
                // The flag is that of the database material, as the instance found in soilList
                // need not be a key added by ReadSoilDictionary.
                layer.IsAquifer = aquiferDictionary[originalSoil];
                soilProfile.Layers.Add(layer);
            }
            reader.Close();
        }

        /// <summary>
        /// Rebuilds all three dictionaries from MATERIALS and reads each material's parameters with
        /// a second query while this reader is still open.
        /// </summary>
        private void ReadSoilDictionary(List<Soil> soilList)
        {
            if (connection == null)
            {
                Open();
            }

            soilDictionary = new Dictionary<int, Soil>();
            aquiferDictionary = new Dictionary<Soil, bool>();
            originalSoilNamesDictionary = new Dictionary<string, Soil>();
            IDataReader reader = GetDataReader("select MA_NR, MA_NAME, MA_DESCR, MA_INDEX from MATERIALS");
            while (reader.Read())
            {
                // The name is set again after the factory call, so the soil carries the trimmed
                // database name whatever the factory returned.
                var soil = (Soil) Factory.GetObject(reader.GetString(1).Trim(), typeof(Soil));
                soil.Name = reader.GetString(1).Trim();
                if (reUseSoils)
                {
                    soil.Description = !reader.IsDBNull(2) ? reader.GetString(2).Trim() : "";
                    var materialNumber = reader.GetInt32(0);
                    bool isAquifer;
                    ReadSoilParameters(soil, materialNumber, out isAquifer);
                    soilDictionary.Add(materialNumber, soil);
                    aquiferDictionary.Add(soil, isAquifer);
                }
                else
                {
                    {
                        var soilName = soil.Name;
                        // This may change soil.Name when it clashes with soilList, and comparing
                        // against the saved name detects that.
                        UniqueNameProvider.ProvideUniqueName(soilList, soil);
                        var soilNameChanged = soil.Name != soilName;
                        soil.Description = !reader.IsDBNull(2) ? reader.GetString(2).Trim() : "";
                        var materialNumber = reader.GetInt32(0);
                        bool isAquifer;
                        ReadSoilParameters(soil, materialNumber, out isAquifer);

                        // A soil originally named "Undetermined" that had to be renamed is not
                        // kept as a new material. Its material number maps to the "Undetermined"
                        // soil already in soilList, and its aquifer flag is stored under that
                        // same soil.
                        if (!soilNameChanged || soilName != "Undetermined")
                        {
                            soilDictionary.Add(materialNumber, soil);
                            aquiferDictionary.Add(soil, isAquifer);
                        }
                        else
                        {
                            var soilWithSameName = soilList.Find(x => x.Name == "Undetermined");
                            soilDictionary.Add(materialNumber, soilWithSameName);
                            aquiferDictionary[soilWithSameName] = isAquifer;
                        }

                        // For example, if soilList already holds "Clay", the database "Clay" is
                        // renamed and the key "Clay" then maps to the renamed soil. This lets the
                        // converters find it by its original name.
                        if (soilNameChanged && soilName != "Undetermined")
                        {
                            originalSoilNamesDictionary.Add(soilName, soil);
                        }
                    }
                }
            }
            reader.Close();
        }
    }
}
