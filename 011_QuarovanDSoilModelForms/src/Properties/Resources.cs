/*
 * Exposes the assembly's embedded PNG images as bitmaps, each loaded by name through GetImage on
 * every property read.
 */
using System.Drawing;

namespace Quarovan.DSoilModel.Forms.Properties
{
    /// <summary>
    /// Images of this assembly (blank placeholders), each embedded as
    /// "Quarovan.DSoilModel.Forms.Properties.{Name}.png". Every read returns a new copy.
    /// </summary>
    public class Resources
    {
        public static Bitmap Boring => GetImage(nameof(Boring));
        public static Bitmap CPT => GetImage(nameof(CPT));
        public static Bitmap CreatePointInLine => GetImage(nameof(CreatePointInLine));
        public static Bitmap CreatePolyline => GetImage(nameof(CreatePolyline));
        public static Bitmap EmptyThumbnail => GetImage(nameof(EmptyThumbnail));
        public static Bitmap SplitPoint => GetImage(nameof(SplitPoint));
        public static Bitmap SplitSegment => GetImage(nameof(SplitSegment));

        private static Bitmap GetImage(string name)
        {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("Quarovan.DSoilModel.Forms.Properties." + name + ".png"))
            using (var image = Image.FromStream(stream))
            {
                // The Bitmap copies the image so it stays usable after the stream and the decoded
                // image are disposed; each read hands the caller a new bitmap to dispose.
                return new Bitmap(image);
            }
        }
    }
}
