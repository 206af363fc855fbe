/*
 * Reads and writes soil data (materials, 1D and 2D soil profiles, stochastic soil models,
 * segments, CPTs, borings, surface lines and stress curves) in a SQLite file through one shared
 * connection. New recreates the file with the full schema. Open attaches read-only and sets flags
 * from the tables, columns and stored version it finds, and later queries use those flags to pick
 * their columns. Each Read method fills an id-keyed dictionary that later reads use to resolve
 * foreign keys, and calls the readers it depends on while their dictionary is still null. Write
 * methods map names to row ids with GetIndex and insert rows, mostly one transaction per item.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Quarovan.Geographic;
using Quarovan.Geometry;
using Quarovan.Geotechnics.ConePenetrationTest;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Probabilistic;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.IO;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;

namespace Quarovan.Geotechnics.IO
{
    /// <summary>
    /// Import reads the file named by FileName according to the Type set on the base importer, and
    /// Dispose closes the connection. New or Open must run before any other member, because every
    /// command is built on the connection field those two methods set.
    /// </summary>
    public class SoilModelDatabase : Importer, IDisposable
    {
        /// <summary>
        /// Names of every public property of SoilLayer1D itself. InsertCustomSoilLayer1DParameters
        /// skips these names, so for a derived layer type only the properties the subclass adds are
        /// written as extra layer parameters.
        /// </summary>
        private readonly List<string> soilLayer1DPropertyNames = typeof(SoilLayer1D).GetProperties()
            .Select(p => p.Name).ToList();

        /// <summary>
        /// The single connection used by every command in the class. New and Open replace it, and
        /// Close disposes of the reference and sets it to null.
        /// </summary>
        private SQLiteConnection connection;
        /// <summary>
        /// Filled in Open from the provider's TABLES and COLUMNS schema collections. The presence
        /// checks there filter these tables with DataTable.Select expressions on table_name and
        /// column_name.
        /// </summary>
        private DataTable tablesSchema;
        private DataTable columnsSchema;
        /// <summary>
        /// Result of the latest ReadSoils call. Besides the soils it carries the AquiferDictionary
        /// that the profile readers consult for files below version 15.0.0.0.
        /// </summary>
        private SoilList soilList;

        /// <summary>
        /// Maps parameter names to PN_ID values in the current file. ReadSoils, WriteSoils and the
        /// profile writers rebuild it, and InsertSoilLayerParameter adds new names to it, so it
        /// must be set before any layer parameter is written.
        /// </summary>
        private Dictionary<string, long> parameterDictionary;
        /// <summary>
        /// The dictionaries from here down map database row ids to the objects built from those
        /// rows. A null dictionary means that kind of record has not been read since the last Open,
        /// New or Close, and the readers use that to decide whether to load their dependencies
        /// first.
        /// </summary>
        private Dictionary<long, Mechanism> mechanismDictionary;
        private Dictionary<long, Soil> soilDictionary;
        private Dictionary<long, SoilProfile1D> profile1DDictionary;
        private Dictionary<long, SoilProfile2D> profile2DDictionary;
        private Dictionary<long, StochasticSoilModel> stochasticSoilModelDictionary;
        private Dictionary<long, SoilSegment> segmentDictionary;
        private Dictionary<long, Boring> boringDictionary;
        private Dictionary<long, ConePenetrationTestData> cptDictionary;
        private Dictionary<long, StressCurve> stressCurveDictionary;
        private Dictionary<long, BondStressCurve> bondStressCurveDictionary;

        /// <summary>
        /// Table and column names shared by several queries. The constant materials is also passed
        /// to GetIndex, which is why the profile writers spell it SoilModelDatabase.materials next
        /// to a local variable of the same name.
        /// </summary>
        private const string materials = "Materials";
        private const string parameterNames = "ParameterNames";
        private const string maId = "MA_ID";
        private const string pnId = "PN_ID";
        private const string maName = "MA_Name";
        private const string maDesc = "MA_Descr";
        
        /// <summary>
        /// All version flags start true, so a file made by New is treated as current. Open
        /// recomputes each flag from the version stored in the file, and every reader branches on
        /// them to choose column lists and ordinals.
        /// </summary>
        private bool dbVersionAtLeast1330 = true;
        private bool dbVersionAtLeast1500 = true;
        private bool dbVersionAtLeast1504 = true;
        private bool dbVersionAtLeast1505 = true;
        private bool dbVersionAtLeast1506 = true;
        private bool dbVersionAtLeast1702 = true;
        /// <summary>
        /// True when the matching table or column exists. New sets all of them true because it
        /// creates every table, while Open derives them from the schema, so readers can skip data a
        /// file does not contain instead of failing on a missing table.
        /// </summary>
        private bool includesLayerParameters = true;
        private bool includesMechanismPointLocations = true;
        private bool includesMechanisms = true;
        private bool includesMetadata = true;
        private bool includesPreconsolidationStresses = true;
        private bool includesPreconsolidationStressStochast = true;
        private bool includesSegmentBorings = true;
        private bool includesSegmentCpts = true;
        private bool includesBoringLookups = true;
        private bool includesCptLookups = true;
        private bool includesSoilProfile1DBottoms = true;
        private bool includesSoilProfile1Dlookup2Ds = true;
        private bool includesStressCurves = true;
        private bool includesSurfaceLines = true;
        private bool includesSurfaceLines2 = true;

        /// <summary>
        /// If true, the class handles !NOT all! exceptions and logs them to the error messages
        /// The importer will continue if possible
        /// </summary>
        public bool HandleExceptions { get; set; }

        /// <summary>
        /// Object containing allMetaData saved in the database 
        /// All metadata are accessed via the KeyValue pair, with the value type beeing string
        /// </summary>
        public Dictionary<string, string> MetaData { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Database version 
        /// </summary>
        public Version DataBaseVersion { get; private set; } = new Version("17.2.0.0");

        /// <summary>
        /// creates a new database with the necessary tables
        /// </summary>
        /// <param name="path">path to the sqlite database</param>
        public void New(string path)
        {
            // Any failure, including the file deletion or a CREATE statement, is rethrown unless
            // HandleExceptions is set, in which case it is logged against the path through
            // ReportError and New simply returns.
            try
            {
                // An existing file is removed first because every CREATE TABLE below has no IF NOT
                // EXISTS clause and would fail on a table that is already there.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                SQLiteConnection.CreateFile(path);
                // The connection string receives the adjusted path from CorrectUncPath, while
                // FileName keeps the path exactly as the caller passed it.
                var connectionstring = CorrectUncPath(path);
                //clear temporary dictionaries
                ClearDictionaries();
                // Version and flags are reset here because this instance may earlier have opened
                // an older file that switched some of them off, and the new file has every table
                // and column of the current schema.
                DataBaseVersion = new Version("17.2.0.0");
                dbVersionAtLeast1330 = dbVersionAtLeast1500 = dbVersionAtLeast1504 = dbVersionAtLeast1505 = dbVersionAtLeast1506 = dbVersionAtLeast1702 = true;
                includesLayerParameters = includesMechanismPointLocations = includesMechanisms = includesMetadata = true;
                includesPreconsolidationStresses = includesPreconsolidationStressStochast = includesSegmentBorings = includesSegmentCpts = true;
                includesBoringLookups = includesCptLookups = includesSoilProfile1DBottoms = includesSoilProfile1Dlookup2Ds = true;
                includesStressCurves = includesSurfaceLines = includesSurfaceLines2 = true;
                // Unlike Open, no Read Only key is added, so this connection accepts the inserts
                // that all the Write methods perform.
                var connectionStringBuilder = new DbConnectionStringBuilder
                {
                    {"Data Source", connectionstring},
                    {"Version", "3"}
                };
                connection = new SQLiteConnection
                {
                    ConnectionString = connectionStringBuilder.ConnectionString
                };
                connection.Open();
                FileName = path;
                using (var cmd = new SQLiteCommand(connection))
                {
                    cmd.CommandText = "PRAGMA foreign_keys; PRAGMA synchronous=OFF; PRAGMA locking_mode = EXCLUSIVE";
                    cmd.ExecuteNonQuery();
                    
                    cmd.CommandText = "CREATE TABLE [_Metadata] ([Key] Text NOT NULL, [Value] Text)";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "INSERT INTO [_Metadata] ([Key], [Value]) VALUES ('VERSION', '" +
                                      DataBaseVersion + "')";
                    cmd.ExecuteNonQuery();

                    // SC_ID and BSC_ID both reference the StressCurve table. The two kinds of
                    // curve share that table and are told apart by its SC_Type column, which
                    // GetStressCurve and GetBondStressCurve filter on.
                    cmd.CommandText =
                        "CREATE TABLE [Materials] ([MA_ID] Integer NOT NULL Primary Key AutoIncrement, " +
                        "[MA_Name] Text Unique NOT NULL, [MA_Descr] Text, " +
                        "[SC_ID] Integer References [StressCurve] (SC_ID), " +
                        "[BSC_ID] Integer References [StressCurve] (SC_ID)) ";
                    cmd.ExecuteNonQuery();
                    // ParameterNames is shared by ParameterValues, LayerParameterValues and
                    // Stochast, so each name gets a single PN_ID that all three tables refer to.
                    cmd.CommandText =
                        "CREATE TABLE [ParameterNames] ([PN_ID] Integer Primary Key AutoIncrement NOT NULL, [PN_Name] Text Unique)";
                    cmd.ExecuteNonQuery();
                    // Several statements in one CommandText run in sequence. ParameterValues holds
                    // one numeric value per material and parameter, and its indexes serve the
                    // per-material lookups in ReadSoils and UpdateParameterValue.
                    cmd.CommandText = "CREATE TABLE [ParameterValues] ([PV_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                                      "[MA_ID] Integer References [Materials] (MA_ID) NOT NULL, " +
                                      "[PN_ID] Integer References [ParameterNames] (PN_ID) NOT NULL, [PV_Value] Double precision); " +
                                      "CREATE INDEX [ParameterValues_MA_ID] ON [ParameterValues] ([MA_ID]); " +
                                      "CREATE INDEX [ParameterValues_PN_ID] ON [ParameterValues] ([PN_ID])";
                    cmd.ExecuteNonQuery();
                    // A layer parameter row sets either SL1D_ID or SL2D_ID. Numbers go to PV_Value
                    // and, for 1D layers only, string values go to PV_Text.
                    cmd.CommandText = "CREATE TABLE [LayerParameterValues] ([LPV_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                                      "[SL1D_ID] Integer References [SoilLayer1D] (SL1D_ID), " + 
                                      "[SL2D_ID] Integer References [SoilLayer2D] (SL2D_ID), " + 
                                      "[PN_ID] Integer References [ParameterNames] (PN_ID) NOT NULL, " +
                                      "[PV_Value] Double precision, " + 
                                      "[PV_Text] Text); " + 
                                      "CREATE INDEX [LayerParameterValues_SL1D_ID] ON [LayerParameterValues] ([SL1D_ID]); " +
                                      "CREATE INDEX [LayerParameterValues_SL2D_ID] ON [LayerParameterValues] ([SL2D_ID]); " +
                                      "CREATE INDEX [LayerParameterValues_PN_ID] ON [LayerParameterValues] ([PN_ID])";
                    cmd.ExecuteNonQuery();

                    // Stochast rows normally belong to a material parameter.
                    // WritePreconsolidationStressRecords also stores stress stochasts here with
                    // MA_ID and PN_ID both 0, and links them from PreconsolidationStresses through
                    // ST_ID.
                    cmd.CommandText =
                        "CREATE TABLE [Stochast] ([ST_ID] Integer Primary Key AutoIncrement NOT NULL, [MA_ID] Integer References [Materials] (MA_ID) NOT NULL, " +
                        "[PN_ID] Integer References [ParameterNames] (PN_ID) NOT NULL, [ST_Name] Text NOT NULL, [ST_Dist_Type] Integer, " +
                        "[ST_Dev_Type] Integer, [ST_Minimum] Double precision, [ST_Maximum] Double precision, [ST_Mean] Double precision, " +
                        "[ST_Deviation] Double precision, [ST_Variation] Double precision, [ST_Shift] Double precision, " +
                        "[ST_DesignFactor] Double precision, [ST_DesignDeviation] Double precision, [ST_Shape] Double precision, " +
                        "[ST_ShapeB] Double precision, [ST_ActualValue] Double precision, " +
                        "[ST_CorrelationLength] Double precision, [ST_CorrelationPeriod] Double precision); " +
                        "CREATE INDEX [Stochast_MA_ID] ON [Stochast] ([MA_ID]); CREATE INDEX [Stochast_PN_ID] ON [Stochast] ([PN_ID])";
                    cmd.ExecuteNonQuery();

                    // Both ordinary and bond stress curves live in this table, with SC_Type
                    // holding the text StressCurve or BondStressCurve.
                    cmd.CommandText =
                        "CREATE TABLE [StressCurve] ([SC_ID] Integer Primary Key AutoIncrement NOT NULL, [SC_Name] text Unique NOT NULL, [SC_Descr] text, [SC_Type] text)";
                    cmd.ExecuteNonQuery();
                    // Points of either curve kind share this table. Readers order them by STV_ID
                    // to get them back in insertion order, and bond stress curves leave
                    // TauCharacteristic and TauMean empty.
                    cmd.CommandText =
                        "CREATE TABLE [SigmaTauValues] ([STV_ID] Integer Primary Key AutoIncrement NOT NULL, [SC_ID] Integer References [StressCurve] (SC_ID) NOT NULL, " +
                        "[Sigma] Double precision, [Tau] Double Precision, [TauCharacteristic] Double precision, [TauMean] Double precision); " +
                        "CREATE INDEX [SigmaTauValues_SC_ID] ON [SigmaTauValues] ([SC_ID])";
                    cmd.ExecuteNonQuery();

                    // Each stress row sets SP1D_ID for a 1D profile or SP2D_ID for a 2D profile,
                    // and ReadPreconsolidationStresses filters on whichever key matches the
                    // profile type.
                    cmd.CommandText =
                        "CREATE TABLE [PreconsolidationStresses] ([PCS_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                        "[SP1D_ID] Integer References [SoilProfile1D] (SP1D_ID), " +
                        "[SP2D_ID] Integer References [SoilProfile2D] (SP2D_ID), [ST_ID] Integer References [Stochast], [X] Double precision, [Z] Double Precision, [Stress] Double precision); " +
                        "CREATE INDEX [PreconsolidationStresses_SP1D_ID] ON [PreconsolidationStresses] ([SP1D_ID]); " +
                        "CREATE INDEX [PreconsolidationStresses_SP2D_ID] ON [PreconsolidationStresses] ([SP2D_ID])";
                    cmd.ExecuteNonQuery();

                    // LayerNumber fixes layer order on reading, since ReadSoilProfiles1D sorts
                    // layers by profile and then by this number.
                    cmd.CommandText = "CREATE TABLE [SoilLayer1D] ([SL1D_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                                      "[SP1D_ID] Integer References [SoilProfile1D] (SP1D_ID) NOT NULL, " + 
                                      "[MA_ID] Integer References [Materials] (MA_ID) NOT NULL, [LayerNumber] Integer, [TopLevel] Double precision); " +
                                      "CREATE INDEX [SoilLayer1D_SP1D_ID] ON [SoilLayer1D] ([SP1D_ID])";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "CREATE TABLE [SoilProfile1D] ([SP1D_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                                      "[SP1D_Name] Text Unique NOT NULL, [RDX] Double precision, " + 
                                      "[RDY] Double precision, [BottomLevel] Double Precision, [ChangeLog] Text)";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "CREATE TABLE [SoilLayer2D] ([SL2D_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                                      "[SP2D_ID] Integer References [SoilProfile2D] (SP2D_ID) NOT NULL, " + 
                                      "[MA_ID] Integer References [Materials] (MA_ID) NOT NULL, " +
                                      "[LayerNumber] Integer, [GeometrySurface] Blob); " +
                                      "CREATE INDEX [SoilLayer2D_SP2D_ID] ON [SoilLayer2D] ([SP2D_ID])";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "CREATE TABLE [SoilProfile2D] ([SP2D_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                                      "[SP2D_Name] Text Unique NOT NULL, [RDX_Begin] Double precision, [RDY_Begin] Double precision, " + 
                                      "[RDX_End] Double precision, [RDY_End] Double precision, [ChangeLog] Text, " +
                                      "[CenterCrestLocation] Double precision)";
                    cmd.ExecuteNonQuery();
                    // Links a 2D profile to a 1D profile at a local X coordinate, read back by
                    // ReadSoilProfile1DLookup2Ds.
                    cmd.CommandText =
                        "CREATE TABLE [SoilProfile1DLookup2D] " +
                        "([SP1DLSP2D_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                        "[SP2D_ID] Integer References [SoilProfile2D] (SP2D_ID) NOT NULL, " +
                        "[SP1D_ID] Integer References [SoilProfile1D] (SP1D_ID) NOT NULL, " +
                        "[Xlocal] Double precision); " +
                        "CREATE INDEX [SoilProfile1DLookup2D_SP2D_ID] ON [SoilProfile1DLookup2D] ([SP2D_ID]); " +
                        "CREATE INDEX [SoilProfile1DLookup2D_SP1D_ID] ON [SoilProfile1DLookup2D] ([SP1D_ID])";
                    cmd.ExecuteNonQuery();

                    // Holds one X coordinate per 2D profile and mechanism.
                    // ConvertSoilProfilesForPipingTo1D uses the piping entries to cut a 1D profile
                    // out of a 2D one.
                    cmd.CommandText =
                        "CREATE TABLE [MechanismPointLocation] ([MPL_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                        "[SP2D_ID] Integer References [SoilProfile2D] (SP2D_ID) NOT NULL, " + 
                        "[ME_ID] Integer References [Mechanism] (ME_ID) NOT NULL, [X] Double precision); " + 
                        "CREATE INDEX [MechanismPointLocation_SP2D_ID] ON [MechanismPointLocation] ([SP2D_ID])";
                    cmd.ExecuteNonQuery();
                    
                    cmd.CommandText =
                        "CREATE TABLE [StochasticSoilModel] ( [SSM_ID] Integer Primary Key AutoIncrement NOT NULL, [SSM_Name] Text Unique NOT NULL)";
                    cmd.ExecuteNonQuery();
                    // A stochastic profile row sets either SP1D_ID or SP2D_ID, and
                    // ReadStochasticSoilModels picks the profile dictionary by seeing which of the
                    // two is NULL.
                    cmd.CommandText =
                        "CREATE TABLE [StochasticSoilProfile] ( [SSP_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                        "[Probability] Double precision, [SSM_ID] Integer References [StochasticSoilModel] (SSM_ID), " +
                        "[SP1D_ID] Integer References [SoilProfile1D] (SP1D_ID), [SP2D_ID] Integer References [SoilProfile2D] (SP2D_ID)); " +
                        "CREATE INDEX [StochasticSoilProfile_SSM_ID] ON [StochasticSoilProfile] ([SSM_ID]); " +
                        "CREATE INDEX [StochasticSoilProfile_SP1D_ID] ON [StochasticSoilProfile] ([SP1D_ID]); " +
                        "CREATE INDEX [StochasticSoilProfile_SP2D_ID] ON [StochasticSoilProfile] ([SP2D_ID])";
                    cmd.ExecuteNonQuery();
                    
                    // CP_File holds the CPT as UTF-8 encoded XML produced by ToXml, which ReadCPTs
                    // decodes and hands to the ConePenetrationTestData constructor.
                    cmd.CommandText =
                        "CREATE TABLE [CPTs] ([CP_ID] Integer Primary Key AutoIncrement NOT NULL, [CP_Name] Text Unique NOT NULL, " +
                        "[CP_Descr] Text, [CP_Type] Integer, [CP_File] Blob, [XWorld] Double precision, [YWorld] Double precision)";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText =
                        "CREATE TABLE [CPTsLookup1D] " +
                        "([CPTSP1D_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                        "[SP1D_ID] Integer References [SoilProfile1D] (SP1D_ID) NOT NULL, " +
                        "[CP_ID] Integer References [CPTs] (CP_ID) NOT NULL); " +
                        "CREATE INDEX [CPTsLookup1D_SP1D_ID] ON [CPTsLookup1D] ([SP1D_ID]); " +
                        "CREATE INDEX [CPTsLookup1D_CP_ID] ON [CPTsLookup1D] ([CP_ID])";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText =
                        "CREATE TABLE [CPTsLookup2D] " +
                        "([CPTSP2D_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                        "[SP2D_ID] Integer References [SoilProfile2D] (SP2D_ID) NOT NULL, " +
                        "[CP_ID] Integer References [CPTs] (CP_ID) NOT NULL, " +
                        "[Xlocal] Double precision, [Zlocal] Double precision); " +
                        "CREATE INDEX [CPTsLookup2D_SP2D_ID] ON [CPTsLookup2D] ([SP2D_ID]); " +
                        "CREATE INDEX [CPTsLookup2D_CP_ID] ON [CPTsLookup2D] ([CP_ID])";
                    cmd.ExecuteNonQuery();
                    // Segment link tables join segments to CPTs and borings purely by id. The
                    // writers resolve both ids by name, so segments, CPTs and borings must already
                    // be stored.
                    cmd.CommandText = 
                        "CREATE TABLE [CPTsLookupSegment] ([CPLOOKUP_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                        "[SE_ID] Integer References [Segment] (SE_ID) NOT NULL, " +
                        "[CP_ID] Integer References [CPTs] (CP_ID) NOT NULL); " +
                        "CREATE INDEX [CPTsLookupSegment_SE_ID] ON [CPTsLookupSegment] ([SE_ID]); " +
                        "CREATE INDEX [CPTsLookupSegment_CP_ID] ON [CPTsLookupSegment] ([CP_ID])";
                    cmd.ExecuteNonQuery();
                    
                    // BO_File holds the boring as UTF-8 XML, in the same way CP_File does for
                    // CPTs.
                    cmd.CommandText =
                        "CREATE TABLE [Borings] ([BO_ID] Integer Primary Key AutoIncrement NOT NULL, [BO_Name] Text Unique NOT NULL, " +
                        "[BO_Descr] Text, [BO_File] Blob, [XWorld] Double precision, [YWorld] Double precision)";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText =
                        "CREATE TABLE [BoringsLookup1D] " +
                        "([BOSP1D_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                        "[SP1D_ID] Integer References [SoilProfile1D] (SP1D_ID) NOT NULL, " +
                        "[BO_ID] Integer References [Borings] (BO_ID) NOT NULL); " +
                        "CREATE INDEX [BoringsLookup1D_SP1D_ID] ON [BoringsLookup1D] ([SP1D_ID]); " +
                        "CREATE INDEX [BoringsLookup1D_BO_ID] ON [BoringsLookup1D] ([BO_ID])";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText =
                        "CREATE TABLE [BoringsLookup2D] " +
                        "([BOSP2D_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                        "[SP2D_ID] Integer References [SoilProfile2D] (SP2D_ID) NOT NULL, " +
                        "[BO_ID] Integer References [Borings] (BO_ID) NOT NULL, " +
                        "[Xlocal] Double precision,[Zlocal] Double precision); " +
                        "CREATE INDEX [BoringsLookup2D_SP2D_ID] ON [BoringsLookup2D] ([SP2D_ID]); " +
                        "CREATE INDEX [BoringsLookup2D_BO_ID] ON [BoringsLookup2D] ([BO_ID])";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = 
                        "CREATE TABLE [BoringsLookupSegment] ([BOLOOKUP_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                        "[SE_ID] Integer References [Segment] (SE_ID) NOT NULL, " +
                        "[BO_ID] Integer References [Borings] (BO_ID) NOT NULL); " +
                        "CREATE INDEX [BoringsLookupSegment_SE_ID] ON [BoringsLookupSegment] ([SE_ID]); " +
                        "CREATE INDEX [BoringsLookupSegment_BO_ID] ON [BoringsLookupSegment] ([BO_ID])";
                    cmd.ExecuteNonQuery();

                    // ME_ID has no AutoIncrement because WriteMechanisms stores each Mechanism
                    // enum member under its own numeric value.
                    cmd.CommandText =
                        "CREATE TABLE [Mechanism] ([ME_ID] Integer Primary Key NOT NULL, [ME_Name] Text)";
                    cmd.ExecuteNonQuery();
                    // SL_Integrated is read into CharacteristicPoints.GeometryMustContainPoint,
                    // which decides how the points in SurfaceLinePoints are split between plain
                    // geometry and characteristic points.
                    cmd.CommandText =
                        "CREATE TABLE [SurfaceLine] ([SL_ID] Integer Primary Key AutoIncrement NOT NULL, [SL_Name] Text Unique NOT NULL," +
                        "[SL_Integrated] Boolean,[XOrigin] Double precision,[YOrigin] Double precision,[Angle] Double precision)";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = 
                        "CREATE TABLE [SurfaceLinePoints] ([SP_ID] Integer Primary Key AutoIncrement NOT NULL, [SL_ID] Integer References [SurfaceLine] (SL_ID) NOT NULL, " +
                        "[CP_ID] Integer References [CharacteristicPointTypes] (CP_ID),[X] Double precision, [Y] Double precision, [Z] Double precision); " +
                        "CREATE INDEX [SurfaceLinePoints_SL_ID] ON [SurfaceLinePoints] ([SL_ID]); " +
                        "CREATE INDEX [SurfaceLinePoints_CP_ID] ON [SurfaceLinePoints] ([CP_ID])";
                    cmd.ExecuteNonQuery();
                    // CharacteristicPointTypes stays empty until the first WriteSurfaceLines call,
                    // which fills it from the CharacteristicPointType enum.
                    cmd.CommandText =
                        "CREATE TABLE [CharacteristicPointTypes] ([CP_ID] Integer Primary Key NOT NULL, [CP_Name] Text Unique NOT NULL)";
                    cmd.ExecuteNonQuery();

                    // A segment ties a mechanism to a stochastic soil model, and its outline
                    // points are kept in SegmentPoints.
                    cmd.CommandText =
                        "CREATE TABLE [Segment] " +
                        "([SE_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                        "[ME_ID] Integer References [Mechanism] (ME_ID) NOT NULL, " +
                        "[SSM_ID] Integer References [StochasticSoilModel] (SSM_ID) NOT NULL, " +
                        "[SE_Name] Text Unique); " +
                        "CREATE INDEX [Segment_ME_ID] ON [Segment] ([ME_ID]); " +
                        "CREATE INDEX [Segment_SSM_ID] ON [Segment] ([SSM_ID])";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText =
                        "CREATE TABLE [SegmentPoints] " +
                        "([SEGP_ID] Integer Primary Key AutoIncrement NOT NULL, " +
                        "[SE_ID] Integer References [Segment] (SE_ID) NOT NULL, " +
                        "[Xworld] Double precision,[Yworld] Double precision); " +
                        "CREATE INDEX [SegmentPoints_SE_ID] ON [SegmentPoints] ([SE_ID]); ";
                    cmd.ExecuteNonQuery();
                   
                    // Filling the Mechanism table also loads mechanismDictionary, which
                    // InsertSegmentRecord and WriteMechanismPointLocations need in order to
                    // translate enum values into ME_ID keys.
                    WriteMechanisms();
                }
            }
            catch (System.Exception ex)
            {
                if (!HandleExceptions)
                {
                    throw;
                }
                ReportError(ex, path);
            }
        }

        /// <summary>
        /// Opens the database file at 'Path'
        /// </summary>
        /// <param name="path">file path to the database</param>
        public void Open(string path)
        {
            try
            {
                // A missing file surfaces as FileNotFoundException, which ReportError turns into
                // the DBFileNotFoundError message key when HandleExceptions is set.
                if (!File.Exists(path))
                {
                    throw new FileNotFoundException(path);
                }
                
                var connectionstring = CorrectUncPath(path);
                // The connection is opened read-only, so inserts issued through it by the Write
                // methods fail. Only a connection made by New accepts them.
                var connectionStringBuilder = new DbConnectionStringBuilder
                {
                    {"Data Source", connectionstring},
                    {"Version", "3"},
                    {"Read Only", "True"}
                };
                connection = new SQLiteConnection
                {
                    ConnectionString = connectionStringBuilder.ConnectionString
                };
                connection.Open();
                FileName = path;
                //clear temporary dictionaries
                ClearDictionaries();
                using (var cmd = new SQLiteCommand(connection))
                {
                    cmd.CommandText = "PRAGMA foreign_keys; PRAGMA synchronous=OFF; PRAGMA locking_mode = EXCLUSIVE";
                    cmd.ExecuteNonQuery();
                    
                    tablesSchema = connection.GetSchema("TABLES");
                    columnsSchema = connection.GetSchema("COLUMNS");

                    // Files lacking any of the four core tables are rejected. The connection is
                    // closed first and InvalidDataException carries the path as its message.
                    if (!tablesSchema.Select("table_name = 'Materials'").Any()
                        || !tablesSchema.Select("table_name = 'ParameterNames'").Any()
                        || !tablesSchema.Select("table_name = 'ParameterValues'").Any()
                        || !tablesSchema.Select("table_name = 'Stochast'").Any())
                    {
                        Close();
                        throw new InvalidDataException(path);
                    }

                    DataBaseVersion = new Version("1.0");

                    // Check if file contains mechanism values
                    includesMechanisms = tablesSchema.Select("table_name = 'Mechanism'").Any();
                    includesMetadata = tablesSchema.Select("table_name = '_Metadata'").Any();
                    includesStressCurves = tablesSchema.Select("table_name = 'StressCurve'").Any();
                    includesPreconsolidationStresses =
                        tablesSchema.Select("table_name = 'PreconsolidationStresses'").Any();
                    includesPreconsolidationStressStochast =
                        columnsSchema.Select("table_name = 'PreconsolidationStresses' AND column_name = 'ST_ID'").Any();
                    includesMechanismPointLocations =
                        tablesSchema.Select("table_name = 'MechanismPointLocation'").Any();
                    includesLayerParameters = tablesSchema.Select("table_name = 'LayerParameterValues'").Any();
                    includesSegmentCpts = tablesSchema.Select("table_name = 'CPTsLookupSegment'").Any();
                    includesSegmentBorings = tablesSchema.Select("table_name = 'BoringsLookupSegment'").Any();
                    includesBoringLookups = tablesSchema.Select("table_name = 'BoringsLookup2D'").Any();
                    includesCptLookups = tablesSchema.Select("table_name = 'CPTsLookup2D'").Any();
                    includesSoilProfile1DBottoms =
                        columnsSchema.Select("table_name = 'SoilProfile1D' AND column_name = 'BottomLevel'").Any();
                    // Surface lines count as present when the column schema lists any column of
                    // both SurfaceLine and SurfaceLinePoints. The second flag also needs the
                    // SL_Integrated column.
                    includesSurfaceLines = columnsSchema.Select("table_name = 'SurfaceLine'").Any()
                                           && columnsSchema.Select("table_name = 'SurfaceLinePoints'").Any();
                    includesSurfaceLines2 = includesSurfaceLines &&
                                            columnsSchema.Select("table_name = 'SurfaceLine' AND column_name = 'SL_Integrated'").Any();
                    includesSoilProfile1Dlookup2Ds = 
                        columnsSchema.Select("table_name = 'SoilProfile1DLookup2D'").Any(); 

                    // Every metadata row is copied as a string pair. A duplicate key makes Add
                    // throw, and a NULL value cannot be cast to string.
                    if (includesMetadata)
                    {
                        MetaData.Clear();
                        cmd.CommandText = "SELECT * FROM [_Metadata]";
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                MetaData.Add((string)reader[0], (string)reader[1]); 
                            }
                        }

                        // A _Metadata table without a VERSION row makes this lookup throw
                        // KeyNotFoundException. The key is then removed, so MetaData holds only
                        // the other entries.
                        DataBaseVersion = new Version(MetaData["VERSION"]);
                        MetaData.Remove("VERSION");
                    }
                    
                    dbVersionAtLeast1330 = DataBaseVersion.CompareTo(new Version(1, 3, 3, 0)) >= 0;
                    dbVersionAtLeast1500 = DataBaseVersion.CompareTo(new Version(15, 0, 0, 0)) >= 0;
                    dbVersionAtLeast1504 = DataBaseVersion.CompareTo(new Version(15, 0, 4, 0)) >= 0;
                    dbVersionAtLeast1505 = DataBaseVersion.CompareTo(new Version(15, 0, 5, 0)) >= 0;
                    dbVersionAtLeast1506 = DataBaseVersion.CompareTo(new Version(15, 0, 6, 0)) >= 0;
                    dbVersionAtLeast1702 = DataBaseVersion.CompareTo(new Version(17, 2, 0, 0)) >= 0;
                }
            }
            catch (System.Exception ex)
            {
                if (!HandleExceptions)
                {
                    throw;
                }
                ReportError(ex, path);
            }
        }

        /// <summary>
        /// Inserts every MetaData entry into _Metadata inside one transaction. Rows already in the
        /// table are left as they are, so calling this twice inserts each entry twice.
        /// </summary>
        public void WriteMetaData()
        {
            using (var t = connection.BeginTransaction())
            {
                try
                {
                    // The version number is automatically added to the metadata when creating the database.
                    // Therefore, we need to exclude it from this loop, otherwise an error will be thrown.
                    foreach (var metaDatum in MetaData)
                    {
                        // The key comparison is upper-cased, so any casing of VERSION is skipped
                        // and the row New wrote stays the only version entry.
                        if (metaDatum.Key.ToUpper() == "VERSION")
                        {
                            continue;
                        }
                        
                        using (var cmd = new SQLiteCommand("INSERT INTO [_Metadata] ([Key], [Value]) VALUES (@key, @value)", connection))
                        {
                            cmd.Parameters.AddWithValue("@key", metaDatum.Key);
                            cmd.Parameters.AddWithValue("@value", metaDatum.Value);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    t.Commit();
                }
                catch (System.Exception ex)
                {
                    // One failed insert rolls back the whole batch of metadata entries before the
                    // error is rethrown or reported.
                    t.Rollback();
                    if (!HandleExceptions)
                    {
                        throw;
                    }
                    ReportError(ex, FileName);
                }
            }
        }

        /// <summary>
        /// Closes the current connection to the database file
        /// </summary>
        public void Close()
        {
            // The dictionaries are cleared even when no connection is open, so a Read call after
            // Close starts from empty caches.
            ClearDictionaries();
            if (connection == null)
            {
                return;
            }
            connection.Close();
            connection = null;
        }

        /// <summary>
        /// The whole import runs inside InvokeWithoutPublishingEvents, so objects created or
        /// changed while reading publish no data events.
        /// </summary>
        public override void Import()
        {
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                Open(FileName);
                // HandleExceptions is switched on only after Open, so errors while opening still
                // follow the caller's setting, while every read below logs its errors and carries
                // on.
                HandleExceptions = true;
                // Each case reads soils first so that profiles resolve their MA_ID keys against an
                // existing soilDictionary. The SoilSegment case also reads mechanisms and
                // stochastic soil models before the segments that refer to them, and then replaces
                // piping 2D profiles with 1D profiles.
                switch (Type)
                {
                    case Type _ when Type == typeof(Soil):
                        ReadSoils();
                        break;
                    case Type _ when Type == typeof(SoilProfile1D):
                        ReadSoils();
                        ReadSoilProfiles1D();
                        break;
                    case Type _ when Type == typeof(SoilProfile2D):
                        ReadSoils();
                        ReadSoilProfiles2D();
                        break;
                    case Type _ when Type == typeof(SoilProfile):
                        ReadSoils();
                        ReadSoilProfiles1D();
                        ReadSoilProfiles2D();
                        break;
                    case Type _ when Type == typeof(SoilSegment):
                        ReadSoils();
                        ReadSoilProfiles1D();
                        ReadSoilProfiles2D();
                        ReadMechanisms();
                        ReadStochasticSoilModels();
                        ReadSoilSegments();
                        ConvertSoilProfilesForPipingTo1D();
                        break;
                    default:
                        // Any other requested Type is rejected with NotSupportedException, which
                        // escapes the import because it is thrown outside the readers' own
                        // exception handling.
                        throw new NotSupportedException(Type.ToString());
                }

                Close();
            });
        }


        /// <summary>
        /// Close is called only when a connection exists, so disposing twice, or after Close, does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (connection != null)
            {
                Close();
            }
        }
        
        /// <summary>
        /// The stress curve, boring and CPT dictionaries are reset here as well, so a later file
        /// does not reuse objects read from an earlier one.
        /// </summary>
        private void ClearDictionaries()
        {
            // parameterDictionary is not reset here. ReadSoils and the Write methods rebuild it
            // from the file before they use it.
            stressCurveDictionary = null;
            bondStressCurveDictionary = null;
            boringDictionary = null;
            cptDictionary = null;
            soilDictionary = null;
            profile1DDictionary = null;
            profile2DDictionary = null;
            mechanismDictionary = null;
            stochasticSoilModelDictionary = null;
            segmentDictionary = null;
            soilList = null;
        }

        /// <summary>
        /// Requires segments, stochastic soil models and point locations to be readable, plus a
        /// Factory, which is used here without a null check. For each 2D profile in a piping
        /// segment, a 1D profile named after it with _1D appended is fetched from Factory and
        /// filled by cutting the 2D profile at the piping X coordinate.
        /// </summary>
        private void ConvertSoilProfilesForPipingTo1D()
        {
            // The filter is lazy, so each FirstOrDefault below re-runs it over the list that
            // ReadMechanismPointLocations returned.
            var pointLocations = ReadMechanismPointLocations().Where(pl => pl.Mechanism == Mechanism.Piping);

            foreach (var segment in segmentDictionary.Values.Where(s => s.Mechanism == Mechanism.Piping))
            {
                foreach (var sp in segment.StochasticSoilModel.StochasticSoilProfiles)
                {
                    var profile2D = sp.Profile as SoilProfile2D;
                    if (profile2D != null)
                    {
                        // For example a 2D profile named Dike gives the 1D profile name Dike_1D.
                        var name = profile2D.Name + "_1D";
                        var profile1D = (SoilProfile1D) Factory.GetObject(name, typeof(SoilProfile1D));
                        var pl = pointLocations.FirstOrDefault(plp => plp.SoilProfile2D == profile2D);

                        // Without a piping location, or with a NaN X, the 1D profile is not filled
                        // from the 2D geometry and a warning is logged. It still replaces the 2D
                        // profile below, as returned by Factory.
                        if (pl != null && !double.IsNaN(pl.XCoordinate))
                        {
                            // GetSoilProfile1D cuts the 2D profile vertically at the given X.
                            // Assign copies the result into the Factory instance, so references
                            // already held to that object see the new layers.
                            var newProfile1D = profile2D.GetSoilProfile1D(pl.XCoordinate);
                            newProfile1D.Name = name;
                            profile1D.Assign(newProfile1D);
                        }
                        else
                        {
                            var msg = String.Format(LocalizationManager.GetTranslatedText(this, "Missing1DProfile"), profile2D.Name);
                            LogManager.Add(new LogMessage(LogMessageType.Warning, profile2D, msg));
                        }

                        // now make sure all segments use the 1d profile
                        foreach (var seg in segmentDictionary.Values.Where(s => s.Mechanism == Mechanism.Piping))
                        {
                            foreach (var ssp in seg.StochasticSoilModel.StochasticSoilProfiles.Where(s => s.Profile == profile2D))
                            {
                                ssp.Profile = profile1D;
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// reads the materials table, the accompagning parameter names and parameter values
        /// returns a SoilList as a result.
        /// </summary>
        /// <returns>The SoilList containing all the Soil IGeotechnicalParameter</returns>
        public SoilList ReadSoils()
        {
            // Both caches are replaced before reading, so each call yields new Soil entries keyed
            // by MA_ID. With a Factory, the same soil name can still map to an existing object.
            soilDictionary = new Dictionary<long, Soil>();
            soilList = new SoilList();
            var parameterNamesDictionary = new Dictionary<long, string>();
            // The read runs in four steps: material rows, the id-to-name table of parameters,
            // ordinary parameter values per soil, and stochasts per soil. The values need the
            // parameter names, which is why that table is loaded first.
            try
            {
                using (var cmd = new SQLiteCommand("SELECT * FROM [Materials]", connection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var soilName = (string)reader[maName];
                            var key = (long)reader[maId];
                            // With a Factory the soil comes from GetObject by name, so an existing
                            // object of that name is reused and updated. Without one a new Soil is
                            // created.
                            var soil = Factory != null
                                ? (Soil)Factory.GetObject(soilName, typeof(Soil))
                                : new Soil {Name = soilName};
                            // A NULL MA_Descr becomes a null description.
                            soil.Description = reader[maDesc] != DBNull.Value ? (string)reader[maDesc] : null;

                            // Stress curve columns are read only when the StressCurve table
                            // exists. A NULL link gives an empty curve, and a link to a row of the
                            // other SC_Type makes the getter return null.
                            if(includesStressCurves)
                            {
                                soil.StressTable = reader["SC_ID"] != DBNull.Value 
                                    ? GetStressCurve((long)reader["SC_ID"])
                                    : new StressCurve();
                                
                                soil.BondStressTable = reader["BSC_ID"] != DBNull.Value 
                                    ? GetBondStressCurve((long) reader["BSC_ID"]) 
                                    : new BondStressCurve();
                            }

                            soilDictionary.Add(key, soil);
                        }
                    }
                }
                using (var cmd = new SQLiteCommand("SELECT [PN_ID], [PN_Name] FROM [ParameterNames]", connection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // This table is local and maps PN_ID to name, the reverse of
                            // parameterDictionary, for translating the PN_ID column of values and
                            // stochasts.
                            parameterNamesDictionary.Add((long) reader[0], (string) reader[1]);
                        }
                    }
                }
                foreach (var soilEntry in soilDictionary)
                {
                    var soil = soilEntry.Value;
                    var id = soilEntry.Key;
                    // One query per soil. NULL values are filtered out in SQL, so they never reach
                    // SetParameter.
                    using (var cmd = new SQLiteCommand("SELECT [PN_ID], [PV_Value] FROM [ParameterValues] WHERE ([MA_ID] = @id AND [PV_Value] IS NOT NULL)", connection))
                    {
                        cmd.Parameters.AddWithValue("@id", id);
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var name = parameterNamesDictionary[(long) reader[0]];
                                // SetParameter returns false for a name the soil does not accept.
                                // The fallback then scans members marked with XmlOldNameAttribute
                                // and, when one lists this name as an old name, sets the value
                                // under that member's current name.
                                if (!soil.SetParameter(name, reader[1]))
                                {
                                    //This is out of order, it is better to refactor the Xml properties
                                    //inside the core, and implement migration code in the XmlSoilModelIo.
                                    foreach (var member in typeof(Soil).GetMembers())
                                    {
                                        if (Attribute.IsDefined(member, typeof(XmlOldNameAttribute)))
                                        {
                                            var attr =
                                                (XmlOldNameAttribute)
                                                Attribute.GetCustomAttribute(member, typeof(XmlOldNameAttribute));
                                            foreach (var oldName in attr.OldNames)
                                            {
                                                if (oldName == name)
                                                {
                                                    // The local name is reassigned, so the isaquifer
                                                    // check below sees the current member name when an
                                                    // old name was matched.
                                                    name = member.Name;
                                                    soil.SetParameter(name, reader[1]);
                                                }
                                            }
                                        }
                                    }
                                }
                                // prior to 15.0.0 includes isAquifer was stored in soil, in 15+ isAquifer is stored in layer
                                if (!dbVersionAtLeast1500 && name.ToLower() == "isaquifer")
                                {
                                    var isAquifer = Convert.ToBoolean(reader[1]);
                                    // we cannot set soil layer here, so we will pass it out with the soilist
                                    soilList.AquiferDictionary.Add(soil, isAquifer);
                                }
                            }
                        }
                    }
                    using (var cmd = new SQLiteCommand(connection))
                    {
                        cmd.CommandText =
                            "SELECT [PN_ID], [ST_Name], [ST_Dist_Type], [ST_Dev_Type], [ST_Minimum], [ST_Maximum], [ST_Mean], [ST_Deviation], [ST_Variation], [ST_Shift]";
                        if (dbVersionAtLeast1330)
                        {
                            cmd.CommandText += ", [ST_DesignFactor], [ST_DesignDeviation], [ST_Shape], [ST_ShapeB], " +
                                               "[ST_ActualValue], [ST_CorrelationLength], [ST_CorrelationPeriod]";
                        }
                        cmd.CommandText += " FROM [Stochast] WHERE ([MA_ID] = @ma_id)";

                        cmd.Parameters.AddWithValue("@ma_id", id);
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Ordinals follow the SELECT list: 1 name, 2 distribution type, 3
                                // deviation type, 4 minimum, 5 maximum, 6 mean, 7 deviation, 8
                                // variation, 9 shift. DbToDouble turns NULL into NaN, while
                                // GetInt32 on a NULL type column throws.
                                var stochast = new Stochast
                                {
                                    Name = reader.GetString(1),
                                    Variation = DbToDouble(reader.GetValue(8)),
                                    Deviation = DbToDouble(reader.GetValue(7)),
                                    Minimum = DbToDouble(reader.GetValue(4)),
                                    Maximum = DbToDouble(reader.GetValue(5)),
                                    Mean = DbToDouble(reader.GetValue(6)),
                                    Shift = DbToDouble(reader.GetValue(9)),
                                    DistributionType = (DistributionType) reader.GetInt32(2),
                                    DeviationType = (StochastDeviationType) reader.GetInt32(3)
                                };
                                if (dbVersionAtLeast1330)
                                {
                                    stochast.DesignFactor = DbToDouble(reader.GetValue(10));
                                    stochast.DesignDeviation = DbToDouble(reader.GetValue(11));
                                    stochast.Shape = DbToDouble(reader.GetValue(12));
                                    stochast.ShapeB = DbToDouble(reader.GetValue(13));
                                    stochast.ActualValue = DbToDouble(reader.GetValue(14));
                                    stochast.CorrelationLength = DbToDouble(reader.GetValue(15));
                                    stochast.CorrelationPeriod = DbToDouble(reader.GetValue(16));
                                }
                                // Stochasts are set by their stored parameter name directly,
                                // without the old-name fallback used for ordinary values.
                                soil.SetParameter(parameterNamesDictionary[(long) reader[0]], stochast);
                            }
                        }
                    }
                }
                // Soils are added to the list only after all parameters are read. An error caught
                // before this line therefore leaves the list empty, and the error subject below is
                // null.
                soilList.Soils.AddRange(soilDictionary.Values.ToList());
                // Loading the name index here lets a layer write that follows a read reuse
                // existing PN_ID values.
                parameterDictionary = GetIndex(parameterNames);
            }
            catch (System.Exception ex)
            {
                if (!HandleExceptions)
                {
                    throw;
                }
                ReportError(ex, soilList.Soils.LastOrDefault());
            }
            // The list is returned even after a handled error and then holds whatever was
            // completed.
            return soilList;
        }

        /// <summary>
        /// Save multiple materials in database 
        /// </summary>
        /// <param name="soils">Collection of Quarovan.Geotechnics.Gears.Soil instances</param>
        public void WriteSoils(List<Soil> soils)
        {
            // names starts from ParameterNames, so a parameter name already in the file reuses
            // its PN_ID.
            var names = GetIndex(parameterNames);
            // These indexes hold the curves already in the file by name, so soils sharing a curve
            // name store it once and all point to the same SC_ID.
            var stressCurveNameIndex = GetIndex("StressCurve");
            var bondStressCurveNameIndex = GetIndex("BondStressCurve");

            foreach (var soil in soils)
            {
                // Each soil is written in its own transaction. On a handled error that soil's rows
                // are rolled back, the error is reported and the loop stops, so soils after it are
                // not written.
                using (var t = connection.BeginTransaction())
                {
                    try
                    {
                        // MA_Name is unique in the schema, so writing a soil whose name is already
                        // stored throws and ends in the catch below.
                        var id = InsertMaterial(soil);
                        foreach (var kvp in soil.GetOrdinaryParameters())
                        {
                            // A parameter name not yet known is inserted once and added to names,
                            // and later soils in this call reuse its PN_ID.
                            if (!names.ContainsKey(kvp.Key))
                            {
                                names.Add(kvp.Key, InsertParameterName(kvp.Key));
                            }
                            InsertParameterValue(id, names[kvp.Key], kvp.Value);
                        }
                        foreach (var kvp in soil.GetStochasticParameters())
                        {
                            if (!names.ContainsKey(kvp.Key))
                            {
                                names.Add(kvp.Key, InsertParameterName(kvp.Key));
                            }
                            InsertParameterStochast(id, names[kvp.Key], kvp.Value);
                        }
                        //add stresscurve
                        long stressCurveId = 0;
                        long bondStressCurveId = 0;
                        // Only curves with at least one point are stored. A missing or empty curve
                        // leaves stressCurveId at 0, and UpdateMaterialStressCurves then leaves
                        // SC_ID NULL.
                        if (soil.StressTable != null && soil.StressTable.SigmaTaus != null && soil.StressTable.SigmaTaus.Any())
                        {
                            if (!stressCurveNameIndex.ContainsKey(soil.StressTable.Name))
                            {
                                stressCurveId = InsertStressCurve(soil.StressTable);
                                stressCurveNameIndex.Add(soil.StressTable.Name, stressCurveId);
                            }
                            // The id is read back from the index both after a fresh insert and
                            // when the name was already there, so a second soil using curve C gets
                            // the same SC_ID as the first.
                            stressCurveId = stressCurveNameIndex[soil.StressTable.Name];
                        }

                        // add bond stress curves
                        if (soil.BondStressTable != null && soil.BondStressTable.BondStresses != null && soil.BondStressTable.BondStresses.Any())
                        {
                            if (!bondStressCurveNameIndex.ContainsKey(soil.BondStressTable.Name))
                            {
                                bondStressCurveId = InsertBondStressCurve(soil.BondStressTable);
                                bondStressCurveNameIndex.Add(soil.BondStressTable.Name, bondStressCurveId);
                            }
                            bondStressCurveId = bondStressCurveNameIndex[soil.BondStressTable.Name];
                        }

                        UpdateMaterialStressCurves(id, stressCurveId, bondStressCurveId);
                        t.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        t.Rollback();
                        if (!HandleExceptions)
                        {
                            throw;
                        }
                        ReportError(ex, soil);
                        break;
                    }
                }
            }
            // Replaces parameterDictionary with the names known after this call.
            parameterDictionary = names;
        }

        /// <summary>
        /// Upserts a soil during profile writes: it finds or inserts the material, updates or
        /// inserts each parameter value and stochast, and deletes stored values the soil no longer
        /// has. It returns the MA_ID, or 0 after a handled error. Stress curve links are not
        /// written here.
        /// </summary>
        private long UpdateSoil(Soil soil)
        {
            using (var t = connection.BeginTransaction())
            {
                try
                {
                    var id = UpdateMaterial(soil);
                    var ordinaryParameters = soil.GetOrdinaryParameters();
                    foreach (var kvp in ordinaryParameters)
                    {
                        var key = UpdateParameterName(kvp.Key);
                        UpdateParameterValue(id, key, kvp.Value);
                    }
                    // Values stored for this material whose parameter name is absent from the
                    // current ordinary set are deleted. The same is done for stochasts below.
                    CleanupParameterValues(id, ordinaryParameters);
                    var stochasticParameters = soil.GetStochasticParameters();
                    foreach (var kvp in stochasticParameters)
                    {
                        var key = UpdateParameterName(kvp.Key);
                        UpdateParameterStochast(id, key, kvp.Value);
                    }
                    CleanupParameterStochasts(id, stochasticParameters);
                    t.Commit();
                    return id;
                }
                catch (System.Exception ex)
                {
                    t.Rollback();
                    if (!HandleExceptions)
                    {
                        throw;
                    }
                    ReportError(ex, soil);
                    return 0L;
                }
            }
        }

        /// <summary>
        /// Looks a material up by name and returns its MA_ID, inserting a new row when the name is
        /// absent. For an existing row only the description is compared and updated.
        /// </summary>
        private long UpdateMaterial(Soil soil)
        {
            long id;
            using (var cmd = new SQLiteCommand("SELECT [MA_ID], [MA_Descr] FROM [Materials] WHERE ([MA_Name] = @name)", connection))
            {
                cmd.Parameters.AddWithValue("@name", soil.Name);
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        id = (long) reader[maId];
                        // The as cast turns a NULL description into null, so a soil with a null
                        // description and a NULL column compare equal and no update is issued.
                        var desc = reader[maDesc] as string;
                        if (desc != soil.Description)
                        {
                            using (
                                var cmd2 =
                                    new SQLiteCommand("UPDATE [Materials] SET [MA_Descr] = @descr WHERE ([MA_ID] = @id)",
                                                      connection))
                            {
                                cmd2.Parameters.AddWithValue("@descr", soil.Description);
                                cmd2.Parameters.AddWithValue("@id", id);
                                cmd2.ExecuteNonQuery();
                            }
                        }
                    }
                    else
                    {
                        id = InsertMaterial(soil);
                    }
                }
            }
            return id;
        }

        /// <summary>
        /// Save a material in the database
        /// </summary>
        /// <param name="soil">Quarovan.Geotechnics.Gears.Soil object</param>
        private long InsertMaterial(Soil soil)
        {
            // A null soil yields id 0, which the layer writers store as MA_ID meaning no soil.
            if (soil == null)
            {
                return 0;
            }
            using (
                var cmd =
                    new SQLiteCommand(
                        "INSERT INTO [Materials] ([MA_Name], [MA_Descr]) VALUES (@name, @descr) ; SELECT last_insert_rowid()",
                        connection))
            {
                cmd.Parameters.AddWithValue("@name", soil.Name);
                cmd.Parameters.AddWithValue("@descr", soil.Description);
                // The trailing SELECT last_insert_rowid() makes ExecuteScalar return the new row's
                // MA_ID as a long.
                return (long) cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Returns the PN_ID for a name, inserting the name when it is not in ParameterNames.
        /// Unlike the parameterDictionary path, this queries the file every time.
        /// </summary>
        private long UpdateParameterName(string name)
        {
            long id;
            using (var cmd = new SQLiteCommand("SELECT [PN_ID] FROM [ParameterNames] WHERE ([PN_Name] = @name)", connection))
            {
                cmd.Parameters.AddWithValue("@name", name);
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        id = (long) reader[pnId];
                    }
                    else
                    {
                        id = InsertParameterName(name);
                    }
                }
            }
            return id;
        }

        private long InsertParameterName(string name)
        {
            using (
                var cmd =
                    new SQLiteCommand(
                        "INSERT INTO [ParameterNames] ([PN_Name]) VALUES (@Name); SELECT last_insert_rowid()", connection))
            {
                cmd.Parameters.AddWithValue("@Name", name);
                return (long) cmd.ExecuteScalar();
            }
        }
        
        /// <summary>
        /// Updates the value of a material and parameter pair when a row exists, and otherwise
        /// inserts one. ParameterToDb turns the value into a double or NULL before binding.
        /// </summary>
        private void UpdateParameterValue(long materialId, long parameterId, object value)
        {
            using (var cmd = new SQLiteCommand("SELECT [PV_ID], [PV_Value] FROM [ParameterValues] WHERE ([MA_ID] = @ma_id AND [PN_ID] = @pn_id)", connection))
            {
                cmd.Parameters.AddWithValue("@ma_id", materialId);
                cmd.Parameters.AddWithValue("@pn_id", parameterId);
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        using (var cmd2 = new SQLiteCommand("UPDATE [ParameterValues] SET [PV_Value] = @pv_value WHERE ([MA_ID] = @ma_id and [PN_ID] = @pn_id)", connection))
                        {
                            cmd2.Parameters.AddWithValue("@ma_id", materialId);
                            cmd2.Parameters.AddWithValue("@pn_id", parameterId);
                            cmd2.Parameters.AddWithValue("@pv_value", ParameterToDb(value));
                            cmd2.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        InsertParameterValue(materialId, parameterId, value);
                    }
                }
            }
        }

        /// <summary>
        /// The row id that ExecuteScalar returns is ignored, and callers only rely on the insert
        /// taking place.
        /// </summary>
        private void InsertParameterValue(long materialId, long parameterId, object value)
        {
            using (var cmd = new SQLiteCommand("INSERT INTO [ParameterValues] ([MA_ID], [PN_ID], [PV_Value]) VALUES (@ma_id, @pn_id, @pv_value) ; SELECT last_insert_rowid()", connection))
            {
                cmd.Parameters.AddWithValue("@ma_id", materialId);
                cmd.Parameters.AddWithValue("@pn_id", parameterId);
                cmd.Parameters.AddWithValue("@pv_value", ParameterToDb(value));
                cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// ParameterValues and ParameterNames share only the PN_ID column, so the NATURAL JOIN
        /// pairs each value with its name. Rows whose name is not a key of usedParameters are
        /// deleted while the reader is still open.
        /// </summary>
        private void CleanupParameterValues(long materialId, Dictionary<string, object> usedParameters)
        {
            using (var cmd = new SQLiteCommand("SELECT [PV_ID], [PN_ID], [PN_Name] FROM [ParameterValues] NATURAL JOIN [ParameterNames] WHERE ([MA_ID] = @ma_id)", connection))
            {
                cmd.Parameters.AddWithValue("@ma_id", materialId);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!usedParameters.ContainsKey((string) reader[2]))
                        {
                            DeleteParameterValue(materialId, (long) reader[1]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The delete removes every value row for the material and parameter pair. Any exception is
        /// swallowed and reported only through the false return, which CleanupParameterValues
        /// ignores.
        /// </summary>
        private bool DeleteParameterValue(long materialId, long parameterId)
        {
            try
            {
                using (var cmd = new SQLiteCommand("DELETE FROM [ParameterValues] WHERE ([MA_ID] = @ma_id AND [PN_ID] = @pn_id)", connection))
                {
                    cmd.Parameters.AddWithValue("@ma_id", materialId);
                    cmd.Parameters.AddWithValue("@pn_id", parameterId);
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Updates a stochast in place when one exists for the material and parameter, otherwise
        /// inserts it. All sixteen stochast columns are written whatever version the file was
        /// opened as.
        /// </summary>
        private void UpdateParameterStochast(long materialId, long parameterId, Stochast stochast)
        {
            using (var cmd = new SQLiteCommand("SELECT [ST_ID] FROM [Stochast] WHERE ([MA_ID] = @ma_id AND [PN_ID] = @pn_id)", connection))
            {
                cmd.Parameters.AddWithValue("@ma_id", materialId);
                cmd.Parameters.AddWithValue("@pn_id", parameterId);
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        var id = (long) reader[0];
                        using (var cmd2 = new SQLiteCommand("UPDATE [Stochast] SET [ST_Name] = @st_name, " +
                                                            "[ST_Dist_Type] = @st_dist_type, " +
                                                            "[ST_Dev_Type] = @st_dev_type, " + "[ST_Minimum] = @st_minimum, " +
                                                            "[ST_Maximum] = @st_maximum, " + "[ST_Mean] = @st_mean, " +
                                                            "[ST_Deviation] = @st_deviation, " + "[ST_Variation] = @st_variation, " +
                                                            "[ST_Shift] = @st_shift, " + "[ST_DesignFactor] = @st_designfactor, " +
                                                            "[ST_DesignDeviation] = @st_designdeviation, " +
                                                            "[ST_Shape] = @st_shape, " + "[ST_ShapeB] = @st_shapeb, " +
                                                            "[ST_ActualValue] = @st_actualvalue, " +
                                                            "[ST_CorrelationLength] = @st_correlationlength, " +
                                                            "[ST_CorrelationPeriod] = @st_correlationperiod WHERE ([ST_ID] = @st_ID)", connection))
                        {
                            cmd2.Parameters.AddWithValue("@st_ID", id);
                            cmd2.Parameters.AddWithValue("@st_name", stochast.Name);
                            cmd2.Parameters.AddWithValue("@st_dist_type", (int) stochast.DistributionType);
                            cmd2.Parameters.AddWithValue("@st_dev_type", (int) stochast.DeviationType);
                            cmd2.Parameters.AddWithValue("@st_minimum", DoubleToDb(stochast.Minimum));
                            cmd2.Parameters.AddWithValue("@st_maximum", DoubleToDb(stochast.Maximum));
                            cmd2.Parameters.AddWithValue("@st_mean", DoubleToDb(stochast.Mean));
                            cmd2.Parameters.AddWithValue("@st_deviation", DoubleToDb(stochast.Deviation));
                            cmd2.Parameters.AddWithValue("@st_variation", DoubleToDb(stochast.Variation));
                            cmd2.Parameters.AddWithValue("@st_shift", DoubleToDb(stochast.Shift));
                            cmd2.Parameters.AddWithValue("@st_designfactor", DoubleToDb(stochast.DesignFactor));
                            cmd2.Parameters.AddWithValue("@st_designdeviation", DoubleToDb(stochast.DesignDeviation));
                            cmd2.Parameters.AddWithValue("@st_shape", DoubleToDb(stochast.Shape));
                            cmd2.Parameters.AddWithValue("@st_shapeb", DoubleToDb(stochast.ShapeB));
                            cmd2.Parameters.AddWithValue("@st_actualvalue", DoubleToDb(stochast.ActualValue));
                            cmd2.Parameters.AddWithValue("@st_correlationlength", DoubleToDb(stochast.CorrelationLength));
                            cmd2.Parameters.AddWithValue("@st_correlationperiod", DoubleToDb(stochast.CorrelationPeriod));
                            cmd2.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        InsertParameterStochast(materialId, parameterId, stochast);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a stochast and returns its ST_ID. NaN fields become NULL through DoubleToDb, and
        /// enum types are stored as their integer values.
        /// </summary>
        private long InsertParameterStochast(long materialId, long parameterId, Stochast stochast)
        {
            using (
                var cmd2 =
                    new SQLiteCommand(
                        "INSERT INTO [Stochast] ([MA_ID], [PN_ID], [ST_Name], [ST_Dist_Type], " +
                        "[ST_Dev_Type], [ST_Minimum], [ST_Maximum], [ST_Mean], [ST_Deviation], [ST_Variation], [ST_Shift], " +
                        "[ST_DesignFactor], [ST_DesignDeviation], [ST_Shape], [ST_ShapeB], [ST_ActualValue], [ST_CorrelationLength], [ST_CorrelationPeriod]" +
                        ")" +
                        "VALUES (@ma_id, @pn_id, @st_name, @st_dist_type, @st_dev_type, @st_minimum, " +
                        "@st_maximum, @st_mean, @st_deviation, @st_variation, @st_shift, " +
                        "@st_designfactor, @st_designdeviation, @st_shape, @st_shapeb, @st_actualvalue, @st_correlationlength, @st_correlationperiod" +
                        ")" +
                        "; SELECT last_insert_rowid()", connection))
            {
                cmd2.Parameters.AddWithValue("@ma_id", materialId);
                cmd2.Parameters.AddWithValue("@pn_id", parameterId);
                cmd2.Parameters.AddWithValue("@st_name", stochast.Name);
                cmd2.Parameters.AddWithValue("@st_dist_type", (int) stochast.DistributionType);
                cmd2.Parameters.AddWithValue("@st_dev_type", (int) stochast.DeviationType);
                cmd2.Parameters.AddWithValue("@st_minimum", DoubleToDb(stochast.Minimum));
                cmd2.Parameters.AddWithValue("@st_maximum", DoubleToDb(stochast.Maximum));
                cmd2.Parameters.AddWithValue("@st_mean", DoubleToDb(stochast.Mean));
                cmd2.Parameters.AddWithValue("@st_deviation", DoubleToDb(stochast.Deviation));
                cmd2.Parameters.AddWithValue("@st_variation", DoubleToDb(stochast.Variation));
                cmd2.Parameters.AddWithValue("@st_shift", DoubleToDb(stochast.Shift));
                cmd2.Parameters.AddWithValue("@st_designfactor", DoubleToDb(stochast.DesignFactor));
                cmd2.Parameters.AddWithValue("@st_designdeviation", DoubleToDb(stochast.DesignDeviation));
                cmd2.Parameters.AddWithValue("@st_shape", DoubleToDb(stochast.Shape));
                cmd2.Parameters.AddWithValue("@st_shapeb", DoubleToDb(stochast.ShapeB));
                cmd2.Parameters.AddWithValue("@st_actualvalue", DoubleToDb(stochast.ActualValue));
                cmd2.Parameters.AddWithValue("@st_correlationlength", DoubleToDb(stochast.CorrelationLength));
                cmd2.Parameters.AddWithValue("@st_correlationperiod", DoubleToDb(stochast.CorrelationPeriod));
                return (long) cmd2.ExecuteScalar();
            }
        }

        /// <summary>
        /// Reads one stochast by ST_ID with the same ordinal layout as ReadSoils and returns null
        /// when no row has that id.
        /// </summary>
        private Stochast ReadSeparateStochast(long stochastId)
        {
            Stochast stochast = null;
            using (var cmd2 = new SQLiteCommand(connection))
            {
                cmd2.CommandText =
                    "SELECT [PN_ID], [ST_Name], [ST_Dist_Type], [ST_Dev_Type], [ST_Minimum], [ST_Maximum], " +
                    "[ST_Mean], [ST_Deviation], [ST_Variation], [ST_Shift]";
                if (dbVersionAtLeast1330)
                {
                    cmd2.CommandText += ", [ST_DesignFactor], [ST_DesignDeviation], [ST_Shape], [ST_ShapeB], " +
                                       "[ST_ActualValue], [ST_CorrelationLength], [ST_CorrelationPeriod]";
                }
                cmd2.CommandText += " FROM [Stochast] WHERE ([ST_ID] = @st_id)";

                cmd2.Parameters.AddWithValue("@st_id", stochastId);
                using (var reader = cmd2.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        stochast = new Stochast
                        {
                            Name = reader.GetString(1),
                            Variation = DbToDouble(reader.GetValue(8)),
                            Deviation = DbToDouble(reader.GetValue(7)),
                            Minimum = DbToDouble(reader.GetValue(4)),
                            Maximum = DbToDouble(reader.GetValue(5)),
                            Mean = DbToDouble(reader.GetValue(6)),
                            Shift = DbToDouble(reader.GetValue(9)),
                            DistributionType = (DistributionType) reader.GetInt32(2),
                            DeviationType = (StochastDeviationType) reader.GetInt32(3)
                        };
                        if (dbVersionAtLeast1330)
                        {
                            stochast.DesignFactor = DbToDouble(reader.GetValue(10));
                            stochast.DesignDeviation = DbToDouble(reader.GetValue(11));
                            stochast.Shape = DbToDouble(reader.GetValue(12));
                            stochast.ShapeB = DbToDouble(reader.GetValue(13));
                            stochast.ActualValue = DbToDouble(reader.GetValue(14));
                            stochast.CorrelationLength = DbToDouble(reader.GetValue(15));
                            stochast.CorrelationPeriod = DbToDouble(reader.GetValue(16));
                        }
                    }
                }
            }
            return stochast;
        }

        /// <summary>
        /// A curve id of 0 leaves the matching column untouched, so a soil without curves keeps
        /// NULL links.
        /// </summary>
        private void UpdateMaterialStressCurves(long materialId, long stressCurveId, long bondStressCurveId)
        {
            // Update stress table - if id  is 0 don't bother
            if (stressCurveId != 0)
            {
                using (var cmd = new SQLiteCommand("UPDATE [Materials] SET [SC_ID] = @sc_id WHERE ([MA_ID] = @ma_id)", connection))
                {
                    cmd.Parameters.AddWithValue("@ma_id", materialId);
                    cmd.Parameters.AddWithValue("@sc_id", stressCurveId);
                    cmd.ExecuteNonQuery();
                }
            }

            // Update bondstress table - if id  is 0 don't bother
            if (bondStressCurveId != 0)
            {
                using (var cmd = new SQLiteCommand("UPDATE [Materials] SET [BSC_ID] = @bsc_id WHERE ([MA_ID] = @ma_id)", connection))
                {
                    cmd.Parameters.AddWithValue("@ma_id", materialId);
                    cmd.Parameters.AddWithValue("@bsc_id", bondStressCurveId);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Cached by SC_ID, so soils referring to the same bond stress curve share one instance.
        /// Returns null when stress curves are absent or the row is missing or has the other
        /// SC_Type, and such nulls are not cached.
        /// </summary>
        private BondStressCurve GetBondStressCurve(long id)
        {
            if (!includesStressCurves)
            {
                return null;
            }

            if (bondStressCurveDictionary == null)
            {
                bondStressCurveDictionary = new Dictionary<long, BondStressCurve>();
            }
            if (bondStressCurveDictionary.ContainsKey(id))
            {
                return bondStressCurveDictionary[id];
            }
            var stressCurve = new BondStressCurve();
            using (var cmd = new SQLiteCommand("SELECT [SC_ID], [SC_Name], [SC_Descr], [SC_Type] FROM [StressCurve] WHERE ([SC_ID] = @sc_id " +
                                               "AND [SC_Type] = 'BondStressCurve') ", connection))
            {
                cmd.Parameters.AddWithValue("@sc_id", id);
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // ToString on a NULL description gives an empty string rather than null.
                        stressCurve.Name = reader[1].ToString();
                        stressCurve.Description = reader[2].ToString();
                    }
                    else
                    {
                        //if bond stress curve doesn't exist, return null
                        return null;
                    }
                }
            }
            using (
                var cmd =
                    new SQLiteCommand(
                        "SELECT [Sigma], [Tau] FROM [SigmaTauValues] WHERE ([SC_ID] = @sc_id) ORDER BY [STV_ID]",
                        connection))
            {
                cmd.Parameters.AddWithValue("@sc_id", id);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var bondStress = new BondStress
                        {
                            Sigma = Convert.ToDouble(reader[0]),
                            Tau = Convert.ToDouble(reader[1])
                        };
                        stressCurve.AddBondStress(bondStress, -1);
                    }
                }
            }
            // The curve is cached only after its points are added, so a lookup that fails part way
            // caches nothing.
            bondStressCurveDictionary.Add(id, stressCurve);
            return stressCurve;
        }

        /// <summary>
        /// Works like GetBondStressCurve but for rows of type StressCurve, and also reads
        /// TauCharacteristic and TauMean for each point.
        /// </summary>
        private StressCurve GetStressCurve(long id)
        {
            if (!includesStressCurves)
            {
                return null;
            }

            if (stressCurveDictionary == null)
            {
                stressCurveDictionary = new Dictionary<long, StressCurve>();
            }
            if (stressCurveDictionary.ContainsKey(id))
            {
                return stressCurveDictionary[id];
            }
            var stressCurve = new StressCurve();
            using (var cmd = new SQLiteCommand("SELECT [SC_ID], [SC_Name], [SC_Descr], [SC_Type] FROM [StressCurve] WHERE ([SC_ID] = @sc_id " +
                                               "AND [SC_Type] = 'StressCurve')", connection))
            {
                cmd.Parameters.AddWithValue("@sc_id", id);
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        stressCurve.Name = reader[1].ToString();
                        stressCurve.Description = reader[2].ToString();
                    }
                    else
                    {
                        //if stress curve doesn't exist, return null
                        return null;
                    }
                }
            }
            using (
                var cmd =
                    new SQLiteCommand(
                        "SELECT [Sigma], [Tau], [TauCharacteristic], [TauMean] FROM [SigmaTauValues] WHERE ([SC_ID] = @sc_id) ORDER BY [STV_ID]",
                        connection))
            {
                cmd.Parameters.AddWithValue("@sc_id", id);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var sigmaTau = new SigmaTau
                        {
                            Sigma = Convert.ToDouble(reader[0]),
                            Tau = Convert.ToDouble(reader[1]),
                            TauCharacteristic = Convert.ToDouble(reader[2]),
                            TauMean = Convert.ToDouble(reader[3])
                        };
                        stressCurve.AddSigmaTau(sigmaTau, -1);
                    }
                }
            }
            stressCurveDictionary.Add(id, stressCurve);
            return stressCurve;
        }

        /// <summary>
        /// Works like CleanupParameterValues for the Stochast table. Stress stochasts stored with
        /// MA_ID 0 never match a real material id and are left alone.
        /// </summary>
        private void CleanupParameterStochasts(long materialId, Dictionary<string, Stochast> usedStochasts)
        {
            using (var cmd = new SQLiteCommand("SELECT [ST_ID], [PN_ID], [PN_Name] FROM [Stochast] NATURAL JOIN [ParameterNames] WHERE ([MA_ID] = @ma_id)", connection))
            {
                cmd.Parameters.AddWithValue("@ma_id", materialId);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!usedStochasts.ContainsKey((string) reader[2]))
                        {
                            DeleteParameterStochast(materialId, (long) reader[1]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any exception is swallowed, and the returned flag is not checked by
        /// CleanupParameterStochasts.
        /// </summary>
        private bool DeleteParameterStochast(long materialId, long parameterId)
        {
            try
            {
                using (var cmd = new SQLiteCommand("DELETE FROM [Stochast] WHERE ([MA_ID] = @ma_id AND [PN_ID] = @pn_id)", connection))
                {
                    cmd.Parameters.AddWithValue("@ma_id", materialId);
                    cmd.Parameters.AddWithValue("@pn_id", parameterId);
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }


        public List<SoilProfile1D> ReadSoilProfiles1D()
        {
            // Reads profiles with plain SoilLayer1D layers. The generic overload lets a caller
            // choose a derived layer type, whose extra properties ReadLayerParameters then fills.
            return ReadSoilProfiles1D<SoilLayer1D>();
        }

        /// <summary>
        /// Reads all the SoilProfile1D records from the current database
        /// </summary>
        /// <returns>List of SoilProfile1D instances</returns>
        public List<SoilProfile1D> ReadSoilProfiles1D<T>() where T: SoilLayer1D, new()
        {
            // The dictionary is replaced at once, so a handled error later still leaves a usable,
            // partly filled dictionary. Soils are read first when they have not been read yet,
            // because layers resolve MA_ID through soilDictionary.
            profile1DDictionary = new Dictionary<long, SoilProfile1D>();
            if (soilDictionary == null)
            {
                soilList = ReadSoils();
            }
            try
            {
                var sql = includesSoilProfile1DBottoms
                    ? "SELECT [SP1D_ID], [SP1D_Name], [RDX], [RDY], [BottomLevel] FROM [SoilProfile1D]"
                    : "SELECT [SP1D_ID], [SP1D_Name], [RDX], [RDY] FROM [SoilProfile1D]";
                if (dbVersionAtLeast1504)
                {
                    if (includesSoilProfile1DBottoms)
                    {
                        sql =
                            "SELECT [SP1D_ID], [SP1D_Name], [RDX], [RDY], [BottomLevel], [ChangeLog] FROM [SoilProfile1D]";
                    }
                    else
                    {
                        sql = "SELECT [SP1D_ID], [SP1D_Name], [RDX], [RDY], [ChangeLog] FROM [SoilProfile1D]";
                    }
                }
                using (var cmd = new SQLiteCommand(sql, connection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var profileName = (string) reader[1];
                            var key = (long) reader[0];
                            // With a Factory the profile object is looked up by name and its
                            // layers are cleared below before the stored ones are added.
                            var profile = Factory != null
                                ? (SoilProfile1D) Factory.GetObject(profileName, typeof(SoilProfile1D))
                                : new SoilProfile1D { Name = profileName };
                            // Coordinates that are not stored as doubles, including NULL, become
                            // NaN.
                            profile.X = (reader[2] is double) ? (double) reader[2] : double.NaN;
                            profile.Y = (reader[3] is double) ? (double) reader[3] : double.NaN;
                            if (includesSoilProfile1DBottoms)
                            {
                                profile.BottomLevel = (reader[4] is double) ? (double) reader[4] : double.NaN;
                            }
                            if (dbVersionAtLeast1504)
                            {
                                if (includesSoilProfile1DBottoms)
                                {
                                    profile.ChangeLog = reader[5] is string ? (string) reader[5] : null;
                                }
                                else
                                {
                                    profile.ChangeLog = reader[4] is string ? (string) reader[4] : null;
                                }
                            }
                            profile.Layers.Clear();
                            profile1DDictionary.Add(key, profile);
                        }
                    }
                }

                // Sorting by profile and LayerNumber gives the order in which layers are appended.
                // A layer whose SP1D_ID has no profile row makes the dictionary lookup throw.
                using (
                    var cmd =
                        new SQLiteCommand(
                            "SELECT [SL1D_ID], [SP1D_ID], [MA_ID], [LayerNumber], [TopLevel] FROM [SoilLayer1D] ORDER BY [SP1D_ID], [LayerNumber]",
                            connection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var layerId = (long)reader[0];
                            var profile1DKey = (long) reader[1];
                            var profile = profile1DDictionary[profile1DKey];
                            var soilKey = (long) reader[2];
                            // Id is L plus the stored LayerNumber, so layer number 0 gets Id L0.
                            // Name is set after the Add to the 1-based position in the profile, so
                            // the first layer is named 1.
                            var layer = new T
                            {
                                Id = "L" + reader[3],
                                TopLevel = reader[4] is double ? (double) reader[4] : double.NaN,
                            };
                            // Layer parameters are applied before the soil, so a parameter named
                            // like a property such as IsAquifer is set first and may be
                            // overwritten by the aquifer step below.
                            if (includesLayerParameters)
                            {
                                ReadLayerParameters(layer, layerId);
                            }
                            // MA_ID 0 is what the writers store for a layer without soil, so no
                            // soil lookup or error happens for it.
                            if (soilKey != 0)
                            {
                                if (soilDictionary != null && soilDictionary.ContainsKey(soilKey))
                                {
                                    layer.Soil = soilDictionary[soilKey];
                                }
                                else
                                {
                                    var msg = String.Format(
                                        LocalizationManager.GetTranslatedText(this, "UndefinedSoilErrorSoilProfile1D"),
                                        profile1DDictionary[profile1DKey].Name);
                                    // The message names the profile, so each profile with missing
                                    // soils adds one error whatever the number of bad layers.
                                    if (ErrorMessages.All(m => m.Message != msg))
                                    {
                                        ErrorMessages.Add(new LogMessage(LogMessageType.Error, this, msg));
                                    }
                                }

                                //prior to 15.0.0 layer.IsAquifer was stored in soil, now it is stored in layer
                                //because we don't know in which profile RTOconstructor will end up We need to assign result at a
                                //higher level
                                if (!dbVersionAtLeast1500 && soilList.AquiferDictionary.ContainsKey(layer.Soil))
                                {
                                    layer.IsAquifer = soilList.AquiferDictionary[layer.Soil];
                                }
                            }

                            profile.Layers.Add(layer);
                            layer.Name = profile.Layers.Count.ToString();
                        }
                    }
                }
                // Preconsolidation stresses are read after all profiles exist, one query per
                // profile.
                foreach (var entry in profile1DDictionary)
                {
                    // preconsolidation stresses
                    ReadPreconsolidationStresses(entry.Key, entry.Value);
                }
            }
            catch (System.Exception ex)
            {
                if (!HandleExceptions)
                {
                    throw;
                }
                // The subject passed to ReportError is the last dictionary entry as a key and
                // value pair, or a default pair when nothing was read.
                ReportError(ex, profile1DDictionary.LastOrDefault());
            }
            return profile1DDictionary.Values.ToList();
        }

        /// <summary>
        /// saves a list of 1D soilprofiles
        /// </summary>
        /// <param name="profiles">List of Quarovan.Geotuchnics.Gears.Model.SoilProfile1D instances</param>
        public void WriteSoilProfile1Ds(List<SoilProfile1D> profiles)
        {
            // The material index is loaded once. Soils written during this call are added to it,
            // so a soil shared by several layers or profiles is stored once and reused by name.
            var materials = GetIndex(SoilModelDatabase.materials);
            // The parameter index is rebuilt from the file because InsertSoilLayerParameter reads
            // and extends parameterDictionary.
            parameterDictionary = GetIndex(parameterNames);
            foreach (var profile in profiles)
            {
                using (var t = connection.BeginTransaction())
                {
                    try
                    {
                        // Each profile is written in its own transaction, and a handled error
                        // rolls back that profile and stops the loop. SP1D_Name is unique, so a
                        // name already in the file ends up in the catch.
                        var profileId = InsertProfile1DRecord(profile);
                        var layerNumber = 0;
                        foreach (var layer in profile.Layers)
                        {
                            var materialId = 0L;
                            if (layer.Soil != null)
                            {
                                // A soil name already in the file reuses its MA_ID without its
                                // parameters being updated. Only new names go through UpdateSoil.
                                if (!materials.ContainsKey(layer.Soil.Name))
                                {
                                    materials.Add(layer.Soil.Name, UpdateSoil(layer.Soil));
                                }
                                materialId = materials[layer.Soil.Name];
                            }
                            // Layers are numbered from 0 in list order, which ReadSoilProfiles1D
                            // relies on to restore that order.
                            var layerId = InsertLayer1DRecord(layer, profileId, materialId, layerNumber);
                            // IsAquifer and WaterpressureInterpolationModel are written for every
                            // layer as layer parameters. ParameterToDb stores the bool as 1.0 or
                            // 0.0 and the enum as its numeric value.
                            InsertSoilLayerParameter(layer, layerId, "IsAquifer", layer.IsAquifer);
                            InsertSoilLayerParameter(layer, layerId, "WaterpressureInterpolationModel", layer.WaterpressureInterpolationModel);

                            // Only subclasses of SoilLayer1D have extra properties, so the
                            // reflection pass is skipped for plain layers.
                            if (layer.GetType() != typeof(SoilLayer1D))
                            {
                                InsertCustomSoilLayer1DParameters(layer, layerId);
                            }

                            layerNumber++;
                        }
                        // preconsolidation stresses
                        if (profile.PreconsolidationStresses.Count > 0)
                        {
                            WritePreconsolidationStressRecords(profileId, profile);
                        }
                        t.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        t.Rollback();
                        if (!HandleExceptions)
                        {
                            throw;
                        }
                        ReportError(ex, profile);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// NaN coordinates and bottom level are bound as they are, and the readers turn any stored
        /// value that is not a double back into NaN.
        /// </summary>
        private long InsertProfile1DRecord(SoilProfile1D profile)
        {
            using (var cmd = new SQLiteCommand("INSERT INTO [SoilProfile1D] ([SP1D_Name], [RDX], [RDY], [BottomLevel], [ChangeLog]) " +
                                             "VALUES (@name, @x, @y, @l, @c) ; SELECT last_insert_rowid()", connection))
            {
                cmd.Parameters.AddWithValue("@name", profile.Name);
                cmd.Parameters.AddWithValue("@x", profile.X);
                cmd.Parameters.AddWithValue("@y", profile.Y);
                cmd.Parameters.AddWithValue("@l", profile.BottomLevel);
                cmd.Parameters.AddWithValue("@c", profile.ChangeLog ?? (object)DBNull.Value);
                return (long) cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// A null layer returns 0 without inserting. WriteSoilProfile1Ds still passes that 0 on as
        /// the layer id for its parameter rows.
        /// </summary>
        private long InsertLayer1DRecord(SoilLayer1D layer, long profileId, long materialId, int layerNumber)
        {
            if (layer == null)
            {
                return 0;
            }
            using (
                var cmd =
                    new SQLiteCommand(
                        "INSERT INTO [SoilLayer1D] ([SP1D_ID], [MA_ID], [LayerNumber], [TopLevel]) " +
                        "VALUES (@sp_ID, @ma_id, @number, @level); SELECT last_insert_rowid()", connection))
            {
                cmd.Parameters.AddWithValue("@sp_ID", profileId);
                cmd.Parameters.AddWithValue("@ma_id", materialId);
                cmd.Parameters.AddWithValue("@number", layerNumber);
                cmd.Parameters.AddWithValue("@level", layer.TopLevel);
                return (long) cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Registers an unknown parameter name first, so the PN_ID exists both in the file and in
        /// parameterDictionary. Returns the new row id, or 0 when the layer is neither 1D nor 2D.
        /// </summary>
        private long InsertSoilLayerParameter(SoilLayer layer, long layerId, string parameter, object value)
        {
            if (!parameterDictionary.ContainsKey(parameter))
            {
                var parameterId = InsertParameterName(parameter);
                parameterDictionary.Add(parameter, parameterId);
            }
            var parameterKey = parameterDictionary[parameter];
            string query;
            if (layer is SoilLayer1D)
            {
                // For 1D layers, strings go to PV_Text and other values to PV_Value. For 2D layers
                // every value goes to PV_Value, so a string there passes through ParameterToDb.
                query = value is string
                    ? "INSERT INTO [LayerParameterValues] ([SL1D_ID], [PN_ID], [PV_Text]) VALUES (@sl_id, @pn_id, @pv_value) ; SELECT last_insert_rowid()"
                    : "INSERT INTO [LayerParameterValues] ([SL1D_ID], [PN_ID], [PV_Value]) VALUES (@sl_id, @pn_id, @pv_value) ; SELECT last_insert_rowid()";
            } 
            else if (layer is SoilLayer2D)
            {
                query =
                        "INSERT INTO [LayerParameterValues] ([SL2D_ID], [PN_ID], [PV_Value]) VALUES (@sl_id, @pn_id, @pv_value) ; SELECT last_insert_rowid()";
            } else
            {
                return 0;
            }

            using (var cmd = new SQLiteCommand(query, connection))
            {
                cmd.Parameters.AddWithValue("@sl_id", layerId);
                cmd.Parameters.AddWithValue("@pn_id", parameterKey);

                if (value is string)
                {
                    cmd.Parameters.AddWithValue("@pv_value", value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@pv_value", ParameterToDb(value));
                }

                return (long)cmd.ExecuteScalar();
            }
        }
        /// <summary>
        /// Applies a layer's stored parameters by reflection. Names are matched to public
        /// properties directly, or through XmlOldNameAttribute, and unmatched names are skipped.
        /// </summary>
        private void ReadLayerParameters(SoilLayer layer, long layerId)
        {
            string sql = null;
            if (layer is SoilLayer1D)
            {
                sql = "SELECT [PV_Value], [PV_Text], [PN_Name] FROM [LayerParameterValues] NATURAL JOIN [ParameterNames] WHERE [SL1D_ID] = @sl_id";
            }
            else if (layer is SoilLayer2D)
            {
                sql = "SELECT [PV_Value], [PV_Text], [PN_Name] FROM [LayerParameterValues] NATURAL JOIN [ParameterNames] WHERE [SL2D_ID] = @sl_id";
            }

            if (!dbVersionAtLeast1500 && sql != null)
            {
                sql = sql.Replace("[PV_Text]", "[PV_Value] AS PV_Text");
            }

            using (var cmd = new SQLiteCommand(sql, connection))
            {
                cmd.Parameters.AddWithValue("@sl_id", layerId);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var name = reader[2] as string;
                        var propInfo = layer.GetType().GetProperty(name);
                        // This model is read as an integer and cast to the enum, matching
                        // ParameterToDb, which stored the enum value as a double.
                        if (name != null && (name.ToLower() == "waterpressureinterpolationmodel"))
                        {
                            var interpolation = Convert.ToInt32(reader[0]);
                            layer.WaterpressureInterpolationModel =
                                (WaterpressureInterpolationModel) interpolation;
                            continue;
                        }

                        // When no property has the stored name, members marked with
                        // XmlOldNameAttribute are searched for that old name and the property is
                        // resolved under the member's current name.
                        if (propInfo == null)
                        {
                            //This is out of order, it is better to refactor the Xml properties
                            //inside the core, and implement migration code in the XmlSoilModelIo.
                            foreach (var member in layer.GetType().GetMembers())
                            {
                                if (Attribute.IsDefined(member, typeof(XmlOldNameAttribute)))
                                {
                                    var attr =
                                        (XmlOldNameAttribute)
                                        Attribute.GetCustomAttribute(member, typeof(XmlOldNameAttribute));
                                    foreach (var oldName in attr.OldNames)
                                    {
                                        if (oldName == name)
                                        {
                                            name = member.Name;
                                            propInfo = layer.GetType().GetProperty(name);
                                        }
                                    }
                                }
                            }
                        }

                        if (propInfo != null)
                        {
                            // String properties read PV_Text. Others read PV_Value, used as is
                            // when the type matches and converted otherwise. A NULL PV_Value is
                            // NaN for a double (as DoubleToDb writes it).
                            if (propInfo.PropertyType == typeof(string))
                            {
                                propInfo.SetValue(layer, (reader[1] is DBNull) ? null : (string)reader[1], null);
                            }
                            else if (propInfo.PropertyType == typeof(double))
                            {
                                propInfo.SetValue(layer, DbToDouble(reader[0]), null);
                            }
                            else if (propInfo.PropertyType.IsAssignableFrom(reader[0].GetType()))
                            {
                                propInfo.SetValue(layer, reader[0], null);
                            }
                            else
                            {
                                propInfo.SetValue(layer, Convert.ChangeType(reader[0], propInfo.PropertyType), null);
                            }
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// Writes each public property that a derived layer type adds on top of SoilLayer1D. Null
        /// values and empty strings are skipped.
        /// </summary>
        private void InsertCustomSoilLayer1DParameters(SoilLayer1D layer, long layerId)
        {
            if (layer.GetType() != typeof(SoilLayer1D))
            {
                var propInfoList = layer.GetType().GetProperties();
                foreach (var propInfo in propInfoList)
                {
                    if (!soilLayer1DPropertyNames.Contains(propInfo.Name))
                    {
                        // parameter is not an original SoilLayer1D parameter
                        var value = propInfo.GetValue(layer, null);
                        if (value != null)
                        {
                            if (value is string)
                            {
                                if ((string) value != "")
                                {
                                    InsertSoilLayerParameter(layer, layerId, propInfo.Name, value);
                                }
                            }
                            else
                            {
                                InsertSoilLayerParameter(layer, layerId, propInfo.Name, value);
                            }
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Read all SoilProfile2D instances from database
        /// </summary>
        /// <returns> List of SoilProfile2D instances</returns>
        public List<SoilProfile2D> ReadSoilProfiles2D()
        {
            // Mirrors ReadSoilProfiles1D: profiles are read first, then their layers with
            // geometry, then preconsolidation stresses. Soils are loaded first when they have not
            // been read yet.
            profile2DDictionary = new Dictionary<long, SoilProfile2D>();
            if (soilDictionary == null)
            {
                soilList = ReadSoils(); 
            }
            try
            {
                string sql;
                if (dbVersionAtLeast1505)
                {
                    sql = "SELECT [SP2D_ID], [SP2D_Name], [RDX_Begin], [RDY_Begin], [RDX_End], [RDY_End], [ChangeLog], [CenterCrestLocation] " +
                        "FROM [SoilProfile2D]";
                }
                else if (dbVersionAtLeast1504)
                {
                    sql = "SELECT [SP2D_ID], [SP2D_Name], [RDX_Begin], [RDY_Begin], [RDX_End], [RDY_End], [ChangeLog] " +
                        "FROM [SoilProfile2D]";
                } else {
                    sql = "SELECT [SP2D_ID], [SP2D_Name], [RDX_Begin], [RDY_Begin], [RDX_End], [RDY_End] " +
                    "FROM [SoilProfile2D]";
                }
                using (var cmd = new SQLiteCommand(sql, connection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var profileName = (string) reader[1];
                            var key = (long) reader[0];
                            var profile = Factory != null
                                ? (SoilProfile2D) Factory.GetObject(profileName, typeof(SoilProfile2D))
                                : new SoilProfile2D { Name = profileName };
                            profile.XBegin = (reader[2] is double) ? (double) reader[2] : double.NaN;
                            profile.YBegin = (reader[3] is double) ? (double) reader[3] : double.NaN;
                            profile.XEnd = (reader[4] is double) ? (double) reader[4] : double.NaN;
                            profile.YEnd = (reader[5] is double) ? (double) reader[5] : double.NaN;
                            if (dbVersionAtLeast1504)
                            {
                                profile.ChangeLog = ((reader[6] is string) ? (string) reader[6] : null);
                            }
                            if (dbVersionAtLeast1505)
                            {
                                profile.CenterCrestLocation = (reader[7] is double) ? (double)reader[7] : double.NaN;
                            }
                            profile.Surfaces.Clear();
                            profile2DDictionary.Add(key, profile);
                        }
                    }
                }
                using (
                    var cmd =
                        new SQLiteCommand(
                            "SELECT [SL2D_ID], [SP2D_ID], [MA_ID], [LayerNumber], [GeometrySurface] FROM [SoilLayer2D] ORDER BY [SP2D_ID], [LayerNumber]",
                            connection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        // One serializer is reused for every layer's GeometrySurface blob.
                        var serializer = new XmlSerializer(typeof(GeometrySurface));
                        while (reader.Read())
                        {
                            var layerId = (long)reader[0];
                            var profile2DKey = (long) reader[1];
                            var soilKey = (long) reader[2];
                            var layer = new SoilLayer2D();
                            if (includesLayerParameters)
                            {
                                ReadLayerParameters(layer, layerId);
                            }
                            if (soilKey != 0)
                            {
                                if (soilDictionary.ContainsKey(soilKey))
                                {
                                    layer.Soil = soilDictionary[soilKey];
                                }
                                else
                                {
                                    var msg = String.Format(
                                        LocalizationManager.GetTranslatedText(this, "UndefinedSoilErrorSoilProfile2D"),
                                        profile2DDictionary[profile2DKey].Name);
                                    if (!ErrorMessages.Any(m => m.Message == msg))
                                    {
                                        ErrorMessages.Add(new LogMessage(LogMessageType.Error, this, msg));
                                    }
                                }
                                //prior to 15.0.0 layer.IsAquifer was stored in soil, now it is stored in layer
                                //because we don't know in which profile RTOconstructor will end up We need to assign result at a
                                //higher level
                                if (!dbVersionAtLeast1500 && soilList.AquiferDictionary.ContainsKey(layer.Soil))
                                {
                                    layer.IsAquifer = soilList.AquiferDictionary[layer.Soil];
                                }
                            }

                            // GetBytes with a null buffer returns the blob's length, which sizes
                            // the array that the second call fills.
                            var count = reader.GetBytes(4, 0, null, 0, Int32.MaxValue); //Get buffer size
                            var buffer = new byte[count];
                            reader.GetBytes(4, 0, buffer, 0, buffer.Length);
                            using (var stream = new MemoryStream(buffer))
                            {
                                stream.Position = 0;
                                layer.GeometrySurface = (GeometrySurface)serializer.Deserialize(stream);
                            }
                            // A layer whose SP2D_ID has no profile row makes this lookup throw.
                            profile2DDictionary[profile2DKey].Surfaces.Add(layer);
                        }
                    }
                }
                // CreateGeometryData runs after every surface of every profile has been added.
                foreach (var profile in profile2DDictionary.Values)
                {
                    profile.CreateGeometryData();
                }
                foreach (var entry in profile2DDictionary)
                {
                    // preconsolidation stresses
                    ReadPreconsolidationStresses(entry.Key, entry.Value);
                }
            }
            catch (System.Exception ex)
            {
                if (!HandleExceptions)
                {
                    throw;
                }
                ReportError(ex, profile2DDictionary.LastOrDefault());
            }
            return profile2DDictionary.Values.ToList();
        }

        /// <summary>
        /// Save a list of Quarovan.Geotechnics.Gears.Model.SoilProfile2D records into the database
        /// </summary>
        /// <param name="profiles"></param>
        public void WriteSoilProfile2Ds(List<SoilProfile2D> profiles)
        {
            // Works like WriteSoilProfile1Ds for 2D profiles: soils are resolved or upserted by
            // name, and a handled error rolls back the current profile and stops.
            var materials = GetIndex(SoilModelDatabase.materials);
            parameterDictionary = GetIndex(parameterNames);
            foreach (var profile in profiles)
            {
                using (var t = connection.BeginTransaction())
                {
                    try
                    {
                        var profileId = InsertProfile2DRecord(profile);
                        foreach (var layer in profile.Surfaces)
                        {
                            long materialId = 0;
                            if (layer.Soil != null)
                            {
                                if (!materials.ContainsKey(layer.Soil.Name))
                                {
                                    materials.Add(layer.Soil.Name, UpdateSoil(layer.Soil));
                                }
                                materialId = materials[layer.Soil.Name];
                            }
                            // InsertLayer2DRecord stores LayerNumber 0 for every 2D layer.
                            var layerId = InsertLayer2DRecord(layer, profileId, materialId);

                            // store isAquifer value in LayerParameterValues
                            InsertSoilLayerParameter(layer, layerId, "IsAquifer", layer.IsAquifer);
                            InsertSoilLayerParameter(layer, layerId, "WaterpressureInterpolationModel", layer.WaterpressureInterpolationModel);
                        }
                        // preconsolidation stresses
                        if (profile.PreconsolidationStresses.Count > 0)
                        {
                            WritePreconsolidationStressRecords(profileId, profile);
                        }
                        t.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        t.Rollback();
                        if (!HandleExceptions)
                        {
                            throw;
                        }
                        ReportError(ex, profile);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Retrieve data from the Lookup1D table
        /// </summary>
        /// <returns></returns>
        public List<SoilProfile1DLookup2D> ReadSoilProfile1DLookup2Ds()
        {
            // Returns an empty list when the file has no lookup table. Otherwise both profile
            // dictionaries are loaded first if needed, since the lookup rows refer to them by id.
            var metalist = new List<SoilProfile1DLookup2D>();
            if (includesSoilProfile1Dlookup2Ds)
            {
                if (profile1DDictionary == null)
                {
                    ReadSoilProfiles1D();
                }

                if (profile2DDictionary == null)
                {
                    ReadSoilProfiles2D();
                }

                try
                {
                    using (
                        var cmd = new SQLiteCommand("SELECT [SP2D_ID], [SP1D_ID], [Xlocal] FROM [SoilProfile1DLookup2D]",
                                                    connection))
                    {
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var profile2DKey = (long) reader[0];
                                var profile1DKey = (long) reader[1];
                                if (profile2DDictionary != null && profile1DDictionary != null)
                                {
                                    var meta = new SoilProfile1DLookup2D
                                               {
                                                   SoilProfile2D = (profile2DDictionary[profile2DKey]),
                                                   SoilProfile1D = (profile1DDictionary[profile1DKey]),
                                                   Xlocal = (reader[2] is double) ? (double) reader[2] : double.NaN,
                                               };
                                    metalist.Add(meta);
                                }
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    if (!HandleExceptions)
                    {
                        throw;
                    }
                    ReportError(ex, metalist.LastOrDefault());
                }
            }
            return metalist;
        }

        /// <summary>
        /// Save data into Lookup1D table
        /// </summary>
        /// <param name="lookups"></param>
        public void WriteSoilProfile1DLookup2Ds(List<SoilProfile1DLookup2D> lookups)
        {
            // Profiles are resolved by name against the ids already in the file, so both profiles
            // must be written before their lookup. A lookup whose profiles are not found is
            // skipped without a message.
            var profiles1D = GetIndex("SoilProfile1D");
            var profiles2D = GetIndex("SoilProfile2D");
            // No transaction is opened, so each insert commits on its own, and a failure leaves
            // the earlier lookups stored.
            try
            {
                foreach (var lookup in lookups)
                {
                    if (lookup.SoilProfile1D != null && lookup.SoilProfile2D != null &&
                        profiles1D.ContainsKey(lookup.SoilProfile1D.Name) && profiles2D.ContainsKey(lookup.SoilProfile2D.Name))
                    {
                        using (
                            var cmd =
                                new SQLiteCommand(
                                    "INSERT INTO [SoilProfile1DLookup2D] ([SP2D_ID], [SP1D_ID], [Xlocal]) VALUES (@spid, @cpid, @x)",
                                    connection))
                        {
                            cmd.Parameters.AddWithValue("@spid", profiles2D[lookup.SoilProfile2D.Name]);
                            cmd.Parameters.AddWithValue("@cpid", profiles1D[lookup.SoilProfile1D.Name]);
                            cmd.Parameters.AddWithValue("@x", lookup.Xlocal);
                            cmd.ExecuteNonQuery();
                            // the SP1DL2D_ID is left out
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (!HandleExceptions)
                {
                    throw;
                }
                ReportError(ex, lookups.LastOrDefault());
            }
        }

        /// <summary>
        /// Stores one X per 2D profile and mechanism. mechanismDictionary must be loaded, as New
        /// does through WriteMechanisms, and First throws when a point's mechanism is missing from
        /// it.
        /// </summary>
        public void WriteMechanismPointLocations(List<SpecificMechanismPointLocation> pointLocations)
        {
            var profiles2D = GetIndex("SoilProfile2D");
            try
            {
                foreach (var pointLocation in pointLocations)
                {
                    if (pointLocation.SoilProfile2D != null && profiles2D.ContainsKey(pointLocation.SoilProfile2D.Name))
                    {
                        var profile2D = profiles2D[pointLocation.SoilProfile2D.Name];
                        var mechanism = mechanismDictionary.First(m => m.Value == pointLocation.Mechanism).Key;
                        using (
                            var cmd =
                                new SQLiteCommand(
                                    "INSERT INTO [MechanismPointLocation] ([SP2D_ID], [ME_ID], [X]) VALUES (@profile_id, @mechanism_id, @x)",
                                    connection))
                        {
                            cmd.Parameters.AddWithValue("@profile_id", profile2D);
                            cmd.Parameters.AddWithValue("@mechanism_id", mechanism);
                            cmd.Parameters.AddWithValue("@x", pointLocation.XCoordinate);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (!HandleExceptions)
                {
                    throw;
                }
                ReportError(ex, pointLocations.LastOrDefault());
            }
        }

        /// <summary>
        /// Returns an empty list unless both the Mechanism and MechanismPointLocation tables exist.
        /// 2D profiles and mechanisms are loaded first if needed, since rows refer to them by id.
        /// </summary>
        public List<SpecificMechanismPointLocation> ReadMechanismPointLocations()
        {
            var list = new List<SpecificMechanismPointLocation>();
            if (includesMechanisms && includesMechanismPointLocations)
            {
                if (profile2DDictionary == null)
                {
                    ReadSoilProfiles2D();
                }
                if (mechanismDictionary == null)
                {
                    ReadMechanisms();
                }
                try
                {
                    using (var cmd = new SQLiteCommand("SELECT [SP2D_ID], [ME_ID], [X] FROM [MechanismPointLocation]",
                                                    connection))
                    {
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var pointlocation = new SpecificMechanismPointLocation();
                                pointlocation.SoilProfile2D = profile2DDictionary[(long) reader[0]];
                                pointlocation.Mechanism = mechanismDictionary[(long) reader[1]];
                                // A NULL X is read as NaN.
                                pointlocation.XCoordinate = DbToDouble(reader[2]);
                                list.Add(pointlocation);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    if (!HandleExceptions)
                    {
                        throw;
                    }
                    ReportError(ex, list.LastOrDefault());
                }
            }
            return list;
        }

        /// <summary>
        /// ChangeLog may be null and is then bound as DBNull. NaN coordinates are bound as they
        /// are.
        /// </summary>
        private long InsertProfile2DRecord(SoilProfile2D profile)
        {
            using (var cmd = new SQLiteCommand("INSERT INTO [SoilProfile2D] ([SP2D_Name], [RDX_Begin], [RDY_Begin], [RDX_End], [RDY_End], [ChangeLog], [CenterCrestLocation]) " +
                                             "VALUES (@name, @x_begin, @y_begin, @x_end, @y_end, @c, @ccl) ; SELECT last_insert_rowid()", connection))
            {
                cmd.Parameters.AddWithValue("@name", profile.Name);
                cmd.Parameters.AddWithValue("@x_begin", profile.XBegin);
                cmd.Parameters.AddWithValue("@y_begin", profile.YBegin);
                cmd.Parameters.AddWithValue("@x_end", profile.XEnd);
                cmd.Parameters.AddWithValue("@y_end", profile.YEnd);
                cmd.Parameters.AddWithValue("@c", profile.ChangeLog ?? (object) DBNull.Value);
                cmd.Parameters.AddWithValue("@ccl", profile.CenterCrestLocation);
                return (long) cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// The GeometrySurface is XML-serialized into a memory stream and stored as a binary blob,
        /// which ReadSoilProfiles2D deserializes with the same serializer type.
        /// </summary>
        private long InsertLayer2DRecord(SoilLayer2D layer, long profileId, long materialId)
        {
            if (layer == null)
            {
                return 0;
            }
            var serializer = new XmlSerializer(typeof(GeometrySurface));
            using (
                var cmd =
                    new SQLiteCommand(
                        "INSERT INTO [SoilLayer2D] ([SP2D_ID], [MA_ID], [LayerNumber], [GeometrySurface]) " +
                        "VALUES (@sp_id, @ma_id, @number, @surface); SELECT last_insert_rowid()", connection))
            {
                cmd.Parameters.AddWithValue("@sp_id", profileId);
                cmd.Parameters.AddWithValue("@ma_id", materialId);
                cmd.Parameters.AddWithValue("@number", 0);
                using (var stream = new MemoryStream())
                {
                    serializer.Serialize(XmlWriter.Create(stream), layer.GeometrySurface);
                    var buffer = stream.ToArray();
                    cmd.Parameters.Add("@surface", DbType.Binary, buffer.Length).Value = buffer;
                    stream.Close();
                }
                return (long) cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Nothing is written for a profile without stresses or of another profile type. One
        /// command is reused, with only its parameter values changed per stress.
        /// </summary>
        private void WritePreconsolidationStressRecords(long profileId, SoilProfile profile)
        {
            if (profile == null || profile.PreconsolidationStresses.Count == 0)
            {
                return;
            }

            string query;
            if (profile is SoilProfile2D)
            {
                query = "INSERT INTO [PreconsolidationStresses] ([SP2D_ID], [X], [Z], [Stress], [ST_ID]) VALUES (@id, @x, @z, @stress, @st_id)";
            }
            else if (profile is SoilProfile1D)
            {
                query = "INSERT INTO [PreconsolidationStresses] ([SP1D_ID], [X], [Z], [Stress], [ST_ID]) VALUES (@id, @x, @z, @stress, @st_id)";
            }
            else
            {
                return;
            }

            using (var cmd = new SQLiteCommand(query, connection))
            {
                cmd.Parameters.AddWithValue("@id", profileId);
                cmd.Parameters.Add("@x", DbType.Double);
                cmd.Parameters.Add("@z", DbType.Double);
                cmd.Parameters.Add("@stress", DbType.Double);
                cmd.Parameters.Add("@st_id", DbType.Int64);
                foreach (var pcs in profile.PreconsolidationStresses)
                {
                    // Each stress's stochast is inserted first, with MA_ID and PN_ID 0, and its
                    // new ST_ID is stored in the stress row. The stochast must therefore not be
                    // null.
                    var stid = InsertParameterStochast(0, 0, pcs.StressStochast);
                    cmd.Parameters["@x"].Value = pcs.X;
                    cmd.Parameters["@z"].Value = pcs.Z;
                    cmd.Parameters["@stress"].Value = pcs.StressValue;
                    cmd.Parameters["@st_id"].Value = stid;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Replaces the profile's stress list with the stored rows. Nothing is read when the table
        /// is absent.
        /// </summary>
        private void ReadPreconsolidationStresses(long profileId, SoilProfile profile)
        {
            if (profile == null || !includesPreconsolidationStresses)
            {
                return;
            }

            string query;
            if (profile is SoilProfile2D)
            {
                query = "SELECT [X], [Z], [Stress] FROM [PreconsolidationStresses] WHERE (SP2D_ID = @id)";
            } else if (profile is SoilProfile1D)
            {
                query = "SELECT [X], [Z], [Stress] FROM [PreconsolidationStresses] WHERE (SP1D_ID = @id)";
            } else
            {
                return;
            }

            // ST_ID is selected only when the column exists, and is then read at ordinal 3.
            if (includesPreconsolidationStressStochast)
            {
                query = query.Replace("[Stress]", "[Stress], [ST_ID]");
            }
            profile.PreconsolidationStresses.Clear();
            using (var cmd = new SQLiteCommand(query, connection))
            {
                cmd.Parameters.AddWithValue("@id", profileId);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var pcs = new PreConsolidationStress
                        {
                            X = (reader[0] is double) ? (double) reader[0] : double.NaN,
                            Z = (reader[1] is double) ? (double) reader[1] : double.NaN,
                            StressValue = (reader[2] is double) ? (double) reader[2] : double.NaN,
                        };
                        if (includesPreconsolidationStressStochast)
                        {
                            var stochId = (long)reader[3];
                            // Only a positive ST_ID is followed. The loaded stochast gets the
                            // stress as Owner.
                            if (stochId > 0)
                            {
                                pcs.StressStochast = ReadSeparateStochast(stochId);
                                pcs.StressStochast.Owner = pcs;
                            }
                        }
                        profile.PreconsolidationStresses.Add(pcs);
                    }
                }
            }
        }

        /// <summary>
        /// Reading stochastic soil model
        /// </summary>
        /// <returns></returns>
        public List<StochasticSoilModel> ReadStochasticSoilModels()
        {
            // Returns an empty list when the file has no Mechanism table. Otherwise both profile
            // dictionaries are loaded first, because stochastic profile rows refer to profiles by
            // id.
            stochasticSoilModelDictionary = new Dictionary<long, StochasticSoilModel>();
            if (!includesMechanisms)
            {
                return stochasticSoilModelDictionary.Values.ToList();
            }
            if (profile1DDictionary == null)
            {
                ReadSoilProfiles1D();
            }
            if (profile2DDictionary == null)
            {
                ReadSoilProfiles2D();
            }
            try
            {
                using (var cmd = new SQLiteCommand("SELECT [SSM_ID], [SSM_Name] FROM [StochasticSoilModel]", connection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var model = new StochasticSoilModel();
                            var key = (long) reader[0];
                            model.Name = (string) reader[1];
                            stochasticSoilModelDictionary.Add(key, model);
                        }
                    }
                }

                using (var cmd = new SQLiteCommand("SELECT [Probability], [SSM_ID], [SP1D_ID], [SP2D_ID] FROM [StochasticSoilProfile]", connection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var probability = double.NaN;
                            if (reader[0] is double)
                            {
                                probability = dbVersionAtLeast1500 ? (double)reader[0] : ((double)reader[0] * 0.01);
                            }
                            else
                            {
                                probability = double.NaN;
                            }
                            var modelKey = (long) reader[1];
                            var profile1DKey = reader[2];
                            var profile2DKey = reader[3];
                            var model = stochasticSoilModelDictionary[modelKey];
                            var profile = new StochasticSoilProfile { Probability = probability };
                            // A NULL SP2D_ID means a 1D profile and a NULL SP1D_ID means a 2D
                            // profile. With both set, neither branch runs and Profile stays unset.
                            if (profile2DKey is DBNull && profile1DDictionary != null)
                            {
                                profile.Profile = profile1DDictionary[(long) profile1DKey];
                            }

                            if (profile1DKey is DBNull && profile2DDictionary != null)
                            {
                                profile.Profile = profile2DDictionary[(long) profile2DKey];
                            }
                            model.StochasticSoilProfiles.Add(profile);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (!HandleExceptions)
                {
                    throw;
                }
                ReportError(ex, stochasticSoilModelDictionary.LastOrDefault());
            }
            return stochasticSoilModelDictionary.Values.ToList();
        }

        /// <summary>
        /// Save list of stochastic soil models
        /// </summary>
        /// <param name="models"></param>
        public void WriteStochasticSoilModels(List<StochasticSoilModel> models)
        {
            // Profile indexes map names to ids in the file. A profile not yet stored is written
            // first through the profile writer and the index is reloaded so its new id can be
            // found.
            var profile1DIndex = GetIndex("SoilProfile1D");
            var profile2DIndex = GetIndex("SoilProfile2D");
            foreach (var model in models)
            {
                using (var t = connection.BeginTransaction())
                {
                    try
                    {
                        // SSM_Name is unique, so writing a model whose name is already stored
                        // throws into the catch, which rolls back that model and stops the loop.
                        var modelId = InsertStochasticModelRecord(model);
                        foreach (var profile in model.StochasticSoilProfiles)
                        {
                            long? refer1D = null;
                            long? refer2D = null;
                            if (profile.Profile is SoilProfile1D)
                            {
                                if (!profile1DIndex.ContainsKey(profile.Profile.Name))
                                {
                                    WriteSoilProfile1Ds(new List<SoilProfile1D> { (SoilProfile1D) profile.Profile });
                                    profile1DIndex = GetIndex("SoilProfile1D");
                                }
                                refer1D = profile1DIndex[profile.Profile.Name];
                            }
                            if (profile.Profile is SoilProfile2D)
                            {
                                if (!profile2DIndex.ContainsKey(profile.Profile.Name))
                                {
                                    WriteSoilProfile2Ds(new List<SoilProfile2D> {(SoilProfile2D) profile.Profile});
                                    profile2DIndex = GetIndex("SoilProfile2D");
                                }
                                refer2D = profile2DIndex[profile.Profile.Name];
                            }
                            InsertStochasticProfileRecord(profile, modelId, refer1D, refer2D);
                        }
                        t.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        t.Rollback();
                        if (!HandleExceptions)
                        {
                            throw;
                        }
                        // Only the last line of the exception message is logged, the same way
                        // ReportError trims SQLite messages, but without passing it through
                        // LocalizationManager.
                        ErrorMessages.Add(new LogMessage(LogMessageType.Error, model, ex.Message.Split('\n').LastOrDefault()));
                        break;
                    }
                }
            }
        }

        private long InsertStochasticModelRecord(StochasticSoilModel model)
        {
            using (
                var cmd =
                    new SQLiteCommand("INSERT INTO [StochasticSoilModel] ([SSM_Name])  VALUES (@name) ; SELECT last_insert_rowid()",
                                      connection))
            {
                cmd.Parameters.AddWithValue("@name", model.Name);
                return (long) cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// The 1D or 2D reference left null is bound as NULL, which ReadStochasticSoilModels uses
        /// to tell the profile kind.
        /// </summary>
        private void InsertStochasticProfileRecord(StochasticSoilProfile profile, long modelId, long? refer1D, long? refer2D)
        {
            using (
                var cmd =
                    new SQLiteCommand(
                        "INSERT INTO [StochasticSoilProfile] ([Probability], [SSM_ID], [SP1D_ID], [SP2D_ID]) " +
                        "VALUES (@probability, @ssm_id, @sp_1d, @sp_2d) ; SELECT last_insert_rowid()", connection))
            {
                cmd.Parameters.AddWithValue("@probability", profile.Probability);
                cmd.Parameters.AddWithValue("@ssm_id", modelId);
                cmd.Parameters.AddWithValue("@sp_1d", refer1D);
                cmd.Parameters.AddWithValue("@sp_2d", refer2D);
                cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Returns an empty list when the file has no Mechanism table. Otherwise mechanisms and
        /// stochastic soil models are loaded first so each segment can resolve ME_ID and SSM_ID.
        /// </summary>
        public List<SoilSegment> ReadSoilSegments()
        {
            segmentDictionary = new Dictionary<long, SoilSegment>();
            if (!includesMechanisms)
            {
                return segmentDictionary.Values.ToList();
            }
            
            if (mechanismDictionary == null)
            {
                ReadMechanisms();
            }
            
            if (stochasticSoilModelDictionary == null)
            {
                ReadStochasticSoilModels();
            }
            try
            {
                using (var cmd = new SQLiteCommand("SELECT [SE_ID], [ME_ID], [SSM_ID], [SE_NAME] FROM [Segment]", connection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var key = (long) reader[0];
                            var segmName =(string)reader[3];
                            // With a Factory, the segment object is looked up by name and its
                            // points are cleared below before the stored ones are added.
                            var segment = Factory != null
                                ? (SoilSegment)Factory.GetObject(segmName, typeof(SoilSegment))
                                : new SoilSegment { Name = segmName };

                            segment.Name = (string)reader[3];
                            if (mechanismDictionary != null)
                            {
                                segment.Mechanism = mechanismDictionary[(long) reader[1]];
                            }
                            segment.StochasticSoilModel = stochasticSoilModelDictionary != null
                                                              ? stochasticSoilModelDictionary[(long) reader[2]]
                                                              : null;
                            segment.Points.Clear();
                            segmentDictionary.Add(key, segment);
                        }
                    }
                }
                // Points are read per segment in SEGP_ID order, which is their insertion order in
                // WriteSoilSegments.
                foreach (var entry in segmentDictionary)
                {
                    using (var cmd2 = new SQLiteCommand("SELECT [Xworld], [Yworld] FROM [SegmentPoints] WHERE [SE_ID] = @se_id ORDER BY [SEGP_ID]", connection)) //Get all segment points ordered by ID
                    {
                        cmd2.Parameters.AddWithValue("@se_id", entry.Key);
                        using (var reader = cmd2.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var segment = entry.Value;
                                var point = new GeographicPoint
                                {
                                    X = (reader[0] is double) ? (double) reader[0] : double.NaN,
                                    Y = (reader[1] is double) ? (double) reader[1] : double.NaN
                                };
                                segment.Points.Add(point);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (!HandleExceptions)
                {
                    throw;
                }
                ReportError(ex, segmentDictionary.LastOrDefault());
            }
            return segmentDictionary.Values.ToList();
        }

        /// <summary>
        /// saves a collection of SoilSegment instances
        /// </summary>
        /// <param name="segments">Collection of SoilSegment instances</param>
        public void WriteSoilSegments(List<SoilSegment> segments)
        {
            // The stochastic soil models of all segments are written first, and the soilmodel
            // index then maps each model name to its SSM_ID.
            var soilModelList = segments.Select(segment => segment.StochasticSoilModel).ToList();
            WriteStochasticSoilModels(soilModelList);
            var soilModelIndex = GetIndex("soilmodel");
            foreach (var segment in segments)
            {
                using (var t = connection.BeginTransaction())
                {

                    try
                    {
                        var soilModelId = soilModelIndex[segment.StochasticSoilModel.Name];
                        // InsertSegmentRecord uses mechanismDictionary to turn the segment's
                        // mechanism into an ME_ID.
                        var segmentId = InsertSegmentRecord(segment, soilModelId);
                        foreach (var point in segment.Points)
                        {
                            InsertSegmentPointRecord(segmentId, point.X, point.Y);
                        }
                        t.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        t.Rollback();
                        if (!HandleExceptions)
                        {
                            throw;
                        }
                        ReportError(ex, segment);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Links segments to CPTs by name. Both must already be stored, because a name missing from
        /// either index makes the lookup throw into the catch, which rolls back that segment and
        /// stops.
        /// </summary>
        public void WriteSoilSegmentCPTs(List<SoilSegment> segments)
        {
            var cptIndex = GetIndex("cpts");
            var segmentIndex = GetIndex("soilsegment");
            foreach (var segment in segments)
            {
                using (var t = connection.BeginTransaction())
                {

                    try
                    {
                        var segmentId = segmentIndex[segment.Name];
                        if (segment.Cpts != null)
                        {
                            foreach (var cptper in segment.Cpts)
                            {
                                if (cptper.ConePenetrationTestData != null)
                                {
                                    var cptId = cptIndex[cptper.ConePenetrationTestData.Name];
                                    using (var cmd = new SQLiteCommand("INSERT INTO [CPTsLookupSegment] ([SE_ID], [CP_ID]) " +
                                                                       "VALUES (@se, @cp)", connection))
                                    {
                                        cmd.Parameters.AddWithValue("@se", segmentId);
                                        cmd.Parameters.AddWithValue("@cp", cptId);
                                        cmd.ExecuteScalar();
                                    }
                                }
                            }
                        }
                        t.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        t.Rollback();
                        if (!HandleExceptions)
                        {
                            throw;
                        }
                        ReportError(ex, segment);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors WriteSoilSegmentCPTs for borings. The local named cptId holds the BO_ID taken
        /// from the boring index.
        /// </summary>
        public void WriteSoilSegmentBorings(List<SoilSegment> segments)
        {
            var boringIndex = GetIndex("borings");
            var segmentIndex = GetIndex("soilsegment");
            foreach (var segment in segments)
            {
                using (var t = connection.BeginTransaction())
                {

                    try
                    {
                        var segmentId = segmentIndex[segment.Name];
                        if (segment.Borings != null)
                        {
                            foreach (var boringper in segment.Borings)
                            {
                                if (boringper.Boring != null)
                                {
                                    var cptId = boringIndex[boringper.Boring.Name];
                                    using (var cmd = new SQLiteCommand("INSERT INTO [BoringsLookupSegment] ([SE_ID], [BO_ID]) " +
                                                                       "VALUES (@se, @bo)", connection))
                                    {
                                        cmd.Parameters.AddWithValue("@se", segmentId);
                                        cmd.Parameters.AddWithValue("@bo", cptId);
                                        cmd.ExecuteScalar();
                                    }
                                }
                            }
                        }
                        t.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        t.Rollback();
                        if (!HandleExceptions)
                        {
                            throw;
                        }
                        ReportError(ex, segment);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads CPTs and segments first if needed and clears every segment's CPT list. Each link
        /// row then adds the CPT to its segment, while rows naming an unknown segment or CPT
        /// produce a single error message.
        /// </summary>
        public void ReadSoilSegmentCPTs()
        {
            if (includesSegmentCpts)
            {
                if (cptDictionary == null)
                {
                    ReadCPTs();
                }
                if (segmentDictionary == null)
                {
                    ReadSoilSegments();
                }
                foreach (var entry in segmentDictionary)
                {
                    entry.Value.Cpts.Clear();
                }
                try
                {
                    using (var cmd = new SQLiteCommand(
                        "SELECT [SE_ID], [CP_ID] FROM [CPTsLookupSegment]",connection))
                    {
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                if (segmentDictionary.ContainsKey((long) reader[0]) && cptDictionary.ContainsKey((long) reader[1]))
                                {
                                    var segment =segmentDictionary[(long) reader[0]];
                                    var cpt = cptDictionary[(long) reader[1]];
                                    segment.Cpts.Add(new ConePenetrationTestPerSegment{ConePenetrationTestData= cpt});
                                }
                                else
                                {
                                    var msg = LocalizationManager.GetTranslatedText(this, "UndefinedSegmentCPTLookup");
                                    if (ErrorMessages.All(m => m.Message != msg))
                                    {
                                        ErrorMessages.Add(new LogMessage(LogMessageType.Error, this, msg));
                                    }
                                }
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    if (!HandleExceptions)
                    {
                        throw;
                    }
                    ReportError(ex, null);
                }
            }
        }

        /// <summary>
        /// The soils are needed only when borings are not loaded yet, because ReadBorings passes
        /// them to each Boring. Otherwise this mirrors ReadSoilSegmentCPTs.
        /// </summary>
        public void ReadSoilSegmentBorings(SoilList soils)
        {
            if (includesSegmentBorings)
            {
                if (boringDictionary == null)
                {
                    ReadBorings(soils);
                }
                if (segmentDictionary == null)
                {
                    ReadSoilSegments();
                }
                foreach (var entry in segmentDictionary)
                {
                    entry.Value.Borings.Clear();
                }
                try
                {
                    using (var cmd = new SQLiteCommand(
                        "SELECT [SE_ID], [BO_ID] FROM [BoringsLookupSegment]", connection))
                    {
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                if (segmentDictionary.ContainsKey((long) reader[0]) &&
                                    boringDictionary.ContainsKey((long) reader[1]))
                                {
                                    var segment = segmentDictionary[(long) reader[0]];
                                    var boring = boringDictionary[(long) reader[1]];
                                    segment.Borings.Add(new BoringPerSegment{Boring = boring});
                                }
                                else
                                {
                                    var msg = LocalizationManager.GetTranslatedText(this, "UndefinedSegmentBoringLookup");
                                    if (ErrorMessages.All(m => m.Message != msg))
                                    {
                                        ErrorMessages.Add(new LogMessage(LogMessageType.Error, this, msg));
                                    }
                                }
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    if (!HandleExceptions)
                    {
                        throw;
                    }
                    ReportError(ex, null);
                }
            }
        }

        /// <summary>
        /// Maps each ME_ID to a Mechanism. An id that is a defined enum value is resolved by its
        /// stored name, so that name must parse as a member, and any other id maps to
        /// Mechanism.Unknown.
        /// </summary>
        private void ReadMechanisms()
        {
            mechanismDictionary = new Dictionary<long, Mechanism>();
            if (!includesMechanisms)
            {
                return;
            }
            using (var cmd = new SQLiteCommand("SELECT [ME_ID], [ME_Name] FROM [Mechanism]", connection))
            {
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var type = Convert.ToInt32(reader[0]);
                        var name = (string)reader[1];
                        // The stored name Revetment is read as the enum member BlockRevetment.
                        if (name == "Revetment")
                        {
                            name = "BlockRevetment";
                        }
                        if (Enum.IsDefined(typeof(Mechanism), type))
                        {
                            var key = (Mechanism)Enum.Parse(typeof(Mechanism), name);
                            mechanismDictionary.Add(type, key);
                        }
                        else
                        {
                            mechanismDictionary.Add(type, Mechanism.Unknown);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts every Mechanism enum member under its numeric value, then reloads
        /// mechanismDictionary from the table just written.
        /// </summary>
        private void WriteMechanisms()
        {
            if (!includesMechanisms)
            {
                return;
            }
            foreach (var item in Enum.GetValues(typeof(Mechanism)))
            {
                using (
                    var cmd =
                        new SQLiteCommand(
                            "INSERT INTO [Mechanism] (ME_ID, ME_Name)  VALUES (@value, @name);", connection))
                {
                    cmd.Parameters.AddWithValue("@value", (int)item);
                    cmd.Parameters.AddWithValue("@name", item.ToString());
                    cmd.ExecuteScalar();
                }
            }
            ReadMechanisms();
        }

        /// <summary>
        /// mechanismDictionary is searched linearly for the segment's mechanism. When it is not
        /// found, -1 is stored as ME_ID.
        /// </summary>
        private long InsertSegmentRecord(SoilSegment soilSegment, long soilModelId)
        {
            using (
                var cmd =
                    new SQLiteCommand(
                        "INSERT INTO [Segment] ([ME_ID], [SSM_ID], SE_Name)  VALUES (@me, @ssm, @name) ; SELECT last_insert_rowid()",
                        connection))
            {
                var mechanismId = -1L;
                foreach (var pair in mechanismDictionary)
                {
                    if (pair.Value == soilSegment.Mechanism)
                    {
                        mechanismId = pair.Key;
                        break;
                    }
                }
                cmd.Parameters.AddWithValue("@me", mechanismId);
                cmd.Parameters.AddWithValue("@ssm", soilModelId);
                cmd.Parameters.AddWithValue("@name", soilSegment.Name);
                return (long) cmd.ExecuteScalar();
            }
        }

        private long InsertSegmentPointRecord(long segmentId, double xWorld, double yWorld)
        {
            using (
                var cmd =
                    new SQLiteCommand(
                        "INSERT INTO [SegmentPoints] ([SE_ID], [Xworld], [Yworld]) VALUES (@se, @x, @y) ; SELECT last_insert_rowid()",
                        connection))
            {
                cmd.Parameters.AddWithValue("@se", segmentId);
                cmd.Parameters.AddWithValue("@x", xWorld);
                cmd.Parameters.AddWithValue("@y", yWorld);
                return (long) cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Retrieve a set of CPT records from the database
        /// </summary>
        /// <returns>List of ConePenetrationTestData instances</returns>
        public List<ConePenetrationTestData> ReadCPTs()
        {
            // Each CPT is rebuilt from its UTF-8 XML blob, and the name, description and world
            // coordinates are then taken from the row's own columns.
            cptDictionary = new Dictionary<long, ConePenetrationTestData>();
            try
            {
                using (
                    var cmd =
                        new SQLiteCommand(
                            "SELECT [CP_ID], [CP_Name], [CP_Descr], [CP_Type], [CP_File], [XWorld], [YWorld] FROM [CPTs]",
                            connection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var key = (long) reader[0];
                            var count = reader.GetBytes(4, 0, null, 0, Int32.MaxValue);
                            var buffer = new byte[count];
                            reader.GetBytes(4, 0, buffer, 0, buffer.Length);
                            var data = new ConePenetrationTestData(Encoding.UTF8.GetString(buffer))
                            {
                                Name = (string) reader[1],
                                Description = reader[2] != DBNull.Value ? (string) reader[2] : null,
                                X = (reader[5] is double) ? (double) reader[5] : double.NaN,
                                Y = (reader[6] is double) ? (double) reader[6] : double.NaN,
                            };
                            if (!dbVersionAtLeast1506) {
                                ConvertFaultyCptData(data);
                            }
                            cptDictionary.Add(key, data);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (!HandleExceptions)
                {
                    throw;
                }
                ReportError(ex, cptDictionary.LastOrDefault());
            }
            return cptDictionary.Values.ToList();
        }

        /// <summary>
        /// Retrieve a set of CPTLookup-1D records from the database
        /// </summary>
        /// <returns></returns>
        public List<ConePenetrationTestLookup1D> ReadCPTLookup1Ds()
        {
            // Returns an empty list when the file has no CPTsLookup2D table, because that table's
            // presence gates both CPT lookup readers. CPTs and 1D profiles are loaded first if
            // needed.
            var metalist = new List<ConePenetrationTestLookup1D>();
            if (includesCptLookups)
            {
                if (cptDictionary == null)
                {
                    ReadCPTs();
                }

                if (profile1DDictionary == null)
                {
                    ReadSoilProfiles1D();
                }

                try
                {
                    using (
                        var cmd = new SQLiteCommand("SELECT [SP1D_ID], [CP_ID] FROM [CPTsLookup1D]",
                                                    connection))
                    {
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var profile1DKey = (long) reader[0];
                                var cptKey = (long) reader[1];
                                var meta = new ConePenetrationTestLookup1D
                                           {
                                               ConePenetrationTestData = cptDictionary[cptKey],
                                               SoilProfile1D = profile1DDictionary[profile1DKey],
                                           };
                                metalist.Add(meta);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    if (!HandleExceptions)
                    {
                        throw;
                    }
                    ReportError(ex, metalist.LastOrDefault());
                }
            }
            return metalist;
        }

        /// <summary>
        /// Retrieve a set of CPTLookup-2D records from the database
        /// </summary>
        /// <returns></returns>
        public List<ConePenetrationTestLookup2D> ReadCPTLookup2Ds()
        {
            // Mirrors ReadCPTLookup1Ds for 2D profiles, with local X and Z converted to NaN when
            // not stored as doubles.
            var metalist = new List<ConePenetrationTestLookup2D>();
            if (includesCptLookups)
            {
                if (cptDictionary == null)
                {
                    ReadCPTs();
                }

                if (profile2DDictionary == null)
                {
                    ReadSoilProfiles2D();
                }

                try
                {
                    using (
                        var cmd =
                            new SQLiteCommand(
                                "SELECT [SP2D_ID], [CP_ID], [Xlocal], [Zlocal] FROM [CPTsLookup2D]",
                                connection))
                    {
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var profile2DKey = (long) reader[0];
                                var cptKey = (long) reader[1];
                                var meta = new ConePenetrationTestLookup2D
                                           {
                                               ConePenetrationTestData = cptDictionary[cptKey],
                                               SoilProfile2D = profile2DDictionary[profile2DKey],
                                               Xlocal = (reader[2] is double) ? (double) reader[2] : double.NaN,
                                               Zlocal = (reader[3] is double) ? (double) reader[3] : double.NaN
                                           };
                                metalist.Add(meta);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    if (!HandleExceptions)
                    {
                        throw;
                    }
                    ReportError(ex, metalist.LastOrDefault());
                }
            }
            return metalist;
        }

        /// <summary>
        /// Save a list of ConepenetrationTestData records
        /// </summary>
        /// <param name="cpts">List of ConepenetrationTestData instances</param>
        public void WriteCPTs(List<ConePenetrationTestData> cpts)
        {
            // Each CPT is written in its own transaction, and a handled error rolls it back and
            // stops the loop. CP_Name is unique, so a stored name ends up in the catch.
            foreach (var cpt in cpts)
            {
                using (var t = connection.BeginTransaction())
                {
                    try
                    {
                        InsertCPT(cpt);
                        t.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        t.Rollback();
                        if (!HandleExceptions)
                        {
                            throw;
                        }
                        ReportError(ex, cpt);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Save a list of ConePenetrationTestLookup1D records
        /// </summary>
        /// <param name="lookups"></param>
        public void WriteCPTLookup1Ds(List<ConePenetrationTestLookup1D> lookups)
        {
            // CPTs and profiles are resolved by name against ids already in the file. Lookups
            // whose CPT or profile are not found are skipped without a message.
            var cpts = GetIndex("CPTs");
            var profiles1D = GetIndex("SoilProfile1D");
            try
            {
                foreach (var lookup in lookups)
                {
                    if (lookup.ConePenetrationTestData !=  null && lookup.SoilProfile1D != null &&
                        cpts.ContainsKey(lookup.ConePenetrationTestData.Name) && profiles1D.ContainsKey(lookup.SoilProfile1D.Name))
                    {
                        using (var cmd = new SQLiteCommand("INSERT INTO [CPTsLookup1D] ([SP1D_ID], [CP_ID]) VALUES (@spid, @cpid)", connection))
                        {
                            cmd.Parameters.AddWithValue("@spid", profiles1D[lookup.SoilProfile1D.Name]);
                            cmd.Parameters.AddWithValue("@cpid", cpts[lookup.ConePenetrationTestData.Name]);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (!HandleExceptions)
                {
                    throw;
                }
                ReportError(ex, null);
            }
        }

        /// <summary>
        /// Save a list of ConePenetrationTestLookup2D records
        /// </summary>
        /// <param name="lookups"></param>
        public void WriteCPTLookup2Ds(List<ConePenetrationTestLookup2D> lookups)
        {
            var cpts = GetIndex("CPTs");
            var profiles2D = GetIndex("SoilProfile2D");
            try
            {
                foreach (var lookup in lookups)
                {
                    if (lookup.ConePenetrationTestData != null && lookup.SoilProfile2D != null &&
                        cpts.ContainsKey(lookup.ConePenetrationTestData.Name) && profiles2D.ContainsKey(lookup.SoilProfile2D.Name))
                    {
                        using (
                            var cmd =
                                new SQLiteCommand(
                                    "INSERT INTO [CPTsLookup2D] ([SP2D_ID], [CP_ID], [Xlocal], [Zlocal]) VALUES (@spid, @cpid, @x, @z)",
                                    connection))
                        {
                            cmd.Parameters.AddWithValue("@spid", profiles2D[lookup.SoilProfile2D.Name]);
                            cmd.Parameters.AddWithValue("@cpid", cpts[lookup.ConePenetrationTestData.Name]);
                            cmd.Parameters.AddWithValue("@x", lookup.Xlocal);
                            cmd.Parameters.AddWithValue("@z", lookup.Zlocal);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (!HandleExceptions)
                {
                    throw;
                }
                ReportError(ex, null);
            }
        }

        /// <summary>
        /// CP_Type is always stored as 0. The CPT itself goes into CP_File as UTF-8 encoded XML
        /// from ToXml.
        /// </summary>
        private long InsertCPT(ConePenetrationTestData conePenetrationTestData)
        {
            if (conePenetrationTestData == null)
            {
                return 0;
            }
            using (
                var cmd =
                    new SQLiteCommand(
                        "INSERT INTO [CPTs] ([CP_Name], [CP_Descr], [CP_Type], [CP_File], [XWorld], [YWorld]) " +
                        "VALUES (@name, @desc, @type, @file, @x, @y); SELECT last_insert_rowid()", connection))
            {
                cmd.Parameters.AddWithValue("@name", conePenetrationTestData.Name);
                cmd.Parameters.AddWithValue("@desc", conePenetrationTestData.Description);
                cmd.Parameters.AddWithValue("@type", 0);
                cmd.Parameters.AddWithValue("@x", conePenetrationTestData.X);
                cmd.Parameters.AddWithValue("@y", conePenetrationTestData.Y);
                // Note: totallevel property is not stored in Xml file!
                var buffer = Encoding.UTF8.GetBytes(conePenetrationTestData.ToXml());
                cmd.Parameters.Add("@file", DbType.Binary, buffer.Length).Value = buffer;
                return (long) cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Swaps friction and friction number in every row, then turns each value equal to its void
        /// marker into NaN and scales the others: qc, friction and water pressure by 1000 and
        /// friction number by 0.01. For example qc 2.5 becomes 2500. The void markers are scaled
        /// last, so they stay comparable with the converted values.
        /// </summary>
        private void ConvertFaultyCptData(ConePenetrationTestData cpt)
        {
            foreach (var row in cpt.CPTDatarows)
            {
                //we switched friction and friction number, so switch their values
                var oldFrictionValue = row.FrictionNumber;
                row.FrictionNumber = row.friction;
                row.friction = oldFrictionValue;

                row.Level = (row.Level == cpt.LevelVoid) ? double.NaN : row.Level;        // converted in CSharp DB to NaN so ignore
                row.qc = (row.qc == cpt.qcVoid) ? double.NaN : row.qc*1000.0;
                row.friction = (row.friction == cpt.FrictionVoid) ? double.NaN : row.friction * 1000.0;
                row.WaterPressure = (row.WaterPressure == cpt.WaterPressureVoid) ? double.NaN : row.WaterPressure * 1000.0;
                row.FrictionNumber = (row.FrictionNumber == cpt.FrictionNumberVoid) ? double.NaN : row.FrictionNumber * 0.01;
                // Each Specified flag is set from whether the converted value is a number.
                row.frictionSpecified = !double.IsNaN(row.friction);
                row.FrictionNumberSpecified = !double.IsNaN(row.FrictionNumber);
                row.WaterPressureSpecified = !double.IsNaN(row.WaterPressure);
            }
            cpt.qcVoid *= 1000.0;
            cpt.FrictionVoid *= 1000.0;
            cpt.WaterPressureVoid *= 1000.0;
            cpt.FrictionNumberVoid *= 0.01;
        }

        /// <summary>
        /// Retrieve a list of boring records from the database
        /// </summary>
        /// <returns></returns>
        public List<Boring> ReadBorings(SoilList soils)
        {
            // Each boring is rebuilt from its UTF-8 XML blob together with the given soils. A NULL
            // name or description becomes an empty string.
            boringDictionary = new Dictionary<long, Boring>();
            try
            {
                using (
                    var cmd =
                        new SQLiteCommand(
                            "SELECT [BO_ID], [BO_Name], [BO_Descr], [BO_File], [XWorld], [YWorld] FROM [Borings]",
                            connection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {

                        while (reader.Read())
                        {
                            var key = (long)reader[0];
                            var count = reader.GetBytes(3, 0, null, 0, Int32.MaxValue);
                            var buffer = new byte[count];
                            reader.GetBytes(3, 0, buffer, 0, buffer.Length);
                            var data = new Boring(Encoding.UTF8.GetString(buffer), soils)
                            {
                                Name = reader[1] != DBNull.Value ? (string) reader[1] : "",
                                Description = reader[2] != DBNull.Value ? (string) reader[2] : "",
                                X = (reader[4] is double) ? (double) reader[4] : double.NaN,
                                Y = (reader[5] is double) ? (double) reader[5] : double.NaN,
                            };
                            if (!dbVersionAtLeast1506)
                            {
                                ConvertFaultyBoringData(data);
                            }
                            boringDictionary.Add(key, data);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (!HandleExceptions)
                {
                    throw;
                }
                ReportError(ex, boringDictionary.LastOrDefault());
            }
            return boringDictionary.Values.ToList();
        }

        /// <summary>
        /// Save a collection of boring instances
        /// </summary>
        /// <param name="borings">IEnumerbale of Boring instances</param>
        public void WriteBorings(List<Boring> borings)
        {
            // Each boring is written in its own transaction, and a handled error rolls it back and
            // stops the loop.
            foreach (var boring in borings)
            {
                using (var t = connection.BeginTransaction())
                {
                    try
                    {
                        InsertBoring(boring);
                        t.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        t.Rollback();
                        if (!HandleExceptions)
                        {
                            throw;
                        }
                        ReportError(ex, boring);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Read boring lookup objects from the database
        /// </summary>
        /// <returns></returns>
        public List<BoringLookup1D> ReadBoringLookup1Ds(SoilList soils)
        {
            // The BoringsLookup2D table's presence gates both boring lookup readers. Borings and
            // 1D profiles are loaded first if needed, and the given soils are used only when
            // borings are read here.
            var metalist = new List<BoringLookup1D>();
            if (includesBoringLookups)
            {
                if (boringDictionary == null)
                {
                    ReadBorings(soils);
                }

                if (profile1DDictionary == null)
                {
                    ReadSoilProfiles1D();
                }

                try
                {
                    using (
                        var cmd = new SQLiteCommand("SELECT [SP1D_ID], [BO_ID] FROM [BoringsLookup1D]",
                                                    connection))
                    {
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var profile1DKey = (long) reader[0];
                                var boringKey = (long) reader[1];
                                var meta = new BoringLookup1D
                                           {
                                               SoilProfile1D = profile1DDictionary[profile1DKey],
                                               Boring = boringDictionary[boringKey],
                                           };
                                metalist.Add(meta);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    if (!HandleExceptions)
                    {
                        throw;
                    }
                    ReportError(ex, metalist.LastOrDefault());
                }
            }
            return metalist;
        }

        /// <summary>
        /// Read boringlookup objects from the database
        /// </summary>
        /// <returns></returns>
        public List<BoringLookup2D> ReadBoringLookup2Ds(SoilList soils)
        {
            // Local X and Z pass through DbToDouble, so NULL becomes NaN, while the CPT lookups
            // check for a double type instead.
            var metalist = new List<BoringLookup2D>();
            if (includesBoringLookups)
            {
                if (boringDictionary == null)
                {
                    ReadBorings(soils);
                }

                if (profile2DDictionary == null)
                {
                    ReadSoilProfiles2D();
                }

                try
                {
                    using (
                        var cmd =
                            new SQLiteCommand(
                                "SELECT [SP2D_ID], [BO_ID], [Xlocal], [Zlocal] FROM [BoringsLookup2D]",
                                connection))
                    {
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var profile2DKey = (long) reader[0];
                                var boringKey = (long) reader[1];
                                var meta = new BoringLookup2D
                                           {
                                               SoilProfile2D = profile2DDictionary[profile2DKey],
                                               Boring = boringDictionary[boringKey],
                                               Xlocal = DbToDouble(reader[2]),
                                               Zlocal = DbToDouble(reader[3])
                                           };
                                metalist.Add(meta);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    if (!HandleExceptions)
                    {
                        throw;
                    }
                    ReportError(ex, metalist.LastOrDefault());
                }
            }
            return metalist;
        }

        /// <summary>
        /// Save a list of Quarovan.Geotechnics.BoringLookup1D records
        /// </summary>
        /// <param name="lookups"></param>
        public void WriteBoringLookup1Ds(List<BoringLookup1D> lookups)
        {
            // Borings and profiles are resolved by name against ids already in the file. Lookups
            // naming something not stored are skipped.
            var borings = GetIndex("Borings");
            var profiles1D = GetIndex("SoilProfile1D");
            try
            {
                foreach (var lookup in lookups)
                {
                    if (lookup.Boring != null && lookup.SoilProfile1D != null &&
                        borings.ContainsKey(lookup.Boring.Name) && profiles1D.ContainsKey(lookup.SoilProfile1D.Name))
                    {
                        using (var cmd = new SQLiteCommand("INSERT INTO [BoringsLookup1D] ([SP1D_ID], [BO_ID]) VALUES (@spid, @boringid)", connection))
                        {
                            cmd.Parameters.AddWithValue("@spid", profiles1D[lookup.SoilProfile1D.Name]);
                            cmd.Parameters.AddWithValue("@boringid", borings[lookup.Boring.Name]);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (!HandleExceptions)
                {
                    throw;
                }
                ReportError(ex, null);
            }
        }

        /// <summary>
        /// Save a list of Quarovan.Geotechnics.BoringLookup2D records
        /// </summary>
        /// <param name="lookups"></param>
        public void WriteBoringLookup2Ds(List<BoringLookup2D> lookups)
        {
            var borings = GetIndex("Borings");
            var profiles2D = GetIndex("SoilProfile2D");
            try
            {
                foreach (var lookup in lookups)
                {
                    if (lookup.Boring != null && lookup.SoilProfile2D != null &&
                        borings.ContainsKey(lookup.Boring.Name) && profiles2D.ContainsKey(lookup.SoilProfile2D.Name))
                    {
                        using (
                            var cmd =
                                new SQLiteCommand(
                                    "INSERT INTO [BoringsLookup2D] ([SP2D_ID], [BO_ID], [Xlocal], [Zlocal]) VALUES (@spid, @boringid, @x, @z)",
                                    connection))
                        {
                            cmd.Parameters.AddWithValue("@spid", profiles2D[lookup.SoilProfile2D.Name]);
                            cmd.Parameters.AddWithValue("@boringid", borings[lookup.Boring.Name]);
                            cmd.Parameters.AddWithValue("@x", lookup.Xlocal);
                            cmd.Parameters.AddWithValue("@z", lookup.Zlocal);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (!HandleExceptions)
                {
                    throw;
                }
                ReportError(ex, null);
            }
        }

        /// <summary>
        /// A null boring is skipped and returns 0. The boring's XML is stored as UTF-8 bytes in
        /// BO_File.
        /// </summary>
        private long InsertBoring(Boring boring)
        {
            if (boring == null)
            {
                return 0;
            }
            using (
                var cmd =
                    new SQLiteCommand(
                        "INSERT INTO [Borings] ([BO_Name], [BO_Descr], [BO_File], [XWorld], [YWorld]) " +
                        "VALUES (@name, @desc, @file, @x, @y); SELECT last_insert_rowid()", connection))
            {
                cmd.Parameters.AddWithValue("@name", boring.Name);
                cmd.Parameters.AddWithValue("@desc", boring.Description);
                cmd.Parameters.AddWithValue("@x", boring.X);
                cmd.Parameters.AddWithValue("@y", boring.Y);
                // Note: totallevel property is not stored in Xml file!
                var buffer = Encoding.UTF8.GetBytes(boring.ToXml());
                cmd.Parameters.Add("@file", DbType.Binary, buffer.Length).Value = buffer;
                return (long) cmd.ExecuteScalar();
            }
        }

        private void ConvertFaultyBoringData(Boring boring)
        {
            // The diameter is multiplied by 0.001, so a stored 50 becomes 0.05.
            boring.BoringDiameter *= 0.001;
        }

        /// <summary>
        /// Fills CharacteristicPointTypes from the enum only while the table is empty, so repeated
        /// WriteSurfaceLines calls do not insert duplicate ids.
        /// </summary>
        private void WriteCharacteristicPointTypes()
        {
            using (
                var cmd = new SQLiteCommand("SELECT * FROM [CharacteristicPointTypes]", connection))
            {
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        reader.Close();
                        return;
                    }
                }
            }
            foreach (var item in Enum.GetValues(typeof(CharacteristicPointType)))
            {
                using (
                    var cmd =
                        new SQLiteCommand(
                            "INSERT INTO [CharacteristicPointTypes] (CP_ID, CP_Name)  VALUES (@value, @name);",
                            connection))
                {
                    cmd.Parameters.AddWithValue("@value", (int) item);
                    cmd.Parameters.AddWithValue("@name", item.ToString());
                    cmd.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// Save a Generic collection of Quarovan.Geotechnics.SurfaceLines.SurfaceLine2 instances
        /// </summary>
        /// <param name="surfaceLines"></param>
        public void WriteSurfaceLines(List<SurfaceLine2> surfaceLines)
        {
            // Point types are written before any surface line, since SurfaceLinePoints rows refer
            // to them through CP_ID.
            WriteCharacteristicPointTypes();

            foreach (var surfaceLine in surfaceLines)
            {
                using (var t = connection.BeginTransaction())
                {
                    try
                    {
                        InsertSurfacelineRecord(surfaceLine);
                        t.Commit();
                    }
                    catch (System.Exception ex)
                    {
                        t.Rollback();
                        if (!HandleExceptions)
                        {
                            throw;
                        }
                        ReportError(ex, surfaceLine);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Read Quarovan.Geotechnics.SurfaceLines.SurfaceLine instances from Database
        /// </summary>
        /// <returns></returns>
        public List<SurfaceLine2> ReadSurfaceLines()
        {
            // Returns an empty list when surface line tables are absent. Without the SL_Integrated
            // column every line is read with GeometryMustContainPoint true.
            var metalist = new List<SurfaceLine2>();
            if (includesSurfaceLines)
            {
                string query;
                if (includesSurfaceLines2)
                {
                    query = "SELECT [SL_ID], [SL_Name], [XOrigin], [YOrigin], [Angle], [SL_Integrated] " +
                        "FROM [SurfaceLine] ORDER BY [SL_ID] ";
                }
                else
                {
                    query = "SELECT [SL_ID], [SL_Name], [XOrigin], [YOrigin], [Angle] " +
                        "FROM [SurfaceLine] ORDER BY [SL_ID] ";
                }
                try
                {
                    using (var cmd = new SQLiteCommand(query, connection))
                    {
                        using (var reader = cmd.ExecuteReader())
                        {

                            while (reader.Read())
                            {
                                var surfaceLine = new SurfaceLine2
                                                  {
                                                      Geometry =
                                                          new LocalizedGeometryPointString()
                                                  };
                                var key = Convert.ToInt64(reader[0]);
                                surfaceLine.Name = reader[1].ToString();
                                surfaceLine.CharacteristicPoints.GeometryMustContainPoint = includesSurfaceLines2
                                    ? Convert.ToBoolean(reader[5]) : true;
                                surfaceLine.Geometry.OriginalXy =
                                    new GeographicPoint(Convert.ToDouble(reader[2]), Convert.ToDouble(reader[3]));
                                surfaceLine.Geometry.LatitudeAngle = Convert.ToDouble(reader[4]);
                                using (
                                    var cmd2 =
                                        new SQLiteCommand(
                                            "SELECT [SP_ID], [CP_ID], [X], [Y], [Z] FROM [SurfaceLinePoints] " +
                                            "WHERE ([SL_ID] = @sl_id) ORDER BY [SP_ID]", connection))
                                {
                                    cmd2.Parameters.AddWithValue("@sl_id", key);
                                    using (var reader2 = cmd2.ExecuteReader())
                                    {
                                        while (reader2.Read())
                                        {
                                            var pointType = (CharacteristicPointType) Convert.ToInt32(reader2[1]);
                                            var point = new Quarovan.Geometry.GeometryPoint
                                                        {
                                                            X = Convert.ToDouble(reader2[2]),
                                                            Y = Convert.ToDouble(reader2[3]),
                                                            Z = Convert.ToDouble(reader2[4]),
                                                        };

                                            // When the line is not integrated, points of type None
                                            // form the plain geometry and every other point
                                            // becomes a characteristic point. When it is
                                            // integrated, every point, None included, goes through
                                            // AddCharacteristicPoint.
                                            if (!surfaceLine.CharacteristicPoints.GeometryMustContainPoint
                                                && pointType == CharacteristicPointType.None)
                                            {
                                                surfaceLine.Geometry.Points.Add(point);
                                            }
                                            else
                                            {
                                                surfaceLine.AddCharacteristicPoint(point, pointType);
                                            }
                                        }
                                    }
                                }
                                metalist.Add(surfaceLine);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    if (!HandleExceptions)
                    {
                        throw;
                    }
                    ReportError(ex, metalist.LastOrDefault());
                }
            }
            return metalist;
        }

        /// <summary>
        /// Mirrors ReadSurfaceLines. Geometry points are stored as type None only when the line is
        /// not integrated, and characteristic points follow, so SP_ID order keeps geometry before
        /// characteristic points.
        /// </summary>
        private void InsertSurfacelineRecord(SurfaceLine2 surfaceLine)
        {
            long id;
            using (
                    var cmdSurfaceLine =
                        new SQLiteCommand(
                            "INSERT INTO [SurfaceLine] (SL_Name, SL_Integrated, XOrigin, YOrigin, Angle) " +
                            "VALUES (@name, @integrated, @XOrigin, @YOrigin, @angle);SELECT last_insert_rowid()", connection))
            {
                cmdSurfaceLine.Parameters.AddWithValue("@name", surfaceLine.Name);
                cmdSurfaceLine.Parameters.AddWithValue("@integrated", surfaceLine.CharacteristicPoints.GeometryMustContainPoint);
                cmdSurfaceLine.Parameters.AddWithValue("@XOrigin", surfaceLine.Geometry.OriginalXy.X);
                cmdSurfaceLine.Parameters.AddWithValue("@YOrigin", surfaceLine.Geometry.OriginalXy.Y);
                cmdSurfaceLine.Parameters.AddWithValue("@angle", surfaceLine.Geometry.LatitudeAngle);
                id = (long) cmdSurfaceLine.ExecuteScalar();
            }
            if (!surfaceLine.CharacteristicPoints.GeometryMustContainPoint)
            {
                foreach (var geometryPoint in surfaceLine.Geometry.Points)
                {
                    InsertSurfaceLinePoint(id, geometryPoint.X, geometryPoint.Y, geometryPoint.Z, CharacteristicPointType.None);
                }
            }
            foreach (var point in surfaceLine.CharacteristicPoints)
            {
                InsertSurfaceLinePoint(id, point.X, point.Y, point.Z, point.CharacteristicPointType);
            }
        }

        private void InsertSurfaceLinePoint(long id, double x, double y, double z, CharacteristicPointType pointType)
        {
            using (
                var cmdSurfaceLinePoints =
                    new SQLiteCommand(
                        "INSERT INTO [SurfaceLinePoints] (SL_ID, CP_ID, X, Y, Z) VALUES " +
                        "(@surfaceLineID, @CharacteristicPointType, @X, @Y, @Z);", connection))
            {
                cmdSurfaceLinePoints.Parameters.AddWithValue("@surfaceLineID", id);
                cmdSurfaceLinePoints.Parameters.AddWithValue("@CharacteristicPointType", pointType);
                cmdSurfaceLinePoints.Parameters.AddWithValue("@X", x);
                cmdSurfaceLinePoints.Parameters.AddWithValue("@Y", y);
                cmdSurfaceLinePoints.Parameters.AddWithValue("@Z", z);
                cmdSurfaceLinePoints.ExecuteScalar();

            }
        }

        /// <summary>
        /// Read a list of bond stress curves
        /// </summary>
        /// <returns>List of BondStressCurve</returns>
        public List<BondStressCurve> ReadBondStressCurves()
        {
            // The cache is reset before filling. GetBondStressCurve adds each curve to it itself,
            // so the ContainsKey guard keeps the second Add from throwing.
            bondStressCurveDictionary = new Dictionary<long, BondStressCurve>();
            if (includesStressCurves)
            {
                try
                {
                    using (var cmd = new SQLiteCommand("SELECT [SC_ID], [SC_Type] FROM [StressCurve] WHERE ([SC_Type] = 'BondStressCurve') ", connection))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var id = (long) reader[0];
                            var bondStressCurve = GetBondStressCurve(id);
                            if (!bondStressCurveDictionary.ContainsKey(id))
                            {
                                bondStressCurveDictionary.Add(id, bondStressCurve);
                            }

                        }
                    }
                }
                }
                catch (System.Exception ex)
                {
                    if (!HandleExceptions)
                    {
                        throw;
                    }
                    ReportError(ex, bondStressCurveDictionary.LastOrDefault());
                }
            }
            return bondStressCurveDictionary.Values.ToList();
        }

        /// <summary>
        /// Read a list of stress curves
        /// </summary>
        /// <returns>List of StressCurves</returns>
        public List<StressCurve> ReadStressCurves()
        {
            // As in ReadBondStressCurves, GetStressCurve already caches each curve, and the guard
            // prevents a duplicate Add.
            stressCurveDictionary = new Dictionary<long, StressCurve>();
            if (includesStressCurves)
            {
                try
                {
                    using (var cmd = new SQLiteCommand("SELECT [SC_ID], [SC_Type] FROM [StressCurve] WHERE ([SC_Type] = 'StressCurve') ", connection))
                    {
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var id = (long)reader[0];
                                var stressCurve = GetStressCurve(id);
                                if (!stressCurveDictionary.ContainsKey(id))
                                {
                                    stressCurveDictionary.Add(id, stressCurve);
                                }
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    if (!HandleExceptions)
                    {
                        throw;
                    }
                    ReportError(ex, stressCurveDictionary.LastOrDefault());
                }
            }
            return stressCurveDictionary.Values.ToList();
        }

        /// <summary>
        /// Save a list of stress curves
        /// </summary>
        /// <param name="stressCurves">List of StressCurves</param>
        public void WriteStressCurves(List<StressCurve> stressCurves)
        {
            // Curves whose name already exists in the file are skipped, so each name is stored
            // once.
            var names = GetIndex("StressCurve");
            foreach (var stressCurve in stressCurves)
            {
                if (!names.ContainsKey(stressCurve.Name))
                {
                    using (var t = connection.BeginTransaction())
                    {
                        try
                        {
                            InsertStressCurve(stressCurve);
                            t.Commit();
                        }
                        catch (System.Exception ex)
                        {
                            t.Rollback();
                            if (!HandleExceptions)
                            {
                                throw;
                            }
                            ReportError(ex, stressCurve);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Save a list of bond stress curves
        /// </summary>
        /// <param name="bondStressCurves">List of BondStressCurve</param>
        public void WriteBondStressCurves(List<BondStressCurve> bondStressCurves)
        {
            // Curves whose name already exists in the file as a bond stress curve are skipped.
            var names = GetIndex("BondStressCurve");
            foreach (var bondStressCurve in bondStressCurves)
            {
                if (!names.ContainsKey(bondStressCurve.Name))
                {
                    using (var t = connection.BeginTransaction())
                    {
                        try
                        {
                            InsertBondStressCurve(bondStressCurve);
                            t.Commit();
                        }
                        catch (System.Exception ex)
                        {
                            t.Rollback();
                            if (!HandleExceptions)
                            {
                                throw;
                            }
                            ReportError(ex, bondStressCurve);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the curve with type StressCurve, then its points in list order, and returns the
        /// SC_ID that soils use for Materials.SC_ID.
        /// </summary>
        private long InsertStressCurve(StressCurve stressCurve)
        {
            long id;
            using (
                var cmd =
                    new SQLiteCommand(
                        "INSERT INTO [StressCurve] ([SC_Name], [SC_Descr], [SC_Type]) VALUES (@sc_name, @sc_descr, 'StressCurve'); SELECT last_insert_rowid()",
                        connection))
            {
                cmd.Parameters.AddWithValue("@sc_name", stressCurve.Name);
                cmd.Parameters.AddWithValue("@sc_descr",  stressCurve.Description);
                id = (long) cmd.ExecuteScalar();
            }
            foreach (var sigmaTau in stressCurve.SigmaTaus)
            {
                using (
                    var cmd =
                        new SQLiteCommand(
                            "INSERT INTO [SigmaTauValues] ([SC_ID], [Sigma], [Tau], [TauCharacteristic], [TauMean]) VALUES (@sc_id, @sigma, @tau, @tauC, @tauM); SELECT last_insert_rowid()",
                            connection))
                {
                    cmd.Parameters.AddWithValue("@sc_id", id);
                    cmd.Parameters.AddWithValue("@sigma", sigmaTau.Sigma);
                    cmd.Parameters.AddWithValue("@tau", sigmaTau.Tau);
                    cmd.Parameters.AddWithValue("@tauC", sigmaTau.TauCharacteristic);
                    cmd.Parameters.AddWithValue("@tauM", sigmaTau.TauMean);
                    cmd.ExecuteScalar();
                }
            }
            return id;
        }

        /// <summary>
        /// A null curve returns 0, which UpdateMaterialStressCurves treats as no curve. Points
        /// store only Sigma and Tau.
        /// </summary>
        private long InsertBondStressCurve(BondStressCurve bondStressCurve)
        {
            if (bondStressCurve == null)
            {
                return 0;
            }
            long id;
            using (
                var cmd =
                    new SQLiteCommand(
                        "INSERT INTO [StressCurve] ([SC_Name], [SC_Descr], [SC_Type]) VALUES (@sc_name, @sc_descr, 'BondStressCurve'); SELECT last_insert_rowid()",
                        connection))
            {
                cmd.Parameters.AddWithValue("@sc_name", bondStressCurve.Name);
                cmd.Parameters.AddWithValue("@sc_descr", bondStressCurve.Description);
                id = (long)cmd.ExecuteScalar();
            }
            foreach (var bondStress in bondStressCurve.BondStresses)
            {
                using (
                    var cmd =
                        new SQLiteCommand(
                            "INSERT INTO [SigmaTauValues] ([SC_ID], [Sigma], [Tau]) VALUES (@sc_id, @sigma, @tau); SELECT last_insert_rowid()",
                            connection))
                {
                    cmd.Parameters.AddWithValue("@sc_id", id);
                    cmd.Parameters.AddWithValue("@sigma", bondStress.Sigma);
                    cmd.Parameters.AddWithValue("@tau", bondStress.Tau);
                    cmd.ExecuteScalar();
                }
            }
            return id;
        }

        /// <summary>
        /// Builds a name-to-id map for one table, with the table key matched case-insensitively.
        /// Stress curve keys filter on SC_Type. A name stored twice makes Add throw, and a NULL
        /// name cannot be cast.
        /// </summary>
        private Dictionary<string, long> GetIndex(string table)
        {
            var index = new Dictionary<string, long>();
            string query = null;
            switch (table.ToLower())
            {
                case "parameternames":
                    query = "SELECT [PN_ID], [PN_Name] FROM [ParameterNames]";
                    break;
                case "materials":
                    query = "SELECT [MA_ID], [MA_Name] FROM [Materials]";
                    break;
                case "soilprofile1d":
                    query = "SELECT [SP1D_ID], [SP1D_Name] FROM [SoilProfile1D]";
                    break;
                case "soilprofile2d":
                    query = "SELECT [SP2D_ID], [SP2D_Name] FROM [SoilProfile2D]";
                    break;
                case "cpts":
                    query = "SELECT [CP_ID], [CP_Name] FROM [CPTs]";
                    break;
                case "borings":
                    query = "SELECT [BO_ID], [BO_Name] FROM [Borings]";
                    break;
                case "soilmodel":
                    query = "SELECT [SSM_ID], [SSM_Name] FROM [StochasticSoilModel]";
                    break;
                case "soilsegment":
                    query = "SELECT [SE_ID], [SE_Name] FROM [Segment]";
                    break;
                case "mechanism":
                    query = "SELECT [ME_ID], [NE_Name] FROM [Mechanism]";
                    break;
                case "stresscurve":
                    query = "SELECT [SC_ID], [SC_Name] FROM [StressCurve] WHERE [SC_Type] = 'StressCurve'";
                    break;
                case "bondstresscurve":
                    query = "SELECT [SC_ID], [SC_Name] FROM [StressCurve] WHERE [SC_Type] = 'BondStressCurve'";
                    break;
            }

            using (var cmd = new SQLiteCommand(query, connection))
            {
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        index.Add((string) reader[1], (long) reader[0]);
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// NULL and null become NaN, the reverse of DoubleToDb, so NaN values survive a write and
        /// read round trip.
        /// </summary>
        private double DbToDouble(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return double.NaN;
            }
            return Convert.ToDouble(value);
        }

        private object DoubleToDb(double value)
        {
            if (double.IsNaN(value))
            {
                return DBNull.Value;
            }
            return value;
        }

        private object ParameterToDb(object value)
        {
            if (value is double)
            {
                return DoubleToDb((double) value);
            }
            if (value is Color)
            {
                return Convert.ToDouble(((Color) value).ToArgb());
            }
            return Convert.ToDouble(value);
        }

        /// <summary>
        /// The resulting text is used as a key for LocalizationManager, and the message is added to
        /// ErrorMessages with the given subject.
        /// </summary>
        private void ReportError(System.Exception ex, object subject)
        {
            // When it's an SQLException we need to filter the error message
            // origninal SQL that causes the exception, but all the user needs
            // to hear is that a certain property is throwing an exception
            var msg = ex.Message;
            if (ex is SQLiteException)
            {
                msg = ex.Message.Split('\n').LastOrDefault();
            } else if (ex is FileNotFoundException || ex is DirectoryNotFoundException)
            {
                msg = "DBFileNotFoundError";
            }
            var message = LocalizationManager.GetTranslatedText(this, msg);

            ErrorMessages.Add(new LogMessage(LogMessageType.Error, subject, message));
        }

        /// <summary>
        /// A path that starts with a backslash gets one more backslash in front, so a path
        /// beginning with two backslashes is passed on with three. Other paths are returned
        /// unchanged.
        /// </summary>
        private string CorrectUncPath(string path)
        {
            if (path.StartsWith(@"\"))
            {
                return @"\" + path;
            }
            return path;
        }
    }
}
