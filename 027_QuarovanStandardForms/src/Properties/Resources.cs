using System.Drawing;

namespace Quarovan.Standard.Forms.Properties
{
    /// <summary>
    /// Images of this assembly, each embedded as "Quarovan.Standard.Forms.Properties.{Name}.png".
    /// Every read returns a new copy, so callers may dispose it.
    /// </summary>
    public class Resources
    {
        public static Bitmap Attention => GetImage(nameof(Attention));
        public static Bitmap Debug => GetImage(nameof(Debug));
        public static Bitmap Error => GetImage(nameof(Error));
        public static Bitmap Export => GetImage(nameof(Export));
        public static Bitmap Information => GetImage(nameof(Information));
        public static Bitmap Next => GetImage(nameof(Next));
        public static Bitmap OpenImage => GetImage(nameof(OpenImage));
        public static Bitmap Previous => GetImage(nameof(Previous));
        public static Bitmap SaveImage => GetImage(nameof(SaveImage));
        public static Bitmap Warning => GetImage(nameof(Warning));
        public static Bitmap Web => GetImage(nameof(Web));
        public static Bitmap ZoomAll => GetImage(nameof(ZoomAll));
        public static Bitmap ZoomExtents => GetImage(nameof(ZoomExtents));
        public static Bitmap ZoomRectangle => GetImage(nameof(ZoomRectangle));
        public static Bitmap ZoomSelection => GetImage(nameof(ZoomSelection));

        private static Bitmap GetImage(string name)
        {
            // A Bitmap read from a stream needs that stream while it lives, so a copy is returned
            // and the stream closed.
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("Quarovan.Standard.Forms.Properties." + name + ".png"))
            using (var image = Image.FromStream(stream))
            {
                return new Bitmap(image);
            }
        }
    }
}
