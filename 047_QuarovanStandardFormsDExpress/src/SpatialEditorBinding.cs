/*
 * Binds a SpatialEditor to a list value: enabling and colour changes are ignored, and assigning a
 * new list replaces the editor's contents.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;

namespace Quarovan.Standard.Forms.DExpress
{
    public class SpatialEditorBinding : ControlBinding
    {
        private readonly SpatialEditor mapEditor = null;

        public SpatialEditorBinding(Component component)
            : base(component)
        {
            // The cast throws InvalidCastException when the component is not a SpatialEditor.
            mapEditor = (SpatialEditor)component;
        }

        public override void SetEnabled(bool enabled)
        {
        }
        public override void SetControlColors(Color fore, Color back)
        {
        }
        /// <summary>
        /// Non-list values are ignored. A list the property manager already holds leaves the editor
        /// and its view unchanged; any other list clears the editor, loads the list and zooms to
        /// its extents.
        /// </summary>
        public override void SetValue(object value, object parent)
        {
            IList list = value as IList;
            if (list != null)
            {
                if (!mapEditor.PropertyManager.ContainsList(list))
                {
                    mapEditor.Clear();
                    mapEditor.PropertyManager.Clear();
                    mapEditor.PropertyManager.AddList(list);
                    mapEditor.ZoomToExtents();
                }
            }
        }
    }
}
