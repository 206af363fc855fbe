/*
 * Converts a GEF CPT, given as a file or a string, into ConePenetrationTestData. An external
 * interface writes XML into a StringBuilder, and GEFXmlImporter parses it. Both methods repeat the
 * interface call once with a builder of the returned length when it yields 8. Failure is logged
 * and returned as false; it is not thrown. Only the file variant validates the parsed data and
 * records errors in ErrorMessages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Quarovan.Standard.IO;
using Quarovan.Standard.Logging;
using Quarovan.Geotechnics.ConePenetrationTest;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics.IO.Importers
{
    public class GefCptFileImporter
    {
        /// <summary>
        /// Assigned before validation in the file variant, so it stays set even when that call
        /// returns false because validation failed.
        /// </summary>
        public ConePenetrationTestData ConePenetrationTestData { get; private set; }
        
        /// <summary>
        /// Filled only by FillFromGefFile and never cleared here, so messages accumulate over
        /// calls.
        /// </summary>
        public List<LogMessage> ErrorMessages { get; set; } = new List<LogMessage>();

        public bool FillFromGefFile(string fileName)
        {
            int Len = 100000;
            StringBuilder SB = new StringBuilder(Len);
            
            DGSGEFInterface dgsGefInterface = new DGSGEFInterface();

            try
            {
                // Stays empty unless validation fails, so a failing interface call appends nothing
                // extra.
                string validationMessage="";
                int ErrorNum = dgsGefInterface.GetCptXmlFromGefCptFile(fileName, SB, ref Len);

                if (ErrorNum == 8)
                {
                    SB = new StringBuilder(Len);
                    ErrorNum = dgsGefInterface.GetCptXmlFromGefCptFile(fileName, SB, ref Len);
                }

                if (ErrorNum == 0)
                {
                    GEFXmlImporter gefXmlImporter = new GEFXmlImporter();
                    ConePenetrationTestData = gefXmlImporter.ReadCPT(SB.ToString());
                    // ReadCPT returns null when the XML has no CPT element; the call below then
                    // throws and the catch block reports it.
                    ValidationResult[] validationResults = ConePenetrationTestData.ValidateCPTData();
                    if (!validationResults.Any())
                    {
                        return true;
                    }

                    // Only the first validation result's text is reported.
                    validationMessage = validationResults[0].Text;
                }
                {
                    string errorMessages = dgsGefInterface.GetError();
                    string errorMessage = string.Format(LocalizationManager.GetTranslatedText(this, "GEFCPTImportError"),
                                                        fileName, ErrorNum + " " + errorMessages+validationMessage);
                    LogMessage logMessage = new LogMessage(LogMessageType.Error, this, errorMessage);
                    LogManager.Messages.Add(logMessage);
                    ErrorMessages.Add(logMessage);
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                string errorMessages = dgsGefInterface.GetError();
                string errorMessage = string.Format(LocalizationManager.GetTranslatedText(this, "GEFCPTDLLError"), fileName, ex.Message + " " + errorMessages);
                LogMessage logMessage = new LogMessage(LogMessageType.Error, this, errorMessage);
                LogManager.Messages.Add(logMessage);
                ErrorMessages.Add(logMessage);
                return false;
            }
        }

        /// <summary>
        /// Same conversion as FillFromGefFile on text passed in directly, but without validation.
        /// The name serves only the messages, and errors go to LogManager.Add, not to
        /// ErrorMessages.
        /// </summary>
        public bool FillFromGefString(string name, string input)
        {
            int Len = 100000;
            StringBuilder SB = new StringBuilder(Len);

            DGSGEFInterface dgsGefInterface = new DGSGEFInterface();

            try
            {
                int ErrorNum = dgsGefInterface.GetCptXmlFromGefCptString(input, SB, ref Len);

                if (ErrorNum == 8)
                {
                    SB = new StringBuilder(Len);
                    ErrorNum = dgsGefInterface.GetCptXmlFromGefCptString(input, SB, ref Len);
                }

                if (ErrorNum == 0)
                {
                    GEFXmlImporter gefXmlImporter = new GEFXmlImporter();
                    ConePenetrationTestData = gefXmlImporter.ReadCPT(SB.ToString());
                    return true;
                }
                else
                {
                    string errorMessages = dgsGefInterface.GetError();
                    string errorMessage = string.Format(LocalizationManager.GetTranslatedText(this, "GEFCPTImportError"), name, ErrorNum + " " + errorMessages);
                    LogManager.Add(new LogMessage(LogMessageType.Error, this, errorMessage));
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                string errorMessages = dgsGefInterface.GetError();
                string errorMessage = string.Format(LocalizationManager.GetTranslatedText(this, "GEFCPTDLLError"), name, ex.Message + " " + errorMessages);
                LogManager.Add(new LogMessage(LogMessageType.Error, this, errorMessage));
                return false;
            }
        }
    }
}
