/*
 * Three typed tables, materials, parameter names and parameter values, held in one DataSet. Their
 * table and column names come from constants on SoilbaseDB. A value row refers to a material and a
 * parameter name through the same id column names those two tables use. Each table makes its rows
 * as the matching row class, whose properties read cells by column name.
 */
using System;
using System.Data;

namespace Quarovan.Soilbase
{
    /// <summary>
    /// The tables of a soil database that SoilbaseDB reads: the materials, the parameter names and the
    /// value of each parameter of each material. Each table is filled from the database table of its name;
    /// columns the file holds besides these are added as they come.
    /// </summary>
    public class SoilbaseDataSet : DataSet
    {
        /// <summary>
        /// Each table goes into Tables so that a fill by table name finds it instead of adding a
        /// plain, untyped table.
        /// </summary>
        public SoilbaseDataSet()
        {
            DataSetName = "SoilbaseDataSet";
            MATERIALS = new MATERIALSDataTable();
            PARAMETERNAMES = new PARAMETERNAMESDataTable();
            PARAMETERVALUES = new PARAMETERVALUESDataTable();
            Tables.Add(MATERIALS);
            Tables.Add(PARAMETERNAMES);
            Tables.Add(PARAMETERVALUES);
        }

        public MATERIALSDataTable MATERIALS { get; }
        public PARAMETERNAMESDataTable PARAMETERNAMES { get; }
        public PARAMETERVALUESDataTable PARAMETERVALUES { get; }

        /// <summary>
        /// Rows of this table enumerate as MATERIALSRow because of the overrides below.
        /// </summary>
        public class MATERIALSDataTable : TypedTableBase<MATERIALSRow>
        {
            public MATERIALSDataTable()
            {
                TableName = SoilbaseDB.MaterialsTableName;
                Columns.Add(SoilbaseDB.MaterialsColumnID, typeof(int));
                Columns.Add(SoilbaseDB.MaterialsColumnName, typeof(string));
            }

            /// <summary>
            /// GetRowType and NewRowFromBuilder make NewRow and filling create MATERIALSRow
            /// objects. Without them, the casts in the row properties would fail.
            /// </summary>
            protected override Type GetRowType() => typeof(MATERIALSRow);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MATERIALSRow(builder);
            /// <summary>
            /// Clone and Copy call CreateInstance, so a copied table keeps this typed class.
            /// </summary>
            protected override DataTable CreateInstance() => new MATERIALSDataTable();
        }

        public class PARAMETERNAMESDataTable : TypedTableBase<PARAMETERNAMESRow>
        {
            public PARAMETERNAMESDataTable()
            {
                TableName = SoilbaseDB.ParameterNamesTableName;
                Columns.Add(SoilbaseDB.ParameterNamesColumnID, typeof(int));
                Columns.Add(SoilbaseDB.ParameterNamesColumnName, typeof(string));
            }

            protected override Type GetRowType() => typeof(PARAMETERNAMESRow);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PARAMETERNAMESRow(builder);
            protected override DataTable CreateInstance() => new PARAMETERNAMESDataTable();
        }

        public class PARAMETERVALUESDataTable : TypedTableBase<PARAMETERVALUESRow>
        {
            public PARAMETERVALUESDataTable()
            {
                TableName = SoilbaseDB.ParameterValuesTableName;
                // The material and parameter-name id columns share their names with the other two
                // tables. A value row is joined to its material and its parameter by those ids.
                Columns.Add(SoilbaseDB.ParameterValuesColumnID, typeof(int));
                Columns.Add(SoilbaseDB.MaterialsColumnID, typeof(int));
                Columns.Add(SoilbaseDB.ParameterNamesColumnID, typeof(int));
                // Only this column is read with a null check, through PV_VALUE.
                Columns.Add(SoilbaseDB.ParameterValuesColumnValue, typeof(double));
            }

            protected override Type GetRowType() => typeof(PARAMETERVALUESRow);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PARAMETERVALUESRow(builder);
            protected override DataTable CreateInstance() => new PARAMETERVALUESDataTable();
        }

        public class MATERIALSRow : DataRow
        {
            internal MATERIALSRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// The unboxing cast needs an int in the cell. A DBNull there throws
            /// InvalidCastException.
            /// </summary>
            public int MA_NR => (int) this[SoilbaseDB.MaterialsColumnID];
            /// <summary>
            /// A DBNull or null name is read as an empty string.
            /// </summary>
            public string MA_NAME => this[SoilbaseDB.MaterialsColumnName] as string ?? "";
        }

        public class PARAMETERNAMESRow : DataRow
        {
            internal PARAMETERNAMESRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int PN_NR => (int) this[SoilbaseDB.ParameterNamesColumnID];
            public string PN_NAME => this[SoilbaseDB.ParameterNamesColumnName] as string ?? "";
        }

        public class PARAMETERVALUESRow : DataRow
        {
            internal PARAMETERVALUESRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Same column name as MATERIALSRow.MA_NR, so the two compare directly.
            /// </summary>
            public int MA_NR => (int) this[SoilbaseDB.MaterialsColumnID];
            /// <summary>
            /// Like MA_NR, this throws when the cell holds DBNull.
            /// </summary>
            public int PN_NR => (int) this[SoilbaseDB.ParameterNamesColumnID];
            /// <summary>The value, or null where the database holds none.</summary>
            public double? PV_VALUE => IsNull(SoilbaseDB.ParameterValuesColumnValue) ? (double?) null : (double) this[SoilbaseDB.ParameterValuesColumnValue];
        }
    }
}
