using System.Runtime.InteropServices;

namespace Quarovan.Geotechnics.IO
{
    /// <summary>
    /// The version block the native libraries fill in DllGetVersion (the layout of Windows' DLLVERSIONINFO).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DllVersionInfoStructure
    {
        public int CbSize;
        public int DwMajorVersion;
        public int DwMinorVersion;
        public int DwBuildNumber;
        public int DwPlatformId;
    }
}
