/*
 * Maps numeric values to colors through predicates registered by subclasses, and renders small
 * circle and pie images in those colors. RegisterColorAndLabel stores a predicate with its color
 * and adds the plain circle for that color to the label table. GetColor finds the color for a
 * value, and GetImage caches one circle per color and selection state. GetPieImage builds a new,
 * uncached pie whose slice colors come from GetColor.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Quarovan.Dam.Forms
{
    public class Symbol
    {
        private readonly Dictionary<Color, Image> images;
        private readonly Dictionary<Color, Image> selectedImages;
        private readonly Color selectedFeatureBackgroundColor = Color.Red;
        private readonly Dictionary<string, Image> labelTable;
        /// <summary>
        /// Keys are the predicate delegates themselves, so registering the same delegate instance
        /// twice throws.
        /// </summary>
        private readonly Dictionary<System.Func<double, bool>, Color> colorTable;

        protected Symbol()
        {
            colorTable = new Dictionary<System.Func<double, bool>, Color>();
            labelTable = new Dictionary<string, Image>();
            images = new Dictionary<Color, Image>();
            selectedImages = new Dictionary<Color, Image>();
        }

        /// <summary>
        /// Returns the color of the first predicate, in the dictionary's enumeration order, that
        /// accepts the value, or Color.Empty if none does. With v &lt; 0 mapped to red and v &gt;=
        /// 0 to green, GetColor(-1) gives red.
        /// </summary>
        public Color GetColor(double value)
        {
            foreach (var kvp in colorTable)
            {
                if (kvp.Key(value))
                {
                    return kvp.Value;
                }
            }

            return Color.Empty;
        }

        public Dictionary<string, Image> GetNamedSymbolTable()
        {
            return labelTable;
        }

        /// <summary>
        /// Cached per color, so repeated calls return the same Image instance. A selected image is
        /// 23 by 23: a red disk of diameter 22 under a 15-wide colored disk at offset 4 with a
        /// black outline. A plain image is a 16-wide colored disk with a black outline.
        /// </summary>
        public Image GetImage(Color color, bool selected)
        {
            if (selected)
            {
                if (!selectedImages.ContainsKey(color))
                {
                    var image = new Bitmap(23, 23);
                    Graphics g = Graphics.FromImage(image);
                    g.FillEllipse(new SolidBrush(selectedFeatureBackgroundColor), 0, 0, 22, 22);
                    // Smoothing is switched on only after the red background disk, so only the
                    // inner disk and outline are anti-aliased.
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.FillEllipse(new SolidBrush(color), 4, 4, 15, 15);
                    var pen = new Pen(Brushes.Black) { Width = 1 };
                    g.DrawEllipse(pen, 3, 3, 15, 15);
                    selectedImages[color] = image;
                }
                return selectedImages[color];
            }

            if (!images.ContainsKey(color))
            {
                var image = new Bitmap(18, 18);
                
                Graphics bmpGraph = Graphics.FromImage(image);
                bmpGraph.SmoothingMode = SmoothingMode.HighQuality;
                bmpGraph.FillEllipse(new SolidBrush(color), 0, 0, 16, 16);
                var blackPen = new Pen(Brushes.Black);
                bmpGraph.DrawEllipse(blackPen, 0, 0, 16, 16);
                
                images[color] = image;
            }
            return images[color];
        }

        public Image GetPieImage(IEnumerable<double> percentages, IEnumerable<double> values, bool selected)
        {
            return CreatePie(selected, percentages, values);
        }

        protected void RegisterColorAndLabel(string label, Color color, System.Func<double, bool> evaluationFunction)
        {
            colorTable.Add(evaluationFunction, color);
            labelTable.Add(label, GetImage(colorTable[evaluationFunction], false));
        }

        private Image CreatePie(bool selected, IEnumerable<double> piePercentages, IEnumerable<double> pieValues)
        {
            double total = piePercentages.Sum();
            var image = new Bitmap(18, 18);
            
            Graphics graph = Graphics.FromImage(image);

            Rectangle rect = new Rectangle(1, 1, 16, 16);

            float startPos = 0;
            var pArr = piePercentages.ToArray();
            var vArr = pieValues.ToArray();
            for (int i = 0; i < pArr.Count(); i++)
            {
                // Each slice's sweep is its share of the total times 360 degrees, starting at 0.
                // Percentages {1, 3} give 90 and 270 degrees, so the inputs need not add up to
                // 100; the value at the same index picks the slice's color.
                double sliceValue = pArr[i] / total * 360;
                Brush brush = new SolidBrush(GetColor(vArr[i]));
                graph.FillPie(brush, rect, startPos, (float)sliceValue);
                brush.Dispose();
                startPos += (float) sliceValue;
            }
            if (selected)
            {
                Pen pen = new Pen(selectedFeatureBackgroundColor){Width = 2};
                graph.DrawEllipse(pen, 0, 0, 18, 18);
                pen.Dispose();
            }
            
            var blackPen = new Pen(Brushes.Black);
            graph.DrawEllipse(blackPen, 1, 1, 16, 16);
            blackPen.Dispose();
            graph.Dispose();

            return image;
        }
    }
}
