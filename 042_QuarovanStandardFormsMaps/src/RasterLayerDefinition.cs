using System.Drawing;
using DotSpatial.Symbology;

namespace Quarovan.Standard.Forms.Maps
{
    /// <summary>
    /// The Raster layer definition
    /// </summary>
    public class RasterLayerDefinition
    {
        /// <summary>
        /// Initializes a new instance of the RasterLayerDefinition class
        /// </summary>
        /// <param name="scheme">The scheme to use</param>
        public RasterLayerDefinition(ColorScheme scheme) : this()
        {
            // A scheme-based layer gets 10 intervals. Its colours stay at the White low and Black
            // high defaults, with empty arrays.
            Intervals = 10;
            Scheme = scheme;
        }

        /// <summary>
        /// Initializes a new instance of the RasterLayerDefinition class
        /// </summary>
        /// <param name="lowColor">The low color</param>
        /// <param name="highColor">The high color</param>
        /// <param name="intervals">The number of intervals</param>
        public RasterLayerDefinition(Color lowColor, Color highColor, int intervals) : this(lowColor, highColor)
        {
            Intervals = intervals;
        }

        /// <summary>
        /// Initializes a new instance of the RasterLayerDefinition class
        /// </summary>
        /// <param name="lowColor">The low color</param>
        /// <param name="highColor">The high color</param>
        /// <param name="boundaries">The boundaries</param>
        public RasterLayerDefinition(Color lowColor, Color highColor, params double[] boundaries) : this(lowColor, highColor)
        {
            Boundaries = boundaries;
            // N boundaries give N-1 intervals, so {0, 10, 20, 50} gives 3. A null array throws
            // here.
            Intervals = boundaries.Length - 1;
        }

        /// <summary>
        /// Initializes a new instance of the RasterLayerDefinition class
        /// </summary>
        /// <param name="colors">The colors</param>
        /// <param name="boundaries">The boundaries</param>
        public RasterLayerDefinition(Color[] colors, params double[] boundaries): this()
        {
            // LowColor and HighColor keep their White and Black defaults. The number of colours is
            // not checked against Intervals.
            Colors = colors;
            Boundaries = boundaries;
            Intervals = boundaries.Length - 1;
        }

        /// <summary>
        /// Default colour range runs from White (low) to Black (high).
        /// </summary>
        private RasterLayerDefinition() : this(Color.White, Color.Black) { }

        private RasterLayerDefinition(Color lowColor, Color highColor)
        {
            HighColor = highColor;
            LowColor = lowColor;
            // The arrays start empty rather than null, so Length can be read on every instance.
            Colors = new Color[0];
            Boundaries = new double[0];
        }

        /// <summary>
        /// Gets the Scheme used for the raster layer
        /// </summary>
        public ColorScheme Scheme { get; private set; }

        /// <summary>
        /// Gets the lowest color
        /// </summary>
        public Color LowColor { get; private set; }

        /// <summary>
        /// Gets the high color
        /// </summary>
        public Color HighColor { get; private set; }

        /// <summary>
        /// Gets the number of intervals
        /// </summary>
        public int Intervals { get; private set; }

        /// <summary>
        /// The boundaries which are used
        /// </summary>
        public double[] Boundaries { get; private set; }

        /// <summary>
        /// The exact colors wich will be used
        /// </summary>
        public Color[] Colors { get; private set; }
    }
}
