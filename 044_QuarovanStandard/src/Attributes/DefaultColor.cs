/*
 * Names six default colors: four hues plus Color1 and Color2.
 */
namespace Quarovan.Standard.Attributes
{
    public enum DefaultColor { Blue, Red, Green, Purple, Color1, Color2 };
};
