using System.Runtime.InteropServices;
using Quarovan.Geotechnics.IO.Importers;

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

        [DllImport(DllFileName, EntryPoint = "DllGetVersion", CallingConvention = CallingConvention.StdCall)]
        static extern int DllGetVersion(out DllVersionInfoStructure dllVersionInfoStructure);

        [DllImport(DllFileName, EntryPoint = "GetDescription", CallingConvention = CallingConvention.StdCall)]
        static extern string GetDescription();

        [DllImport(DllFileName, EntryPoint = "GetErrorMessage", CallingConvention = CallingConvention.StdCall)]
        static extern string GetErrorMessage();

        /// <summary>
        /// The entry point name is not given, so it must match the method name exactly as the
        /// library exports it.
        /// </summary>
        [DllImport(DllFileName, CallingConvention = CallingConvention.StdCall)]
        static extern int CreateSlopeWProject(string inputXmlString);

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
