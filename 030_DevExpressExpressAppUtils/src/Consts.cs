/*
 * Holds one internal string constant, visible only within this assembly.
 */
using DevExpress.ExpressApp.Design;

namespace DevExpress.ExpressApp.Utils {
	// Constants
	internal class Consts {
		/// <summary>
		/// As a const, callers compile this value in, so changing it requires recompiling them.
		/// </summary>
		public const string FileVersion = "12.2.13.0";
	}
}
