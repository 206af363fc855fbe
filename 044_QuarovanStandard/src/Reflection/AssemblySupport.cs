using System.Runtime.InteropServices;
using System.Text;

namespace Quarovan.Standard.Reflection
{
    public class AssemblySupport
    {
        /// <summary>
        /// Checks if an assembly is a valid .net assembly
        /// </summary>
        /// <param name="path">Path to the assembly</param>
        /// <returns>True if is is a valid .net assembly</returns>
        public static bool IsNetAssembly(string path)
        {
            // The capacity passed as buflen must match the buffer size, or the native call may
            // write past it.
            var buffer = new StringBuilder(256);
            // MSDN documantation: When GetFileVersion returns the value 80070057 hex (Invalid Argument), it means
            // that the dll is not a dotnet assembly. This return value is available on every windows installation
            // since .net >= 1.0 The GetFileVersion function retrieves the file version number from the metadata of
            // a file that is assumed to be a .NET Framework assembly.
            // We ask for the file version of the specified path. If it fails then the file is not a .dll
            return (GetFileVersion(path, buffer, buffer.Capacity, out _) == 0);
        }

        [DllImport("mscoree.dll", CharSet = CharSet.Unicode)]
        private static extern int GetFileVersion(string path, StringBuilder buffer, int buflen, out int written);
    }
}
