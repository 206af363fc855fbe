/*
 * Holds one string constant; code that references it gets the value baked in at compile time.
 */
namespace DevExpress.ExpressApp.Utils {
    internal class Consts {
        public const string FileVersion = "12.2.13.0";
    }
}
