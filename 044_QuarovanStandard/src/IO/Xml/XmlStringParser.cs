/*
 * Converts values to and from the text used in XML for value types, strings, colors, points,
 * sizes, dates and file-system paths. Parse picks a conversion by the target type and resolves
 * paths against an optional directory. GetText produces the matching text: doubles and dates in
 * invariant form, paths relative to a directory when one is given, and directories with a trailing
 * separator so that Parse can tell what kind a FileSystemInfo is. IsParsableType reports which
 * types these two cover.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Globalization;


namespace Quarovan.Standard.IO.Xml {
    public static class XmlStringParser {
        public static bool IsParsableType(Type type) {
            return (type.IsValueType
                   || type.Equals(typeof(string))
                   || type.Equals(typeof(Color))
                   || type.Equals(typeof(DateTime))
                   || type.Equals(typeof(Point))
                   || type.Equals(typeof(Size))
                   || type.Equals(typeof(FileInfo))
                   || type.Equals(typeof(DirectoryInfo))
                    ||
                    type.Equals(typeof(FileSystemInfo)));
        }
        /// <summary>
        /// Types are checked in order, so string, Color, DateTime, Point and Size are handled
        /// before the general value-type branch; an unlisted reference type throws
        /// NotSupportedException.
        /// </summary>
        public static object Parse(Type type, String valueObject, string directoryUri = null) {
            if (type.Equals(typeof(string)))
                return valueObject;
            if (type.Equals(typeof(Color)))
                return GetColorFromString(valueObject);
            // DateTimeConverter reads the invariant-culture form that GetText writes.
            if (type.Equals(typeof(DateTime))) {
                DateTimeConverter converter = new DateTimeConverter();
                return converter.ConvertFromInvariantString(valueObject.ToString());
            }
            if (type.Equals(typeof(Point)))
                return GetPointFromString(valueObject.ToString());
            if (type.Equals(typeof(Size)))
                return GetSizeFromString(valueObject.ToString());
            if (type.Equals(typeof(FileInfo))) {
                if (directoryUri != null)
                    valueObject = FileSupport.GetAbsolutePath(valueObject, directoryUri);
                return new FileInfo(valueObject);
            }
            if (type.Equals(typeof(DirectoryInfo))) {
                valueObject = valueObject.TrimEnd(Path.DirectorySeparatorChar);
                if (directoryUri != null)
                    valueObject = FileSupport.GetAbsolutePath(valueObject, directoryUri);
                return new DirectoryInfo(valueObject);
            }
            if (type.Equals(typeof(FileSystemInfo))) {
                // A trailing separator, as GetText appends for directories, marks a directory and
                // is trimmed before the path is resolved. Example: data followed by a separator
                // gives a DirectoryInfo for data, while data.xml gives a FileInfo.
                bool isDirectory = valueObject.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase);
                valueObject = valueObject.TrimEnd(Path.DirectorySeparatorChar);
                if (directoryUri != null)
                    valueObject = FileSupport.GetAbsolutePath(valueObject, directoryUri);
                if (isDirectory)
                    return new DirectoryInfo(valueObject);
                else
                    return new FileInfo(valueObject);
            }
            if (type.IsValueType) {
                // Both NaN and empty text parse as Double.NaN; GetText writes NaN for Double.NaN
                // in the invariant culture.
                if (type.Equals(typeof(double)) && (valueObject.Equals("NaN") || valueObject.Equals(""))) {
                    return Double.NaN;
                }
                if (type.Equals(typeof(bool)) && (valueObject.Equals(""))) {
                    return null; // Occurs with nullable type
                }
                // 0 and 1 are accepted because Convert.ChangeType to bool only parses True or
                // False text.
                if (type.Equals(typeof(bool)) && (valueObject.Equals("0"))) {
                    return false;
                }
                if (type.Equals(typeof(bool)) && (valueObject.Equals("1"))) {
                    return true;
                }

                // Other value types go through Convert.ChangeType in the invariant culture, so 1.5
                // reads as one and a half whatever the machine's decimal separator.
                return Convert.ChangeType(valueObject, type, CultureInfo.InvariantCulture);
            }
            throw new NotSupportedException(type.ToString());
        }

        /// <summary>
        /// Reads both forms that Color.ToString produces: a named color such as Color [Red], and
        /// Color [A=255, R=10, G=20, B=30] for an unnamed one.
        /// </summary>
        private static Color GetColorFromString(String colorString) {
            try {
                // The A= test picks out the named form, whose name between the brackets is passed
                // to Color.FromName.
                if (colorString.StartsWith("Color", StringComparison.Ordinal) && !colorString.Contains("A=")) {
                    int subStringStart = colorString.IndexOf("[", StringComparison.OrdinalIgnoreCase);
                    subStringStart++;
                    int subStringEnd = colorString.IndexOf("]", StringComparison.OrdinalIgnoreCase);
                    colorString = colorString.Substring(subStringStart, subStringEnd - subStringStart);
                    return Color.FromName(colorString);
                } else {
                    int[] argb = new int[4];
                    var list = colorString.Split(',');
                    // Only the first four comma-separated parts are read, each matched by the last
                    // letter of its key. Tracing Color [A=255, R=10, G=20, B=30]: Color [A gives
                    // A=255, then R=10 and G=20, and B=30] is trimmed to 30; any missing component
                    // stays 0.
                    for (int i = 0; i < Math.Min(list.Length, argb.Length); i++) {
                        var items = list[i].Split('=');
                        if (items.Length == 2) {
                            if (items[0].EndsWith("A", StringComparison.Ordinal)) {
                                argb[0] = Convert.ToInt32(items[1].Trim('[', ']', ' '));
                            } else if (items[0].EndsWith("R", StringComparison.Ordinal)) {
                                argb[1] = Convert.ToInt32(items[1].Trim('[', ']', ' '));
                            } else if (items[0].EndsWith("G", StringComparison.Ordinal)) {
                                argb[2] = Convert.ToInt32(items[1].Trim('[', ']', ' '));
                            } else if (items[0].EndsWith("B", StringComparison.Ordinal)) {
                                argb[3] = Convert.ToInt32(items[1].Trim('[', ']', ' '));
                            }
                        }
                    }
                    return Color.FromArgb(argb[0], argb[1], argb[2], argb[3]);
                }
            } catch {
                // On any parse failure, the text between the brackets, or the whole string when
                // either bracket is missing, is tried as a color name; Color.FromName gives a
                // color with ARGB value 0 for an unknown name.
                int subStringStart = colorString.IndexOf("[", StringComparison.OrdinalIgnoreCase);
                subStringStart++;
                int subStringEnd = colorString.IndexOf("]", StringComparison.OrdinalIgnoreCase);
                if (subStringStart > 0 && subStringEnd > 0) {
                    colorString = colorString.Substring(subStringStart, subStringEnd - subStringStart);
                }
                return Color.FromName(colorString);

            }
        }

        /// <summary>
        /// Expects Size.ToString text such as {Width=3, Height=4}: splitting on the comma and then
        /// on equals gives 3 and 4}, and the last character of the height is dropped before
        /// parsing.
        /// </summary>
        private static Size GetSizeFromString(String aSizeString) {
            String originalString = aSizeString;
            string[] sizeValues = originalString.Split(',');
            string[] widthValues = sizeValues[0].Split('=');
            string[] heightValues = sizeValues[1].Split('=');
            int width = Int32.Parse(widthValues[1]);
            int height = Int32.Parse(heightValues[1].Remove(heightValues[1].Length - 1));
            return new Size(width, height);
        }

        /// <summary>
        /// Uses the same scheme for Point text such as {X=3,Y=4}, giving 3 and 4.
        /// </summary>
        private static Point GetPointFromString(String aPointString) {
            String originalString = aPointString;
            string[] pointValues = originalString.Split(',');
            string[] xValues = pointValues[0].Split('=');
            string[] yValues = pointValues[1].Split('=');
            int x = Int32.Parse(xValues[1]);
            int y = Int32.Parse(yValues[1].Remove(yValues[1].Length - 1));
            return new Point(x, y);
        }

        public static String GetText(Object value, String directoryName) {
            // G17 writes enough digits for the double to read back as the same value.
            if (value is double)
                return ((double)value).ToString("G17", CultureInfo.InvariantCulture);
            if (value is DateTime) {
                return ((DateTime)value).ToString(CultureInfo.InvariantCulture);
            }
            if (value is FileInfo) {
                // The full path first goes through FileSupport.ReplacePathBySpecialFolder; a
                // result starting with [ is kept as is, and any other is made relative to
                // directoryName.
                if (!String.IsNullOrWhiteSpace(directoryName)) {
                    var fileFullPath = ((FileInfo)value).FullName;
                    fileFullPath = FileSupport.ReplacePathBySpecialFolder(fileFullPath);
                    if (!fileFullPath.StartsWith("[", StringComparison.OrdinalIgnoreCase))
                        fileFullPath = FileSupport.GetRelativePath(directoryName, fileFullPath);
                    return fileFullPath;
                }
                return ((FileInfo)value).FullName;
            }
            if (value is DirectoryInfo) {
                if (!String.IsNullOrWhiteSpace(directoryName)) {
                    var dirPath = ((DirectoryInfo)value).FullName;
                    dirPath = FileSupport.ReplacePathBySpecialFolder(dirPath);
                    if (!dirPath.StartsWith("[", StringComparison.OrdinalIgnoreCase)) {
                        dirPath = FileSupport.GetRelativePath(directoryName, dirPath);
                    }
                    // The trailing separator is what Parse uses to read a FileSystemInfo back as a
                    // directory.
                    return dirPath + Path.DirectorySeparatorChar;
                }
                return ((DirectoryInfo)value).FullName + Path.DirectorySeparatorChar;
            }
            if (value is string)
                return (string)value; // To avoid removing newline
            // Everything else, bool and integers included, is written in the invariant culture.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

    }
}
