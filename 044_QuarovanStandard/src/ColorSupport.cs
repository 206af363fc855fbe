/*
 * Static helpers that derive System.Drawing colors from other colors or from text. They can scale
 * channels toward black or white, scale alpha, invert RGB, interpolate along a row of color stops,
 * parse a few text forms, and map DefaultColor values to RGB triples. The color-transforming
 * helpers keep the input alpha, except GetDimmedColor, which scales it, and GetColor, which
 * interpolates it. The methods share no state and do not call each other.
 */
using System;
using System.Drawing;
using System.Linq;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard
{
    public static class ColorSupport
    {
        #region Methods

        /// <summary>
        /// Multiplies each RGB channel by factor and keeps alpha, so with the default 0.8 a channel
        /// of 200 becomes 160. Convert.ToInt32 rounds half to even. A factor above 1 can push a
        /// channel past 255, and Color.FromArgb then throws ArgumentException.
        /// </summary>
        public static Color GetDarkerColor(Color color, double factor = 0.8)
        {
            return Color.FromArgb(color.A,
                Convert.ToInt32(color.R * factor),
                Convert.ToInt32(color.G * factor),
                Convert.ToInt32(color.B * factor));
        }

        /// <summary>
        /// Shrinks each channel's distance from 255 by factor, moving the color toward white. With
        /// 0.8, a channel of 100 is 155 away from 255, which becomes 124, giving 255 - 124 = 131.
        /// </summary>
        public static Color GetLighterColor(Color color, double factor = 0.8)
        {
            return Color.FromArgb(color.A,
                255 - Convert.ToInt32((255 - color.R) * factor),
                255 - Convert.ToInt32((255 - color.G) * factor),
                255 - Convert.ToInt32((255 - color.B) * factor));
        }

        /// <summary>
        /// Scales only alpha. Factor 0.5 turns alpha 255 into 127.5, which rounds half to even as
        /// 128.
        /// </summary>
        public static Color GetDimmedColor(Color color, double factor)
        {
            return Color.FromArgb(Convert.ToInt32(color.A * factor), color.R, color.G, color.B);
        }

        /// <summary>
        /// Inverts each RGB channel against 255 and keeps alpha, so (10, 200, 255) becomes (245,
        /// 55, 0).
        /// </summary>
        public static Color GetOppositeColor(Color color)
        {
            return Color.FromArgb(color.A, 255 - color.R, 255 - color.G, 255 - color.B);

        }

        /// <summary>
        /// Treats the colors as evenly spaced stops from fraction 0 to 1 and blends all four
        /// channels linearly between the two neighbours. With three colors and fraction 0.75, the
        /// position is 1.5, so prev is 1 and ratio is 0.5, giving the midpoint of colors[1] and
        /// colors[2].
        /// </summary>
        public static Color GetColor(double fraction, params Color[] colors)
        {
            // Fraction 1 is handled first because Floor would select the last index and prev + 1
            // would run past the array. Fractions below 0 or above 1 index out of range, and so
            // does a single-color array for anything but 1.
            if (Math.Abs(fraction - 1.0) < Double.Epsilon)
            {
                return colors[colors.Length - 1];
            }

            int prev = Convert.ToInt32(Math.Floor(fraction * (colors.Length - 1)));
            Color prevColor = colors[prev];
            Color nextColor = colors[prev + 1];
            double ratio = fraction * (colors.Length - 1) - prev;

            return Color.FromArgb(
                    Convert.ToInt32((1 - ratio) * prevColor.A + ratio * nextColor.A),
                    Convert.ToInt32((1 - ratio) * prevColor.R + ratio * nextColor.R),
                    Convert.ToInt32((1 - ratio) * prevColor.G + ratio * nextColor.G),
                    Convert.ToInt32((1 - ratio) * prevColor.B + ratio * nextColor.B)
                );
        }

        /// <summary>
        /// Accepts three forms: "r;g;b" with decimal channels and an opaque result, text starting
        /// with "Color [" as produced by Color.ToString, and a bare color name. For "Color [Red]",
        /// splitting on '[' and ']' gives "Color ", "Red" and "", so Color.FromName receives "Red".
        /// In the semicolon form, fewer than three items throws IndexOutOfRangeException and extra
        /// items are ignored.
        /// </summary>
        public static Color GetColorFromString(string colorText)
        {
            if (colorText.Contains(';'))
            {
                string[] items = colorText.Split(';');
                return Color.FromArgb(Convert.ToInt32(items[0]), Convert.ToInt32(items[1]), Convert.ToInt32(items[2]));
            }
            else if (colorText.StartsWith("Color [", StringComparison.OrdinalIgnoreCase))
            {
                string[] items = colorText.Split("[]".ToCharArray());
                return Color.FromName(items[1]);
            }

            return Color.FromName(colorText);
        }

        /// <summary>
        /// Returns a new three-element RGB array on each call. Any enum value not listed throws
        /// NotSupportedException carrying the value's name.
        /// </summary>
        public static int[] GetColors(DefaultColor defaultColor)
        {
            switch (defaultColor)
            {
                case DefaultColor.Blue:
                    return new[] { 79, 129, 189 };
                case DefaultColor.Red:
                    return new[] { 192, 80, 77 };
                case DefaultColor.Green:
                    return new[] { 155, 187, 89 };
                case DefaultColor.Purple:
                    return new[] { 128, 100, 162 };
                case DefaultColor.Color1:
                    return new[] { 75, 172, 198 };
                case DefaultColor.Color2:
                    return new[] { 247, 150, 70 };
                default:
                    throw new NotSupportedException(defaultColor.ToString());
            }
        }

        #endregion
    }
}
