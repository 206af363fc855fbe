/*
 * Reads soil profiles from a Jet database file through OLE DB and turns them into SoilProfile1D
 * objects. AddSoilProfiles clears the typed data set and fills each of its tables from the file.
 * It then builds one profile per ODGEOMETRIES row and attaches layers from the matching
 * ODGEOLAYERS rows. Each layer's soil is picked by index from the SoilList. OpenDatabase and
 * CloseDatabase manage the dbConnection field, which this reading path never touches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Soilbase
{
    [Obsolete("MGeobaseDB is obsolete, please use the SoilBase.GeoDatabase class to read old MGeobase files")]
    public class MGeobaseDB
    {
        public MGeobaseDB()
        {
            // With this constructor the soil list starts empty, so any layer row makes the soil
            // lookup throw.
            soilList = new SoilList();
            dataSet = new SoilProfileDataSet();
        }

        public MGeobaseDB(SoilList soilList)
        {
            dataSet = new SoilProfileDataSet();
            this.soilList = soilList;
        }

        public List<SoilProfile1D> AddSoilProfiles(string databaseName)
        {
            // Clearing first keeps rows from an earlier file out of this call's profiles.
            dataSet.Clear();
            FillTables(databaseName);

            List<SoilProfile1D> profiles = GetProfilesFromTables();
            return profiles;
        }

        public void OpenDatabase(string databaseName)
        {
            string connectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}", databaseName);
            // The builder fails first where OleDb is missing (Mono), before a connection exists
            // whose finalizer would throw on the finalizer thread.
            dbConnection = new OleDbConnection(new OleDbConnectionStringBuilder(connectionString).ConnectionString);
            dbConnection.Open();
        }

        public void CloseDatabase()
        {
            dbConnection.Close();
        }

        private List<SoilProfile1D> GetProfilesFromTables()
        {
            List<SoilProfile1D> soilProfiles = new List<SoilProfile1D>();
            foreach (DataRow dr in dataSet.ODGEOMETRIES.Select())
            {
                SoilProfile1D profile = new SoilProfile1D();
                // Columns are read by position: 0 is the key, 1 the name and 8 the probability. A
                // DBNull or a differently typed cell makes the cast throw.
                profile.Name = (string)dr.ItemArray.GetValue(1);
                profile.ProbabilityOfOccurrence = (double)dr.ItemArray.GetValue(8);
                int profilekey = (int)dr.ItemArray.GetValue(0);
                
                List<SoilLayer1D> layers = GetLayersFromTables(profilekey);
                foreach (SoilLayer1D layer in layers)
                {
                    profile.Layers.Add(layer);
                }

                soilProfiles.Add(profile);
            }

            return soilProfiles;
        }

        private List<SoilLayer1D> GetLayersFromTables(int profileKey)
        {
            List<SoilLayer1D> soilLayers = new List<SoilLayer1D>();
            // The filter keeps only the layer rows whose OD_NR equals this profile's key.
            foreach (DataRow dr in dataSet.ODGEOLAYERS.Select("OD_NR = " + profileKey.ToString()))
            {
                SoilLayer1D layer = new SoilLayer1D();
                int id = (int)dr.ItemArray[0];
                // The numeric id becomes the text for both Name and Id, so 12 gives "12".
                layer.Name = id.ToString();
                layer.Id = layer.Name;

                layer.TopLevel = (double)dr.ItemArray[4];

                int soilId = (int)dr.ItemArray[2];
                // Soil ids are 1-based, so id 1 gives Soils[0]. An id of 0 or one above the count
                // throws.
                layer.Soil = soilList.Soils[soilId-1];
                
                soilLayers.Add(layer);
            }

            return soilLayers;
        }

        private void FillTables(string databaseName)
        {
            string connectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}", databaseName);
            // The builder fails first where OleDb is missing (Mono), before a connection exists
            // whose finalizer would throw on the finalizer thread.
            using (OleDbConnection dbConnection = new OleDbConnection(new OleDbConnectionStringBuilder(connectionString).ConnectionString))
            {
                // One adapter is reused, and only its command text changes for each table.
                OleDbDataAdapter da = new OleDbDataAdapter(new OleDbCommand("", dbConnection));
                dbConnection.Open();

                // Each table name in the data set is also used as the database table name, so the
                // two must match.
                foreach (DataTable dt in dataSet.Tables)
                {
                    da.SelectCommand.CommandText = string.Format("SELECT * FROM {0}", dt.TableName);
                    da.Fill(dataSet, dt.TableName);
                }
            }
        }

        private SoilProfileDataSet dataSet;
        private IDbConnection dbConnection;
        private SoilList soilList;
    }
}
