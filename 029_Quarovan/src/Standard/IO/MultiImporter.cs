/*
 * Runs a list of importers in order as one import, wrapped in a transaction when the data factory
 * supports one. Importers added to Importers get the shared registration. ImportAll gathers each
 * importer's messages and stops at the first fatal error. Only a fully successful run populates
 * the registered items, has DataFactory process them and commits; any other outcome aborts. A
 * mapping exception can open a caller-supplied dialog and rerun that importer with the corrected
 * mapping. DataFactory must be set before a run that finishes without a fatal error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Extensions;

namespace Quarovan.Standard.IO
{
    /// <summary>
    /// Group of importers with auto-registration
    /// </summary>
    internal class MultiImporter
    {
        private IDataFactory dataFactory;
        private readonly DelegatedList<Importer> importers = new DelegatedList<Importer>();
        private readonly ImportRegistration registration = new ImportRegistration();
        private IList<LogMessage> errorMessages = new List<LogMessage>();
        public MultiImporter()
        {
            // AddImporter, which hands an importer the shared registration, is set as the list's
            // AddMethod.
            importers.AddMethod = AddImporter;
        }

        public IDataFactory DataFactory
        {
            get
            {
                return dataFactory;
            }
            set
            {
                dataFactory = value;
                // The registration gets the same factory, so registered items end up in the
                // factory that processes them.
                registration.Factory = value;
            }
        }

        public IList<Importer> Importers
        {
            get
            {
                return importers;
            }
        }

        public Func<IEnumerable<FieldDefinition>, string, bool> OpenMappingDialogFunction { get; set; }

        public virtual bool ImportAll(ImporterProgressDelegate progress)
        {
            var localProgressCounter = 0;
            // A double, so progress is a fraction: with 4 importers the reports are 0, 0.25, 0.5
            // and 0.75, each made before that importer runs.
            double maxSteps = importers.Count;
            var abortImport = false;

            // Factories without transactions run the same path, just without Start, Commit or
            // Abort.
            var transactionDataFactory = dataFactory as ITransactionDataFactory;
            if (transactionDataFactory != null)
            {
                transactionDataFactory.Start();
            }
            try
            {
            ErrorMessages.Clear();
#pragma warning disable 168
            // The importers run with data events suppressed; the log list is announced once after
            // the loop instead.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                string progressMessage = LocalizationManager.GetTranslatedText(this, "ImporterProgressMessage");

                foreach (var importer in Importers)
                {
                    if (progress != null)
                        progress(progressMessage, localProgressCounter++ / maxSteps);
                    try
                    {
                        var import = false;
                        // Import returns false only when the mapping dialog was accepted, so the
                        // same importer runs again with cleared messages for as long as the user
                        // keeps confirming a mapping.
                        do
                        {
                            importer.ErrorMessages.Clear();
                            import = Import(importer);
                        } while (!import);

                    }
                    catch (Exception ex)
                    {
                        string message = ""; 
                        // An ArgumentException from an importer whose ToString ends in
                        // "ShapeFileImporter" gets its own message; every other exception gets the
                        // generic message followed by the exception text.
                        if (ex is ArgumentException && importer.ToString().EndsWith("ShapeFileImporter"))
                        {
                            message = LocalizationManager.GetTranslatedText(this, "ShapeFileImportError");
                        }
                        else
                        {
                            message = LocalizationManager.GetTranslatedText(this, "FileImportError") + " (" + ex.Message + ")";
                        }
                        var logMessage = new LogMessage(LogMessageType.FatalError, importer.FileName, message);
                        ErrorMessages.Add(logMessage);
                        LogManager.Add(logMessage);
                        // Any exception from an importer is treated as fatal and stops the
                        // remaining importers.
                        abortImport = true;
                    }
                    // After an exception the importer's own messages are not copied.
                    if (!abortImport && importer.ErrorMessages.Count > 0)
                    {
                        //Add all generated error messages to the multi importer.
                        ErrorMessages.AddRange(importer.ErrorMessages);
                        foreach (var logMessage in importer.ErrorMessages)
                        {
                            LogManager.Add(logMessage);
                            // Non-fatal messages are kept and the run continues; one fatal message
                            // stops the loop after this importer.
                            if (logMessage.MessageType == LogMessageType.FatalError)
                            {
                                abortImport = true;
                            }
                        }
                    }
                    if (abortImport)
                    {
                        break;
                    }
                }
            });
#pragma warning restore 168

            DataEventPublisher.DataListModified(LogManager.Messages);

            if (!abortImport)
            {
                // Registered items are populated and processed only when every importer finished
                // without a fatal error.
                registration.PopulateRegisteredItems();
                dataFactory.ProcessImportedItems(progress);
                if (transactionDataFactory != null)
                {
                    transactionDataFactory.Commit();
                }
            }
            else
            {
                if (transactionDataFactory != null)
                {
                    transactionDataFactory.Abort();
                }
            }

            }
            catch
            {
                // An exception escaping anywhere in the run, including processing or commit,
                // aborts the transaction and is rethrown.
                if (transactionDataFactory != null)
                {
                    transactionDataFactory.Abort();
                }
                throw;
            }

            return !abortImport;
        }

        private void AddImporter(Importer importer)
        {
            importer.Registration = registration;
        }

        /// <summary>
        /// Returns true when the importer finishes, or when the mapping was wrong and the dialog
        /// was declined or absent; other exceptions go on to ImportAll.
        /// </summary>
        private bool Import(Importer importer)
        {
            try
            {
                importer.Import();
            }
            catch (MappingIsNotCorrectException exception)
            {
                var attributes = exception.AttributeNames;
                var fieldDefinitions = exception.FieldDefinitions;
                if (OpenMappingDialog(fieldDefinitions, attributes, Path.GetFileName(importer.FileName)))
                    return false;
            }
            return true;
        }

        public IList<LogMessage> ErrorMessages
        {
            get { return errorMessages; }
        }

        private bool OpenMappingDialog(IEnumerable<FieldDefinition> fieldDefinitions,
            IEnumerable<string> attributes, string fileName)
        {
            var attributeList = attributes.ToList();
            var fieldDefinitionList = fieldDefinitions.ToList();

            foreach (var fieldDefinition in fieldDefinitionList)
            {
                // Field names that the file does not contain are blanked so the dialog shows those
                // fields as unmapped.
                if (!attributeList.Contains(fieldDefinition.Name))
                {
                    fieldDefinition.Name = "";
                }
                // Every field definition gets the full list of the file's attribute names as its
                // column choices.
                fieldDefinition.ColumnNames = attributeList;
            }

            // With no dialog function set, this returns false, so a wrong mapping ends that
            // importer's import without a retry.
            return OpenMappingDialogFunction != null && OpenMappingDialogFunction(fieldDefinitionList, fileName);
        }
    }
}
