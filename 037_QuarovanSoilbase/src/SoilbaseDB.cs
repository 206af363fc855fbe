/*
 * Reads a soil materials database into an in-memory typed dataset and turns its rows into Soil
 * objects. Read fills every dataset table from the database file, and after that all lookups work
 * only on that copy. Create keeps one reader per file name string, so each file is read once.
 * GetSoils walks the material names, and GetSoil builds each Soil by having GetSoilParameters
 * fetch many named values. Each value is found through a material key and a parameter-name key
 * that point to one PARAMETERVALUES row. A soil whose build throws comes back as null and is left
 * out of the list. GetSoils also records, per soil, whether it counts as an aquifer.
 */
using System.Collections.Generic;
using System;
using System.Data;
using System.Data.OleDb;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.IO;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geometry;
using Quarovan.Probabilistic;
using System.Linq;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard;
using Quarovan.Standard.Extensions;

namespace Quarovan.Soilbase
{
    /// <summary>
    /// Data access layer for data reading from a Soil Database
    /// </summary>
    public class SoilbaseDB
    {
        #region constants to identify the materials database

        /// <summary>
        /// Default database name.
        /// </summary>
        public const string DefaultDatabaseName = "soilmaterials.mdb";

        /// <summary>
        /// Parameter names table name.
        /// </summary>
        public const string ParameterNamesTableName = "PARAMETERNAMES";

        /// <summary>
        /// Parameter values table name.
        /// </summary>
        public const string ParameterValuesTableName = "PARAMETERVALUES";

        /// <summary>
        /// Materials table name.
        /// </summary>
        public const string MaterialsTableName = "MATERIALS";

        /// <summary>
        /// Column names of the three tables, internal so that SoilbaseWriter builds its commands
        /// from the same names. The NR columns hold the integer keys that link a value row to its
        /// material and its parameter name.
        /// </summary>
        internal const string ParameterNamesColumnName = "PN_NAME";
        internal const string ParameterNamesColumnID = "PN_NR";
        internal const string ParameterValuesColumnID = "PV_NR";
        internal const string ParameterValuesColumnValue = "PV_VALUE";
        internal const string MaterialsColumnID = "MA_NR";
        internal const string MaterialsColumnName = "MA_NAME";

        /// <summary>
        /// Lookup table for all databases.
        /// </summary>
        private static Dictionary<string, SoilbaseDB> soilbaseDBs = new Dictionary<string, SoilbaseDB>();

        #endregion

        /// <summary>
        /// Maps each soil built by the last GetSoils call to its aquifer flag. GetSoils replaces it
        /// with a new dictionary on every call and hands that same instance to the returned
        /// SoilList.
        /// </summary>
        private Dictionary<Soil, bool> aquiferDictionary;
        /// <summary>
        /// In-memory copy of the database tables, filled by Read. Every lookup below queries these
        /// rows, never the file, so before Read there are no materials to find.
        /// </summary>
        private SoilbaseDataSet dataSet;

        /// <summary>
        /// Numeric soil-type codes as stored in the SoilSoilType parameter. GetSoilParameters maps
        /// them to the coarser SoilType, folding codes 6, 7 and 8 into Clay, Loam and Sand.
        /// </summary>
        private enum SoilBaseSoilType
        {
            Gravel = 1,
            Sand = 2,
            Loam = 3,
            Clay = 4,
            Peat = 5,
            TertClay = 6,
            SandyLoam = 7,
            ClayeySand = 8
        };

        /// <summary>
        /// Initializing...
        /// </summary>
        public SoilbaseDB()
        {
            // The dataset starts empty; Read must run before any material can be found, and Create
            // does this for its callers.
            this.dataSet = new SoilbaseDataSet();

        }

        /// <summary>
        /// Gets the number of materials in the database.
        /// </summary>
        public int MaterialCount
        {
            get
            {
                // Counts the rows of the loaded MATERIALS table, so it is zero before Read.
                return this.dataSet.MATERIALS.Count();
            }
        }

