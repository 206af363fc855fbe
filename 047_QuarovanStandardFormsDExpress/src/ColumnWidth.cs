/*
 * Holds a column's name, width and left padding, and round-trips them through a
 * semicolon-separated string. ToString writes "Name;Width;LeftPadding" and FromString reads that
 * format back.
 */
namespace Quarovan.Standard.Forms.DExpress;

public class ColumnWidth
{
    public ColumnWidth()
    {
        Name = string.Empty;
        Width = 0;
        LeftPadding = 0;
    }

    public ColumnWidth(string name, int width)
    {
        Name = name;
        Width = width;
        LeftPadding = 0;
    }

    public ColumnWidth(string name, int width, int leftPadding)
    {
        Name = name;
        Width = width;
        LeftPadding = leftPadding;
    }

    public string Name { get; set; }
    public int Width { get; set; }
    public int LeftPadding { get; set; }

    /// <summary>
    /// Missing parts fall back to the arguments. With width 50 and padding 4, "Amount;80" gives
    /// width 80 and padding 4, and "Amount" gives 50 and 4. Parts after the third are ignored, and
    /// a non-numeric width or padding makes int.Parse throw.
    /// </summary>
    public static ColumnWidth FromString(string str, int width, int leftPadding)
    {
        var autoWidth = new ColumnWidth();
        var definition = str.Split(';');
        autoWidth.Name = definition[0];
        autoWidth.Width = definition.Length > 1 ? int.Parse(definition[1]) : width;
        autoWidth.LeftPadding = definition.Length > 2 ? int.Parse(definition[2]) : leftPadding;
        return autoWidth;
    }

    public override string ToString()
    {
        return $"{Name};{Width};{LeftPadding}";
    }
}
