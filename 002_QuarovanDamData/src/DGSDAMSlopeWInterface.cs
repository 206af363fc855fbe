using System.Runtime.InteropServices;
using Quarovan.Geotechnics.IO;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Dll interface for Slope.dll
    /// </summary>
    class DGSDAMSlopeWInterface : DgsStandardDllInterface
    {
        /// <summary>
        /// The native library is resolved by this file name alone, so it must be findable on the
        /// process's library search path at the first call.
        /// </summary>
        private const string DllFileName = "DGSDAMSlopeW.dll";

        #region functions

        // The native library cannot be had: its managed stand-in (stubs/DGSDAMSlopeW) takes these calls.
        static int DllGetVersion(out DllVersionInfoStructure dllVersionInfoStructure)
        {
            int result = DGSDAMSlopeW.DllGetVersion(out int buildNumber);
            dllVersionInfoStructure = new DllVersionInfoStructure { DwBuildNumber = buildNumber };
            return result;
        }

        static string GetDescription() => DGSDAMSlopeW.GetDescription();

        static string GetErrorMessage() => DGSDAMSlopeW.GetErrorMessage();

        /// <summary>
        /// The entry point name is not given, so it must match the method name exactly as the
        /// library exports it.
        /// </summary>
        static int CreateSlopeWProject(string inputXmlString) => DGSDAMSlopeW.CreateSlopeWProject(inputXmlString);

        #endregion

        /// <summary>
        /// Returns version number
        /// </summary>
        /// <returns></returns>
        public string GetDllVersion()
        {
            DllVersionInfoStructure versionInfo;
            // The return code is not checked, so if the call fails the build number comes from a
            // structure the library may not have filled.
            DllGetVersion(out versionInfo);
            return versionInfo.DwBuildNumber.ToString();
        }

        /// <summary>
        /// Creates Slopeproject
        /// </summary>
        /// <param name="inputXmlString">xml string</param>
        /// <returns>0 succes , 1 fail</returns>
        public int CreateProjectFile(string inputXmlString)
        {
            // The native result code is passed through unchanged; the documented convention is 0
            // for success and 1 for failure.
            return CreateSlopeWProject(inputXmlString);
        }

        /// <summary>
        /// Returns error message as a string
        /// </summary>
        /// <returns></returns>
        public new string ErrorMessage()
        {
            return GetErrorMessage();
        }
    }
}
