/*
 * Tells whether a file is a .NET assembly by asking the runtime shim's GetFileVersion for its
 * runtime version. A zero HRESULT (success) means yes; any failure means no.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Quarovan.Standard.Reflection
{
    internal class AssemblySupport
    {
        [DllImport("mscoree.dll", CharSet = CharSet.Unicode)]
        private static extern int GetFileVersion(
            string path, StringBuilder buffer, int buflen, out int written);

        public static bool IsNetAssembly(string path)
        {
            var nsb = new StringBuilder(256);
            int VerLength;
            int result = GetFileVersion(path, nsb, nsb.Capacity, out VerLength);
            return (result == 0);
        }
    }
}
