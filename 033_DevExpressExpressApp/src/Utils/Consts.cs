/*
 * Holds an internal constant string for the assembly file version.
 */
namespace DevExpress.ExpressApp.Utils {
    internal class Consts {
        public const string FileVersion = "12.2.13.0";
    }
}
