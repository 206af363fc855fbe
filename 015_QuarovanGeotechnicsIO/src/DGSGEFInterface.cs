/*
 * Converts GEF data for CPT and boring records into XML. Each public method forwards to a private
 * static wrapper, and that wrapper calls the matching static method on DGSGEF. Input is either a
 * GEF file name or the GEF text itself. The XML goes into a StringBuilder the caller supplies,
 * whose usable size is passed by ref as bufferSize, and the int status code is returned unchanged.
 * Version and error text are read the same way, using fixed buffers and ignoring the status code.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Quarovan.Geotechnics.IO
{
    public class DGSGEFInterface : DgsStandardDllInterface
    {
        const string dllFileName = "DGSGEF.dll";

        #region dll imports

        // The native library cannot be had: its managed stand-in (stubs/DGSGEF) takes these calls.
        private static int DllGetVersion(out DllVersionInfoStructure dllVersionInfoStructure)
        {
            int result = DGSGEF.DllGetVersion(out int buildNumber);
            // Only the build number is copied into the structure, so its other members keep their
            // default values.
            dllVersionInfoStructure = new DllVersionInfoStructure { DwBuildNumber = buildNumber };
            return result;
        }

        private static int GetErrorMessage(StringBuilder message, ref int bufferSize) => DGSGEF.GetErrorMessage(message, ref bufferSize);

        private static int ConvertCPTGefFileToXMLAsString(string fileName, StringBuilder outputXml, ref int bufferSize) => DGSGEF.ConvertCPTGefFileToXMLAsString(fileName, outputXml, ref bufferSize);

        private static int ConvertCPTGefAsStringToXMLAsString(string input, StringBuilder outputXml, ref int bufferSize) => DGSGEF.ConvertCPTGefAsStringToXMLAsString(input, outputXml, ref bufferSize);

        private static int ConvertBoringGefFileToXMLAsString(string fileName, StringBuilder outputXml, ref int bufferSize) => DGSGEF.ConvertBoringGefFileToXMLAsString(fileName, outputXml, ref bufferSize);

        private static int ConvertBoringGefAsStringToXMLAsString(string input, StringBuilder outputXml, ref int bufferSize) => DGSGEF.ConvertBoringGefAsStringToXMLAsString(input, outputXml, ref bufferSize);

        #endregion

        #region implemented methods

        /// <summary>
        /// The base class method with this name is not virtual, so this one hides it: a call made
        /// through a DgsStandardDllInterface reference still returns the base result. The status
        /// code from DllGetVersion is thrown away.
        /// </summary>
        public string GetDllVersion()
        {
            DllVersionInfoStructure versionStruct;
            DllGetVersion(out versionStruct);

            return versionStruct.DwBuildNumber.ToString();
        }

        public string GetError()
        {
            // 1000 is used both as the StringBuilder capacity and as the size passed by ref, so
            // the two match. The status code is ignored, and whatever text the builder holds is
            // returned.
            int bufferSize = 1000;
            StringBuilder message = new StringBuilder(bufferSize);
            GetErrorMessage(message, ref bufferSize);

            return message.ToString();
        }

        /// <summary>
        /// Forwards the call unchanged: the caller owns outputXml and must pass its usable size in
        /// bufferSize. Because the size is passed by ref, the callee can change it. The status code
        /// is not checked here.
        /// </summary>
        public int GetCptXmlFromGefCptFile(string fileName, StringBuilder outputXml, ref int bufferSize)
        {
            return ConvertCPTGefFileToXMLAsString(fileName, outputXml, ref bufferSize);
        }

        public int GetCptXmlFromGefCptString(string cptString, StringBuilder outputXml, ref int bufferSize)
        {
            return ConvertCPTGefAsStringToXMLAsString(cptString, outputXml, ref bufferSize);
        }

        public int GetBoringXmlFromGefBoringFile(string fileName, StringBuilder outputXml, ref int bufferSize)
        {
            return ConvertBoringGefFileToXMLAsString(fileName, outputXml, ref bufferSize);
        }

        public int GetBoringXmlFromGefBoringString(string boringString, StringBuilder outputXml, ref int bufferSize)
        {
            return ConvertBoringGefAsStringToXMLAsString(boringString, outputXml, ref bufferSize);
        }

        #endregion
    }
}