        /// <summary>
        /// Returns the cached reader for this exact file name string, creating and reading it on
        /// first use. The lock makes the check, create and store steps atomic, so concurrent
        /// callers for one file share one instance. If Read throws, nothing is cached and the next
        /// call tries again. Two spellings of the same path are cached as separate readers.
        /// </summary>
        public static SoilbaseDB Create(string soilDatabasefileName)
        {
            lock (soilbaseDBs)
            {
                if (!soilbaseDBs.ContainsKey(soilDatabasefileName))
                {
                    var soilBaseDB = new SoilbaseDB();
                    // Reading happens before the instance is stored, so the cache never holds a
                    // reader whose Read has not completed.
                    soilBaseDB.Read(soilDatabasefileName);
                    soilbaseDBs[soilDatabasefileName] = soilBaseDB;
                }
                return soilbaseDBs[soilDatabasefileName];
            }
        }

        /// <summary>
        /// Gets the soils.
        /// </summary>
        /// <returns>A list of all Soil objects of the database.</returns>
        public SoilList GetSoils()
        {
            var soilbaseNames = GetSoilNames();
            var soilList = new SoilList();

            // A fresh dictionary on each call, so flags from an earlier call are not carried into
            // this list.
            aquiferDictionary = new Dictionary<Soil, bool>();

            foreach (var name in soilbaseNames)
            {
                bool isAquifer;
                var newSoil = GetSoil(name, out isAquifer);
                // GetSoil returns null when building failed, for example for a name shared by two
                // materials or a missing or unknown soil type. Such soils are dropped instead of
                // failing the whole list.
                if (newSoil == null)
                {
                    continue;
                }

                soilList.Add(newSoil);
                aquiferDictionary[newSoil] = isAquifer;
            }
            // The list receives the same dictionary instance that this reader keeps in
            // aquiferDictionary.
            soilList.AquiferDictionary = aquiferDictionary;
            return soilList;
        }

        /// <summary>
        /// Gets the soil names.
        /// </summary>
        /// <returns>A list of the names of all the soils in the database.</returns>
        public IList<string> GetSoilNames()
        {
            // get the names of all the stuff
            return dataSet.MATERIALS.Cast<SoilbaseDataSet.MATERIALSRow>().Select(row => row.MA_NAME.Trim()).ToList();
        }

        /// <summary>
        /// Same as GetSoils, so each call rebuilds every Soil and a new aquifer dictionary.
        /// </summary>
        public SoilList CreateSoilList()
        {
            return GetSoils();
        }

        /// <summary>
        /// Overload that discards the aquifer flag. It returns null for a null name or for a soil
        /// that cannot be built.
        /// </summary>
        public Soil GetSoil(string soilName)
        {
            bool isAquifer;
            return GetSoil(soilName, out isAquifer);
        }

        /// <summary>
        /// Get specific soil from data
        /// </summary>
        /// <param name="soilName">Soil name to find</param>
        /// <param name="isAquifer">Whether it is aquifer or not</param>
        /// <returns> the soil </returns>
        public Soil GetSoil(string soilName, out bool isAquifer)
        {
            Soil newSoil = null;
            // These locals carry results out of the lambda, because C# does not allow an out
            // parameter to be used inside a lambda. isAquifer is copied from here after the call.
            bool isAquiferFromAnonmousMethod = false;
            isAquifer = false;
            if (soilName == null)
            {
                return null;
            }
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                {
                    try
                    {
                        // The name is trimmed here, and GetSoilParameters then looks up the
                        // material by this trimmed name, ignoring case.
                        newSoil = new Soil {Name = soilName.Trim()};
                        var isAquiferFromStartMethod = false;
                        GetSoilParameters(newSoil, out isAquiferFromStartMethod);
                        isAquiferFromAnonmousMethod = isAquiferFromStartMethod;
                        // The description simply copies the name.
                        newSoil.Description = newSoil.Name;
                    }
                    catch (Exception)
                    {
                        // Any exception, including MaterialNotFoundException and
                        // SoilTypeNotFoundException, turns into a null soil. The aquifer flag then
                        // stays false, because the copy into isAquiferFromAnonmousMethod is
                        // skipped.
                        newSoil = null;
                    }
                });
            isAquifer = isAquiferFromAnonmousMethod;
            return newSoil;
        }

