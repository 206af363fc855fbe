using System.Runtime.InteropServices;
using System.Text;

namespace Quarovan.Geotechnics.IO
{
    /// <summary>
    /// Thin wrapper over the native converter that turns soil test files or strings into XML.
    /// </summary>
    public class DGSGEFInterface : DgsStandardDllInterface
    {
        /// <summary>
        /// The library is loaded by this name from the normal search path at the first call.
        /// </summary>
        const string dllFileName = "DGSGEF.dll";

        #region dll imports

        [DllImport(dllFileName)]
        private static extern int DllGetVersion(out DllVersionInfoStructure dllVersionInfoStructure);

        [DllImport(dllFileName)]
        private static extern int GetErrorMessage(StringBuilder message, ref int bufferSize);

        [DllImport(dllFileName)]
        private static extern int ConvertCPTGefFileToXMLAsString(string fileName, StringBuilder outputXml, ref int bufferSize);

        [DllImport(dllFileName)]
        private static extern int ConvertCPTGefAsStringToXMLAsString(string input, StringBuilder outputXml, ref int bufferSize);

        [DllImport(dllFileName)]
        private static extern int ConvertBoringGefFileToXMLAsString(string fileName, StringBuilder outputXml, ref int bufferSize);

        [DllImport(dllFileName)]
        private static extern int ConvertBoringGefAsStringToXMLAsString(string input, StringBuilder outputXml, ref int bufferSize);

        #endregion

        #region implemented methods

        public string GetDllVersion()
        {
            DllVersionInfoStructure versionStruct;
            // The return code is ignored, so only the build number is reported.
            DllGetVersion(out versionStruct);

            return versionStruct.DwBuildNumber.ToString();
        }

        public string GetError()
        {
            // Messages are cut to 1000 characters, which is the size given to the library.
            int bufferSize = 1000;
            StringBuilder message = new StringBuilder(bufferSize);
            GetErrorMessage(message, ref bufferSize);

            return message.ToString();
        }

        /// <summary>
        /// Returns the library's error code; compare it with the DllError constants in the base
        /// class.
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
