/*
 * Chooses an element's draw color from fixed highlight colors according to its drag, selection and
 * hover state.
 */
using System.Drawing;
using Quarovan.Standard.Forms;

namespace Quarovan.Geometry.Forms
{
    public static class SpatialEditorColors
    {
        public static readonly Color DragColor = Color.CornflowerBlue;
        public static readonly Color SelectedColor = Color.OrangeRed;
        public static readonly Color HoverColor = Color.SkyBlue;
        public static readonly Color SelectedHoverColor = Color.DarkOrange;

        /// <summary>
        /// The checks run in priority order: dragging this element, then any drag at all, then
        /// selection, then hover. For example, a selected element that is hovered while nothing is
        /// being dragged gets DarkOrange. While any drag is running, an element that is not itself
        /// dragged gets HoverColor, even when it is selected.
        /// </summary>
        public static Color CurrentColor(GraphicsInfo info, bool draggingElement, bool draggingAnything, Color normalColor)
        {
            if (draggingElement)
            {
                return DragColor;
            }

            if (draggingAnything)
            {
                return HoverColor;
            }

            if (info.Selected)
            {
                return info.Hovered ? SelectedHoverColor : SelectedColor;
            }

            if (info.Hovered)
            {
                return HoverColor;
            }

            return normalColor;

        }
    }
}