        /// <summary>
        /// Reads all records from the specified database.
        /// </summary>
        /// <param name="databaseName">Name of the database.</param>
        public void Read(string databaseName)
        {
            // Clearing first means the dataset holds only this file's rows after a repeated Read.
            dataSet.Clear();
            // The builder fails first where OleDb is missing (Mono), before a connection exists
            // whose finalizer would throw on the finalizer thread.
            using (var connection =
                new OleDbConnection(new OleDbConnectionStringBuilder(string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}",databaseName)).ConnectionString))
            {
                // One adapter and one command are reused for every table; only the command text
                // changes per table.
                var adapter = new OleDbDataAdapter(new OleDbCommand("", connection));
                connection.Open();

                // The table list comes from the typed dataset, so each table it defines is loaded
                // in full with SELECT *. A table missing from the file makes the query fail and
                // stops the read.
                foreach (var table in dataSet.Tables.OfType<DataTable>())
                {
                    adapter.SelectCommand.CommandText = string.Format("SELECT * FROM {0}", table.TableName);
                    adapter.Fill(dataSet, table.TableName);
                }
            }
        }

        /// <summary>
        /// Overridable step that fills a Soil from the named parameters of its material. Most
        /// parameters are optional: when a name has no row, the property keeps its current value.
        /// The soil type is required, and it is read before the aquifer flag because the flag's
        /// default depends on it. Throws MaterialNotFoundException when the name matches no single
        /// material and SoilTypeNotFoundException for a missing or unmapped type code. Throws
        /// InvalidOperationException when SoilUseProbDefaults or SoilUseSoilType has no value.
        /// </summary>
        protected virtual void GetSoilParameters(Soil soil, out bool isAquifer)
        {
            isAquifer = false;
            //Get the soil color from the database

            System.Drawing.Color newColor = System.Drawing.Color.White;
            // The colour stays white when SoilColor is absent.
            var currentColorValue = GetParameterValue(soil.Name, "SoilColor");
            if (currentColorValue.HasValue)
            {
                // The double is cast to int and decoded as packed ARGB, so the stored number must
                // fit in an int.
                newColor = System.Drawing.Color.FromArgb((int) (double) currentColorValue);
            }

            // set alpha value of color to 1.
            soil.Color = System.Drawing.Color.FromArgb(255, newColor.B, newColor.G, newColor.R); //BGR (from comingfrom a double)

            // Soiltype
            var soilBaseSoilType = GetParameterValue(soil.Name, "SoilSoilType");
            // A missing type is fatal for this soil, and GetSoil turns that into a null result.
            if (!soilBaseSoilType.HasValue)
            {
                throw new SoilTypeNotFoundException();
            }

            // The cast to int truncates, so a stored 2.9 becomes code 2 and maps to Sand. Codes
            // outside 1 to 8 reach the default branch.
            switch ((SoilBaseSoilType) (int) soilBaseSoilType.Value)
            {
                case SoilBaseSoilType.Gravel:
                    soil.SoilType = SoilType.Gravel;
                    break;
                case SoilBaseSoilType.Sand:
                    soil.SoilType = SoilType.Sand;
                    break;
                case SoilBaseSoilType.Loam:
                    soil.SoilType = SoilType.Loam;
                    break;
                case SoilBaseSoilType.Clay:
                    soil.SoilType = SoilType.Clay;
                    break;
                case SoilBaseSoilType.Peat:
                    soil.SoilType = SoilType.Peat;
                    break;
                // TertClay, SandyLoam and ClayeySand have no SoilType of their own and fall back
                // to Clay, Loam and Sand, so that distinction is lost once the soil is built.
                case SoilBaseSoilType.TertClay:
                    soil.SoilType = SoilType.Clay;
                    break;
                case SoilBaseSoilType.SandyLoam:
                    soil.SoilType = SoilType.Loam;
                    break;
                case SoilBaseSoilType.ClayeySand:
                    soil.SoilType = SoilType.Sand;
                    break;
                default:
                    throw new SoilTypeNotFoundException();
            }

            // GammaDry
            var gammaDry = GetParameterValue(soil.Name, "SoilGamDry");
            if (gammaDry.HasValue)
                soil.AbovePhreaticLevel=(double)gammaDry;

            // GammaWet
            var gammaWet = GetParameterValue(soil.Name, "SoilGamWet");
            if (gammaWet.HasValue)
                soil.BelowPhreaticLevel=(double)gammaWet;

            // GammaOvenDry
            var gammaOvenDry = GetParameterValue(soil.Name, "SoilGamOvenDry");
            if (gammaOvenDry.HasValue)
                soil.DryUnitWeight=(double)gammaOvenDry;

            //DiameterD70
            var diameterD70 = GetParameterValue(soil.Name, "SoilDiameterD70");
            // The stored diameter is multiplied by 1e-06, so 150 becomes 0.00015. Its standard
            // deviation below is scaled the same way.
            if (diameterD70.HasValue)
                soil.DiameterD70 = (double)diameterD70 * 1e-06;

            //WhitesConstant
            var whitesConstant = GetParameterValue(soil.Name, "SoilWhitesConstant");
            if (whitesConstant.HasValue)
                soil.WhitesConstant = (double)whitesConstant;

            //BeddingAngle
            var beddingAngle = GetParameterValue(soil.Name, "SoilBeddingAngle");
            if (beddingAngle.HasValue)
                soil.BeddingAngle = (double)beddingAngle;

            //PermeabKx
            var permeabkx = GetParameterValue(soil.Name, "SoilPermeabKx");
            if (permeabkx.HasValue)
                soil.PermeabKx = (double)permeabkx;

            // is Aquifer
            var isAquiferValueDouble = GetParameterValue(soil.Name, "SoilIsAquifer");
            // Without a SoilIsAquifer value, the flag follows the soil type: Sand, including
            // ClayeySand already folded into Sand, is an aquifer and every other type is not. With
            // a value, any nonzero number, even 0.4 or -1, means aquifer.
            if (!isAquiferValueDouble.HasValue)
                if (soil.SoilType == SoilType.Sand)
                    isAquifer = true;
                else isAquifer = false;
            else if (isAquiferValueDouble != 0)
                isAquifer = true;
            else isAquifer = false;

            var diameterD70Std = GetParameterValue(soil.Name, "SoilStdDiameterD70");
            if (diameterD70Std.HasValue)
                soil.DiameterD70Stochast.Deviation = (double) diameterD70Std * 1e-06;
            var diameterD70Distype = GetParameterValue(soil.Name, "SoilDistDiameterD70");
            if (diameterD70Distype.HasValue)
                soil.DiameterD70Stochast.DistributionType = DoubleToDistribution(diameterD70Distype).GetValueOrDefault();
            var permKxStd = GetParameterValue(soil.Name, "SoilStdPermeabKx");
            if (permKxStd.HasValue)
                soil.PermeabKxStochast.Deviation = (double) permKxStd;
            var permKxDistype = GetParameterValue(soil.Name, "SoilDistPermeabKx");
            if (permKxDistype.HasValue)
                soil.PermeabKxStochast.DistributionType = DoubleToDistribution(permKxDistype).GetValueOrDefault();
            var whitesConstantStd = GetParameterValue(soil.Name, "SoilStdWhitesConstant");
            if (whitesConstantStd.HasValue)
                soil.WhitesConstantStochast.Deviation = (double) whitesConstantStd;
            var whitesConstantDistype = GetParameterValue(soil.Name, "SoilDistWhitesConstant");
            if (whitesConstantDistype.HasValue)
                soil.WhitesConstantStochast.DistributionType = DoubleToDistribution(whitesConstantDistype).GetValueOrDefault();
            var beddingAngleDistype = GetParameterValue(soil.Name, "SoilDistBeddingAngle");
            if (beddingAngleDistype.HasValue)
                soil.BeddingAngleStochast.DistributionType = DoubleToDistribution(beddingAngleDistype).GetValueOrDefault();
            var BeddingAngleStd = GetParameterValue(soil.Name, "SoilStdBeddingAngle");
            if (BeddingAngleStd.HasValue)
                soil.BeddingAngleStochast.Deviation = (double) BeddingAngleStd;

            var excessPorePressure = GetParameterValue(soil.Name, "SoilExcessPorePressure");
            if (excessPorePressure.HasValue)
                soil.ExcessPorePressure = (double) excessPorePressure;
            var porePressureFactor = GetParameterValue(soil.Name, "SoilPorePressureFactor");
            if (porePressureFactor.HasValue)
                soil.PorePressureFactor = (double) porePressureFactor;
            var cohesion = GetParameterValue(soil.Name, "SoilCohesion");
            if (cohesion.HasValue)
                soil.Cohesion = (double) cohesion;
            var frictionAngle = GetParameterValue(soil.Name, "SoilPhi");
            if (frictionAngle.HasValue)
                soil.FrictionAngle = (double) frictionAngle;
            var ratioCuPc = GetParameterValue(soil.Name, "SoilRatioCuPc");
            if (ratioCuPc.HasValue)
                soil.RatioCuPc = (double) ratioCuPc;
            // Unlike the other parameters, a missing SoilShearStrengthModel does not leave the
            // property alone: DoubleToMatStrengthType sets CPhi.
            soil.ShearStrengthModel = DoubleToMatStrengthType(GetParameterValue(soil.Name, "SoilShearStrengthModel"));

            // DoubleToBool reads value.Value, so this parameter must be present. A missing row
            // throws, and GetSoil then drops the soil.
            soil.UseDefaultProbabilisticValues = DoubleToBool(GetParameterValue(soil.Name, "SoilUseProbDefaults"));

            var cohesionStd = GetParameterValue(soil.Name, "SoilStdCohesion");
            if (cohesionStd.HasValue)
                soil.CohesionStochast.Deviation = (double) cohesionStd;
            var frictionAngleStd = GetParameterValue(soil.Name, "SoilStdPhi");
            if (frictionAngleStd.HasValue)
                soil.FrictionAngleStochast.Deviation = (double) frictionAngleStd;
            var pnStd = GetParameterValue(soil.Name, "SoilStdPn");
            if (pnStd.HasValue)
                soil.PnStochast.Deviation = (double) pnStd;
            var popStd = GetParameterValue(soil.Name, "SoilStdPOP");
            if (popStd.HasValue)
                soil.POPStochast.Deviation = (double) popStd;

            // Here the conversion runs first and the null check follows, which has the same effect
            // as the pattern above.
            var cohesionDistype = DoubleToDistribution(GetParameterValue(soil.Name, "SoilDistCohesion"));
            if (cohesionDistype.HasValue)
                soil.CohesionStochast.DistributionType = cohesionDistype.Value;
            var frictionAngleDistype = DoubleToDistribution(GetParameterValue(soil.Name, "SoilDistPhi"));
            if (frictionAngleDistype.HasValue)
                soil.FrictionAngleStochast.DistributionType = frictionAngleDistype.Value;
            var stressTableDistype = DoubleToDistribution(GetParameterValue(soil.Name, "SoilDistStressTable"));
            if (stressTableDistype.HasValue)
                soil.StressTableStochast.DistributionType = stressTableDistype.Value;
            var pnDistype = DoubleToDistribution(GetParameterValue(soil.Name, "SoilDistPn"));
            if (pnDistype.HasValue)
                soil.PnStochast.DistributionType = pnDistype.Value;
            var popDistype = DoubleToDistribution(GetParameterValue(soil.Name, "SoilDistPOP"));
            if (popDistype.HasValue)
                soil.POPStochast.DistributionType = popDistype.Value;

            var correlationCPhi = GetParameterValue(soil.Name, "SoilCorrelationCPhi");
            if (correlationCPhi.HasValue)
                soil.CorrelationCPhi = (double) correlationCPhi;
            var pop = GetParameterValue(soil.Name, "SoilPOP");
            if (pop.HasValue)
                soil.POP = (double) pop;

            var cohesionDesignFactor = GetParameterValue(soil.Name, "SoilDesignPartialCohesion");
            if (cohesionDesignFactor.HasValue)
                soil.CohesionStochast.DesignFactor = (double) cohesionDesignFactor;
            var cohesionDesignDeviation = GetParameterValue(soil.Name, "SoilDesignStdCohesion");
            if (cohesionDesignDeviation.HasValue)
                soil.CohesionStochast.DesignDeviation = (double) cohesionDesignDeviation;
            var frictionAngleDesignFactor = GetParameterValue(soil.Name, "SoilDesignPartialPhi");
            if (frictionAngleDesignFactor.HasValue)
                soil.FrictionAngleStochast.DesignFactor = (double) frictionAngleDesignFactor;
            var frictionAngleDesignDeviation = GetParameterValue(soil.Name, "SoilDesignStdPhi");
            if (frictionAngleDesignDeviation.HasValue)
                soil.FrictionAngleStochast.DesignDeviation = (double) frictionAngleDesignDeviation;
            var stressTableDesignFactor = GetParameterValue(soil.Name, "SoilDesignPartialStressTable");
            if (stressTableDesignFactor.HasValue)
                soil.StressTableStochast.DesignFactor = (double) stressTableDesignFactor;
            var stressTableDesignDeviation = GetParameterValue(soil.Name, "SoilDesignStdStressTable");
            if (stressTableDesignDeviation.HasValue)
                soil.StressTableStochast.DesignDeviation = (double) stressTableDesignDeviation;
            var popDesignFactor = GetParameterValue(soil.Name, "SoilDesignPartialPOP");
            if (popDesignFactor.HasValue)
                soil.POPStochast.DesignFactor = (double) popDesignFactor;
            var popDesignDeviation = GetParameterValue(soil.Name, "SoilDesignStdPOP");
            if (popDesignDeviation.HasValue)
                soil.POPStochast.DesignDeviation = (double) popDesignDeviation;

            var rRatioDesignFactor = GetParameterValue(soil.Name, "SoilDesignPartialRRatio");
            if (rRatioDesignFactor.HasValue)
                soil.RRatioStochast.DesignFactor = (double) rRatioDesignFactor;
            var rRatioDesignDeviation = GetParameterValue(soil.Name, "SoilDesignStdRRatio");
            if (rRatioDesignDeviation.HasValue)
                soil.RRatioStochast.DesignDeviation = (double) rRatioDesignDeviation;

            var soilGroup = GetParameterValue(soil.Name, "SoilSoilGroup");
            // Convert.ToInt32 rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
            if (soilGroup.HasValue)
                soil.SoilGroup = Convert.ToInt32(soilGroup.Value);
            // Like SoilUseProbDefaults, SoilUseSoilType must have a value or the soil fails to
            // build.
            soil.UseSoilType = DoubleToBool(GetParameterValue(soil.Name, "SoilUseSoilType"));
            var rRatio = GetParameterValue(soil.Name, "SoilRRatio");
            if (rRatio.HasValue)
                soil.RRatio = (double) rRatio;
        }

        /// <summary>
        /// Writes the parameter into the referenced variable only when it has a value and leaves
        /// the caller's value unchanged otherwise. The same lookups apply, so an unknown material
        /// still throws.
        /// </summary>
        protected void AssignValueToProperty(string soilName, string parameterName, ref double propertyValue)
        {
            var valueResult = GetParameterValue(soilName, parameterName);
            if (valueResult.HasValue)
                propertyValue = valueResult.Value;
        }

        /// <summary>
        /// Resolves the material first, so an unknown or ambiguous soil name throws
        /// MaterialNotFoundException even when the parameter name is unknown. An unknown or
        /// duplicated parameter name yields null, and so does a material with no value row for that
        /// parameter.
        /// </summary>
        protected double? GetParameterValue(string soilName, string parameterName)
        {
            var materialKey = GetMaterialKeyByName(soilName);
            var parameterKey = GetParameterKeyByName(parameterName);

            if (parameterKey.HasValue)
            {
                return GetParameterValue(materialKey, parameterKey.Value);
            }
            return null;
        }

        /// <summary>
        /// Scans all PARAMETERVALUES rows for the material and parameter pair. No match gives null,
        /// and more than one match makes SingleOrDefault throw InvalidOperationException.
        /// </summary>
        private double? GetParameterValue(int materialKey, int parameterKey)
        {
            double? value =
                dataSet.PARAMETERVALUES.Rows.Cast<SoilbaseDataSet.PARAMETERVALUESRow>()
                    .Where(valueRow => valueRow.MA_NR == materialKey && valueRow.PN_NR == parameterKey)
                    .Select(valueRow => valueRow.PV_VALUE).SingleOrDefault();

            return value;
        }

        /// <summary>
        /// Both sides are trimmed and compared ignoring case, so "Sand " and "sand" match the same
        /// row. Zero or several matches make Single throw. The catch-all reports any failure here,
        /// including a null name, as MaterialNotFoundException.
        /// </summary>
        private int GetMaterialKeyByName(string soilName)
        {
            try
            {
                return
                    dataSet.MATERIALS.Rows.Cast<SoilbaseDataSet.MATERIALSRow>()
                        .Where(row => row.MA_NAME.Trim().Equals(soilName.Trim(), StringComparison.InvariantCultureIgnoreCase))
                        .Select(row => row.MA_NR).Single();
            }
            catch
            {
                var message = string.Format("Material '{0}' not found in soil database", soilName);
                throw new MaterialNotFoundException(message);
            }
        }

        /// <summary>
        /// Uses the same trimmed, case-insensitive match as for materials, but zero or several
        /// matches return null instead of throwing. A parameter name stored twice therefore reads
        /// as absent.
        /// </summary>
        private int? GetParameterKeyByName(string parameterName)
        {
            var results =
                dataSet.PARAMETERNAMES.Rows.Cast<SoilbaseDataSet.PARAMETERNAMESRow>()
                    .Where(row => row.PN_NAME.Trim().Equals(parameterName.Trim(), StringComparison.InvariantCultureIgnoreCase))
                    .Select(row => row.PN_NR);

            if (results.Count() != 1)
            {
                return null;
            }
            
            return results.Single();
        }

        /// <summary>
        /// Stored codes are one-based: the value is rounded and reduced by one before the cast. So
        /// 1 gives the enum member with value 0, and 2.6 rounds to 3 and gives 2.
        /// </summary>
        private DistributionType? DoubleToDistribution(double? value)
        {
            if (value.HasValue)
            {
                return (DistributionType)(Math.Round(value.Value) - 1);
            }
            return null;
        }

        /// <summary>
        /// Rounds the stored number and casts it straight to ShearStrengthModel, or returns CPhi
        /// when the parameter is absent.
        /// </summary>
        private ShearStrengthModel DoubleToMatStrengthType(double? value)
        {
            return value.HasValue ? (ShearStrengthModel)Math.Round(value.Value) : ShearStrengthModel.CPhi;
        }

        /// <summary>
        /// Rounds to the nearest integer, with halves going to even, and passes null through.
        /// </summary>
        private int? DoubleToInt(double? value)
        {
            if (value.HasValue)
            {
                return (int)Math.Round(value.Value);
            }
            return null;
        }

        /// <summary>
        /// Rounds before comparing, so 0.4 counts as false and 0.6 as true. A null input throws
        /// because Value is read without a check.
        /// </summary>
        private bool DoubleToBool(double? value)
        {
            return (int) Math.Round(value.Value) != 0;
        }

    }
}
