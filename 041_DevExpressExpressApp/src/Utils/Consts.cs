/*
 * Holds the file version string as a compile-time constant for use inside this assembly.
 */
namespace DevExpress.ExpressApp.Utils {
    internal class Consts {
        public const string FileVersion = "12.2.13.0";
    }
}
