/*
 * Imports revetment property values from a semicolon-separated file in long format, where each
 * record names an object id, a property code and a value held in one of three value columns. Read
 * checks the importer's settings, switches the thread culture to one detected for the file, and
 * locates the five required header columns. It then asks the factory for the target object of each
 * record and sets the first field definition whose name matches the property code. Change events
 * are suppressed for the whole import, and per-record failures are collected in the static
 * ErrorMessages list instead of stopping the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Quarovan.DeltaModel;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;

using LumenWorks.Framework.IO.Csv;

namespace Quarovan.Standard.IO
{
    /// <summary>
    /// Importer for revetment property information
    /// </summary>
    public class AquoImporter : Importer
    {
        /// <summary>
        /// Static, so messages accumulate across all importer instances and runs; nothing here
        /// clears the list.
        /// </summary>
        private static readonly List<string> errorMessages = new List<string>();

        /// <summary>
        /// Header names that must all be present in the file; each is looked up by
        /// CsvReaderUtilities.GetHeaderIndexByString.
        /// </summary>
        private const string FieldId = @"Bekledinglaag.Identificatie";
        private const string FieldPropertyName = @"Grootheid.Code";
        private const string FieldPropertyValue = @"ResultaatNumeriekeWaarde";
        private const string FieldPropertyStringvalue = @"ResultaatAlfanumeriekeWaarde";
        private const string FieldPropertyClassificationvalue = @"Kwaliteitsoordeel.code";
        /// <summary>
        /// The one classification value that counts as true; any other non-blank classification
        /// sets false.
        /// </summary>
        private const string IsTrueValue = @"ja";

        public static IList<string> ErrorMessages
        {
            get
            {
                return errorMessages;
            }
        }

        public override void Import()
        {
            Read(FileName, Factory);
        }

        /// <summary>
        /// A negative index means the header was not found, and the whole import aborts with the
        /// file name, a translated message and the missing field name.
        /// </summary>
        private static void CheckColumn(int index, string fileName, string fieldName)
        {
            if (index < 0)
            {
                var errorMessage = LocalizationManager.GetTranslatedText(typeof(AquoImporter), "csvHeaderFieldError");
                throw new Exception(String.Format("{0} : {1} {2}", fileName, errorMessage, fieldName));
            }
        }

        /// <summary>
        /// Factory, FieldDefinition and Type must be set before Import is called; otherwise a
        /// FormatException is thrown before the file is opened.
        /// </summary>
        private void Read(string fileName, IDataFactory factory)
        {
            if (factory == null)
            {
                throw new FormatException("Method Read(). Factory cannot be null.");
            }
            if (FieldDefinition == null)
            {
                throw new FormatException("Method Read(). FieldDefinition cannot be null.");
            }
            if (Type == null)
            {
                throw new FormatException("Method Read(). Type cannot be null.");
            }

            // Saved before switching, so the finally block can restore the caller's culture even
            // if reading throws.
            var oldcur = Thread.CurrentThread.CurrentCulture;
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                int lineNumber = 0;
                try
                {
                    Thread.CurrentThread.CurrentCulture = CsvReaderUtilities.DetermineCultureForFile(fileName);
                    using (var stream = new StreamReader(fileName))
                    using (var csv = new CsvReader(stream, true, ';'))
                    {
                        string[] headers = csv.GetFieldHeaders();

                        int indexId = CsvReaderUtilities.GetHeaderIndexByString(headers, FieldId);
                        CheckColumn(indexId, fileName, FieldId);

                        int indexPropertyName = CsvReaderUtilities.GetHeaderIndexByString(headers, FieldPropertyName);
                        CheckColumn(indexPropertyName, fileName, FieldPropertyName);

                        int indexPropertyValue = CsvReaderUtilities.GetHeaderIndexByString(headers, FieldPropertyValue);
                        CheckColumn(indexPropertyValue, fileName, FieldPropertyValue);

                        int indexPropertyStringValue = CsvReaderUtilities.GetHeaderIndexByString(headers, FieldPropertyStringvalue);
                        CheckColumn(indexPropertyStringValue, fileName, FieldPropertyStringvalue);

                        int indexPropertyClassificationValue = CsvReaderUtilities.GetHeaderIndexByString(headers, FieldPropertyClassificationvalue);
                        CheckColumn(indexPropertyClassificationValue, fileName, FieldPropertyClassificationvalue);

                        while (csv.ReadNextRecord())
                        {
                            // Counts data records, starting at 1 for the first row after the
                            // header; the count is used only in error messages.
                            lineNumber++;

                            try
                            {
                                // A null result skips the record without recording an error.
                                object obj = factory.GetObject(csv[indexId], Type, null);

                                if (obj == null)
                                    continue;

                                foreach (AquoFieldDefinition fieldDefinition in (FieldDefinition.Definitions.Cast<AquoFieldDefinition>()))
                                {
                                    // Only the first definition whose Name equals the record's
                                    // property code is applied; the break after assignment ends
                                    // the search.
                                    if (fieldDefinition.Name != csv[indexPropertyName])
                                        continue;

                                    // Value precedence: a non-blank classification is used first,
                                    // then a non-blank text value, and only otherwise the numeric
                                    // column.
                                    if (!string.IsNullOrWhiteSpace(csv[indexPropertyClassificationValue]))
                                    {
                                        var isTrue = csv[indexPropertyClassificationValue] == IsTrueValue;
                                        SetField(fieldDefinition, obj, isTrue);
                                    }
                                    else if (!string.IsNullOrWhiteSpace(csv[indexPropertyStringValue]))
                                    {
                                        SetField(fieldDefinition, obj, csv[indexPropertyStringValue]);
                                    }
                                    else
                                    {
                                        // The numeric text is parsed under the file culture and
                                        // converted to the base unit when the definition carries
                                        // unit information; a blank or malformed number throws and
                                        // is reported for this record.
                                        var baseValue = fieldDefinition.GetBaseValue(Convert.ToDouble(csv[indexPropertyValue]));
                                        SetField(fieldDefinition, obj, baseValue);
                                    }
                                    break;
                                }
                            }
                            catch (Exception e)
                            {
                                // Any failure in one record is logged with the file name and
                                // record count, and the loop continues with the next record.
                                var errorMsg = LocalizationManager.GetTranslatedText(this, "csvAquoPropertiesError");
                                errorMessages.Add(String.Format(errorMsg, fileName, lineNumber) + " (" + e.Message + ")");
                            }
                        }
                    }
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = oldcur;
                }
            });
        }
    }
}
