/*
 * Writes Soil objects into the soil database tables through a Database object, using SoilbaseDB's
 * table and column constants. The constructor prepares insert and update delegates for MATERIALS,
 * PARAMETERNAMES and PARAMETERVALUES. Write loads the material id table once. Then, for each soil,
 * it adds the material if the name is new, turns the soil into named double values, converts the
 * soil type code and stores every value. The lookup dictionaries gain each new id as it is
 * inserted, so later stores in the same run find existing rows and update them instead of
 * inserting again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Quarovan.Geotechnics.IO;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Soilbase
{
    public class SoilbaseWriter
    {
        private readonly Database database;
        /// <summary>
        /// Each insert delegate takes column-name/value pairs, and its int result is used as the id
        /// of the new row. The update delegate is given PV_VALUE and PV_NR, in the order its
        /// columns were named when it was built.
        /// </summary>
        private readonly Func<IEnumerable<KeyValuePair<string, object>>, int> insertMaterialName;
        private readonly Func<IEnumerable<KeyValuePair<string, object>>, int> insertParameterName;
        private readonly Func<IEnumerable<KeyValuePair<string, object>>, int> insertParameterValue;
        private readonly Action<IEnumerable<KeyValuePair<string, object>>> updateParameterValue;

        public SoilbaseWriter(Database database)
        {
            if(database == null)
            {
                throw new ArgumentNullException("database");
            }

            this.database = database;

            insertMaterialName = database.GetInsertCommand<int>(
                SoilbaseDB.MaterialsTableName,
                SoilbaseDB.MaterialsColumnName);
            insertParameterName = database.GetInsertCommand<int>(
                SoilbaseDB.ParameterNamesTableName,
                SoilbaseDB.ParameterNamesColumnName);
            insertParameterValue = database.GetInsertCommand<int>(
                SoilbaseDB.ParameterValuesTableName,
                SoilbaseDB.MaterialsColumnID,
                SoilbaseDB.ParameterNamesColumnID,
                SoilbaseDB.ParameterValuesColumnValue);
            updateParameterValue = database.GetUpdateCommand(
                SoilbaseDB.ParameterValuesTableName,
                SoilbaseDB.ParameterValuesColumnValue,
                SoilbaseDB.ParameterValuesColumnID);
        }

        public void Write(IEnumerable<Soil> soils)
        {
            if (soils == null)
            {
                throw new ArgumentNullException("soils");
            }
            // The material table is read once per call and grows as new names are inserted, so a
            // name repeated within soils is inserted only once.
            var materialLookup = GetMaterialIdLookupTable();
            foreach (var soil in soils)
            {
                StoreMaterial(materialLookup, soil.Name);
                // SoilUtils supplies name/value pairs, and ToDictionary throws if a name appears
                // twice. The SoilSoilType value is then truncated to int and mapped to the
                // database code, so a soil read from a TertClay row is written back with the Clay
                // code 4.
                var soilParameters = SoilUtils.GetDatabaseParameterList(soil)
                    .ToDictionary(s => s.Key, s => s.Value);
                // fix Soiltype value
                if (soilParameters.ContainsKey("SoilSoilType"))
                    soilParameters["SoilSoilType"] = (ConvertSoilType((int) soilParameters["SoilSoilType"]));
                // StoreMaterial has just ensured the name is a key, so this indexer finds it.
                StoreSoilParameters(materialLookup[soil.Name], soilParameters);
            }
        }

        /// <summary>
        /// Delegates to the sequence overload with the list's Soils.
        /// </summary>
        public void Write(SoilList soilList)
        {
            if(soilList == null)
            {
                throw new ArgumentNullException("soilList");
            }
            Write(soilList.Soils);
        }

        /// <summary>
        /// Maps trimmed material names to their MA_NR ids.
        /// </summary>
        protected internal virtual IDictionary<string, int> GetMaterialIdLookupTable()
        {
            return database
                .GetDataTable(SoilbaseDB.MaterialsTableName)
                .TableToDictionary(row => row.Field<string>(SoilbaseDB.MaterialsColumnName).Trim(), row => row.Field<int>(SoilbaseDB.MaterialsColumnID));
        }

        /// <summary>
        /// Maps trimmed parameter names to their PN_NR ids in the same way.
        /// </summary>
        protected internal virtual IDictionary<string, int> GetParameterNameIdLookupTable()
        {
            return database
                .GetDataTable(SoilbaseDB.ParameterNamesTableName)
                .TableToDictionary(row => row.Field<string>(SoilbaseDB.ParameterNamesColumnName).Trim(), row => row.Field<int>(SoilbaseDB.ParameterNamesColumnID));
        }

        /// <summary>
        /// Keys each value row by its (MA_NR, PN_NR) pair and maps the pair to PV_NR; this pair
        /// decides between insert and update.
        /// </summary>
        protected internal virtual IDictionary<Tuple<int, int>, int> GetParameterValueIdLookupTable()
        {
            return database
                .GetDataTable(SoilbaseDB.ParameterValuesTableName)
                .TableToDictionary(row => new Tuple<int, int>(row.Field<int>(SoilbaseDB.MaterialsColumnID), row.Field<int>(SoilbaseDB.ParameterNamesColumnID)),
                                    row => row.Field<int>(SoilbaseDB.ParameterValuesColumnID));
        }

        /// <summary>
        /// Both lookups are read from the database again for each soil, then grow as names and
        /// values are inserted.
        /// </summary>
        internal void StoreSoilParameters(int soilId, IEnumerable<KeyValuePair<string, double>> parameters)
        {
            var parameterNamesLookup = this.GetParameterNameIdLookupTable();
            var parameterValuesLookup = this.GetParameterValueIdLookupTable();

            foreach (var parameter in parameters)
            {
                StoreParameterName(parameterNamesLookup, parameter.Key);
                StoreParameterValue(soilId, parameterNamesLookup[parameter.Key], parameterValuesLookup, parameter.Value);
            }
        }

        /// <summary>
        /// A (soil id, parameter id) pair absent from the lookup gets a new row, whose id is added
        /// to the lookup. An existing pair has only its value overwritten, in the row with the
        /// cached PV_NR.
        /// </summary>
        internal void StoreParameterValue(int soilId, int parameterNameId, IDictionary<Tuple<int, int>, int> parameterValuesLookup, double parameterValue)
        {
            var key = new Tuple<int, int>(soilId, parameterNameId);

            if (!parameterValuesLookup.ContainsKey(key))
            {
                var parameterValueData = new[]
                    {
                        new KeyValuePair<string, object>(SoilbaseDB.MaterialsColumnID, soilId),
                        new KeyValuePair<string, object>(SoilbaseDB.ParameterNamesColumnID, parameterNameId),
                        new KeyValuePair<string, object>(SoilbaseDB.ParameterValuesColumnValue, parameterValue)
                    };
                var newParameterValueId = insertParameterValue(parameterValueData);
                parameterValuesLookup.Add(key, newParameterValueId);
            }
            else
            {
                var parameterValueUpdateData = new[]
                    {
                        new KeyValuePair<string, object>(SoilbaseDB.ParameterValuesColumnValue, parameterValue),
                        new KeyValuePair<string, object>(SoilbaseDB.ParameterValuesColumnID, parameterValuesLookup[key])
                    };
                updateParameterValue(parameterValueUpdateData);
            }
        }
        
        /// <summary>
        /// Inserts the name only when it is not yet a key, and caches the returned id so the lookup
        /// stays in step with the table.
        /// </summary>
        internal void StoreMaterial(IDictionary<string, int> materialsLookup, string soilName)
        {
            if (!materialsLookup.ContainsKey(soilName))
            {
                var materialData = new[]{ new KeyValuePair<string, object>(SoilbaseDB.MaterialsColumnName, soilName) };
                
                var materialId = insertMaterialName(materialData);
                materialsLookup.Add(soilName, materialId);
            }
        }

        /// <summary>
        /// Uses the same insert-once pattern for parameter names.
        /// </summary>
        internal void StoreParameterName(IDictionary<string, int> parameterNamesLookup, string parameterName)
        {
            if (!parameterNamesLookup.ContainsKey(parameterName))
            {
                var parameterNameData = new[] { new KeyValuePair<string, object>(SoilbaseDB.ParameterNamesColumnName, parameterName) };
                var newParameterNameId = insertParameterName(parameterNameData);
                parameterNamesLookup.Add(parameterName, newParameterNameId);
            }
        }

        /// <summary>
        /// Codes that the reader expects in SoilSoilType; ConvertSoilType produces only the first
        /// five.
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
        }

        /// <summary>
        /// Maps each of the five SoilType members to the code of the same name, so SoilType.Clay
        /// becomes 4. Any other value throws NotSupportedException, which propagates out of Write.
        /// </summary>
        private int ConvertSoilType(int soil)
        {
            switch ((SoilType)soil)
            {
                case SoilType.Gravel:
                    return (int) SoilBaseSoilType.Gravel;
                case SoilType.Sand:
                    return (int) SoilBaseSoilType.Sand;
                case SoilType.Loam:
                    return (int)SoilBaseSoilType.Loam;
                case SoilType.Clay:
                    return (int)SoilBaseSoilType.Clay;
                case SoilType.Peat:
                    return (int)SoilBaseSoilType.Peat;
                default:
                    throw new NotSupportedException("SoilType");
            }
        }
    }
}
