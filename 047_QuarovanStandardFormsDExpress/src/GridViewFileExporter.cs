/*
 * Exports the rows of a DevExpress grid view to a file whose format is chosen by the file
 * extension, or to a shapefile through an exporter supplied from outside. ExportTableDialog asks
 * for a file name and offers the shapefile type only when that exporter can handle the element
 * type of the grid's data source. ExportTable then runs under the import-or-export application
 * state with the invariant culture. For the text and Excel formats, line feeds are removed from
 * column captions during the export and the captions are put back afterwards. A shapefile export
 * reuses the grid's CSV export to get field names and values.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using Quarovan.Standard.Application;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
    public static class GridViewFileExporter
    {
        /// <summary>
        /// Stays null until SetShapeFileExporter is called; while it is null, shapefiles are
        /// neither offered nor written.
        /// </summary>
        private static IShapeFileExporter shapeFileExporter = null;

        public static void SetShapeFileExporter(IShapeFileExporter shapeFileExporter)
        {
            GridViewFileExporter.shapeFileExporter = shapeFileExporter;
        }

        public static bool CanExportShapeFile(Type listType)
        {
            return shapeFileExporter != null && shapeFileExporter.CanHandle(listType);
        }

        public static void ExportTableDialog(GridView gridView)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            bool canHaveShapeFile = false;
            if (gridView.DataSource.GetType().IsGenericType)
            {
                // The element type is the first generic argument of the data source's first
                // generic type, for example Foo for a List<Foo>.
                Type listType = TypeHelper.GetGenericArgumentsFromFirstGenericSuperClass(gridView.DataSource.GetType())[0];
                if (CanExportShapeFile(listType))
                {
                    canHaveShapeFile = true;
                }
            }

            if (canHaveShapeFile)
            {
                saveFileDialog.Filter = "CSV Files|*.csv|Text files|*.txt|PDF Files|*.pdf|Excel files|*.xls;*.xlsx|Shape files|*.shp|All files|*.csv;*.txt;*.pdf;*.xls;*.xlsx;*.shp";
            }
            else
            {
                saveFileDialog.Filter = "CSV Files|*.csv|Text files|*.txt|PDF Files|*.pdf|Excel files|*.xls;*.xlsx|All files|*.csv;*.txt;*.pdf;*.xls;*.xlsx";
            }
            saveFileDialog.Title = LocalizationManager.GetTranslatedText(typeof (GridViewControl), "FileExport");
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                ExportTable(gridView, saveFileDialog.FileName);
            }
        }

        public static void ExportTable(GridView view, string fileName)
        {
            // Takes the text after the last dot in lower case, so "Result.XLSX" gives "xlsx". A
            // name without a dot yields the whole name, which matches no case below, so nothing is
            // written.
            var extension = fileName.Substring(fileName.LastIndexOf('.') + 1).ToLower();
            var headers = new string[0];
            var oldCaptionHeight = view.ColumnPanelRowHeight; //normal height
            
            var currentCulture = Thread.CurrentThread.CurrentCulture;
            // With the invariant culture, numbers and dates in the file do not depend on the
            // user's regional settings; the finally block restores the previous culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            ApplicationState.InvokeWithState(ApplicationStateType.ImportOrExport, () =>
            {
                try
                {
                    if (IsSingleLineCaption(extension))
                    {
                        headers = RetainHeaders(view);

                        RemoveLineFeedsFromHeaders(view);
                        // When the captions are restored, the column panel row height is set to
                        // this value rather than to the height read earlier.
                        oldCaptionHeight = 20;
                    }

                    switch (extension)
                    {
                        case "csv":
                            view.Export(DevExpress.XtraPrinting.ExportTarget.Csv, fileName, new CsvExportOptions(";", Encoding.Unicode));
                            break;
                        case "pdf":
                            view.Export(DevExpress.XtraPrinting.ExportTarget.Pdf, fileName);
                            break;
                        case "rtf":
                            view.Export(DevExpress.XtraPrinting.ExportTarget.Rtf, fileName);
                            break;
                        case "xls":
                            view.Export(DevExpress.XtraPrinting.ExportTarget.Xls, fileName);
                            break;
                        case "xlsx":
                            view.Export(DevExpress.XtraPrinting.ExportTarget.Xlsx, fileName);
                            break;
                        case "html":
                            view.Export(DevExpress.XtraPrinting.ExportTarget.Html, fileName);
                            break;
                        case "txt":
                            view.Export(DevExpress.XtraPrinting.ExportTarget.Text, fileName);
                            break;
                        case "shp":
                            ConvertToShapeFile(view, fileName, (IList)view.DataSource);
                            break;
                    }
                }
                catch (Exception e)
                {
                    // Any failure during export is shown in a message box instead of being thrown
                    // to the caller.
                    Messenger.Show(string.Format("Error exporting '{0}' {1}", fileName, e.Message), "Export error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    if (IsSingleLineCaption(extension))
                    {
                        RestoreHeaders(view, headers);
                        view.ColumnPanelRowHeight = oldCaptionHeight;
                    }

                    Thread.CurrentThread.CurrentCulture = currentCulture;
                }
            });
        }

        private static bool IsSingleLineCaption(string extension)
        {
            return extension == "csv" || extension == "txt" || extension == "xls" || extension == "xlsx";
        }

        /// <summary>
        /// Returns the original captions in column order and, along the way, replaces each caption
        /// with its text minus line feeds.
        /// </summary>
        private static string[] RetainHeaders(GridView gridView)
        {
            int nrHeaders = gridView.Columns.Count;
            string[] headers = new string[nrHeaders];
            for (int i = 0; i < nrHeaders; i++)
            {
                headers[i] = gridView.Columns[i].Caption;
                gridView.Columns[i].Caption = Regex.Replace(headers[i], "[\n]", "");
            }
            return headers;
        }

        private static void RestoreHeaders(GridView GridView, string[] headers)
        {
            // Captions are matched to columns by position, so the column count must not change
            // between RetainHeaders and this call.
            if (headers.Length != GridView.Columns.Count)
            {
                throw new Exception("");
            }
            int nrHeaders = headers.Length;
            for (int i = 0; i < nrHeaders; i++)
            {
                GridView.Columns[i].Caption = headers[i];
            }
        }

        private static void RemoveLineFeedsFromHeaders(GridView view)
        {
            int nHeaders = view.Columns.Count;
            for (int i = 0; i < nHeaders; i++)
            {
                view.Columns[i].Caption = Regex.Replace(view.Columns[i].Caption, "[\n]", "");
            }
        }

        /// <summary>
        /// Builds the shapefile in two passes. First, each grid row is handed to the exporter as
        /// its data-source item, in the view's current row order. Then the grid's CSV export
        /// supplies the attribute names and values.
        /// </summary>
        private static void ConvertToShapeFile(GridView view, string shapeFile, IList list)
        {
            if (shapeFileExporter != null)
            {
                shapeFileExporter.Initialize();
                for (int i = 0; i < view.DataRowCount; i++)
                {
                    // Maps a row in view order to its index in the source list.
                    object item = list[view.GetDataSourceRowIndex(i)];
                    shapeFileExporter.Add(item);
                }
                shapeFileExporter.AddingCompleted();

                // write to text
                view.Export(ExportTarget.Csv, shapeFile + ".csv", new CsvExportOptions(";", Encoding.Unicode));

                // The temporary CSV sits next to the target as its name plus ".csv" and is deleted
                // right after it is read.
                var fieldDefinition = File.ReadAllText(shapeFile + ".csv");

                File.Delete(shapeFile + ".csv");

                // Normalises line ends to LF and drops quotes before the text is split into lines;
                // the first line supplies the field names.
                fieldDefinition = fieldDefinition.Replace("\r\n", "\n").Replace("\"", "").Replace("\n[", "").Replace("];", ";");

                var lines = fieldDefinition.Split(new[] { '\n' });
                var fields = lines[0].Split(new[] { ';' });
                //clean header
                for (int i = 0; i < fields.Length; i++)
                {
                    fields[i] = fields[i].Replace(" ", "");
                }
                //make sure max length 10
                for (int i = 0; i < fields.Length; i++)
                {
                    // Names are cut to at most 10 characters after their spaces are removed; for
                    // example, "Water level (m)" becomes "Waterlevel".
                    fields[i] = fields[i].Substring(0, Math.Min(10, fields[i].Length));
                }

                //ensure unique values
                EnsureUniqueValues(fields);

                //add columns
                for (int i = 0; i < fields.Length; i++)
                {
                    // The i-th field is paired with the i-th visible column, so the CSV header
                    // order must match the visible column order. Unbound Decimal maps to double,
                    // and any other type, bound columns included, falls back to string.
                    GridColumn gridColumn = view.GetVisibleColumn(i);
                    Type type;
                    switch (gridColumn.UnboundType)
                    {
                        case UnboundColumnType.Boolean:
                            type = typeof(bool);
                            break;
                        case UnboundColumnType.DateTime:
                            type = typeof(DateTime);
                            break;
                        case UnboundColumnType.Decimal:
                            type = typeof(double);
                            break;
                        case UnboundColumnType.Integer:
                            type = typeof(int);
                            break;
                        case UnboundColumnType.String:
                            type = typeof(string);
                            break;
                        default:
                            type = typeof(string);
                            break;
                    }
                    shapeFileExporter.AddColumn(fields[i], type);
                }

                shapeFileExporter.Update(lines, fields);
                shapeFileExporter.Save(shapeFile);
            }
        }

        /// <summary>
        /// Renames each value that equals an earlier one by overwriting its tail with a rising
        /// counter, keeping the length. A second "Depth" becomes "Dept1". A third becomes "Dept1"
        /// first, clashes, and then becomes "Dept2". From counter 10 on, two characters are
        /// overwritten.
        /// </summary>
        private static void EnsureUniqueValues(string[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                var unique = false;
                int j = 0;
                while (!unique)
                {
                    unique = true;
                    for (int k = 0; k < i; k++)
                    {
                        if (values[k].Equals(values[i]))
                        {
                            unique = false;
                            break;
                        }
                    }
                    if (!unique)
                    {
                        j++;
                        var index = j.ToString();
                        values[i] = values[i].Substring(0, values[i].Length - index.Length) + index;
                    }
                }
            }
        }
    }
}
