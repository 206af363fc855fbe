using System;
using Microsoft.Win32;

namespace Quarovan.Dam.Data.Registry
{
    /// <summary>
    /// Reads values from the registry (the installation's settings).
    /// </summary>
    public static class RegistryReader
    {
        /// <summary>
        /// The value under HKEY_LOCAL_MACHINE\subKey as text; null when the key or value is
        /// missing or cannot be read.
        /// </summary>
        public static string GetRegistryValueFromLocalMachine(string subKey, string valueName)
        {
            try
            {
                using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subKey.TrimEnd('\\')))
                {
                    return key?.GetValue(valueName)?.ToString();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
