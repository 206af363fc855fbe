using System;
using System.ComponentModel;

using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;

using DevExpress.XtraTreeList.Columns;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// TreeListColumnBinding is a <see cref="ControlBinding"/> specialized for
    /// handling a <see cref="DevExpress.XtraTreeList.Columns.TreeListColumn"/> control.
    /// </summary>
    public class TreeListColumnBinding : ComponentBinding
    {
        /// <summary>
        /// The wrapped column; its caption and visibility follow the bound property.
        /// </summary>
        private readonly TreeListColumn column;

        /// <summary>
        /// Construct a <see cref="TreeListColumnBinding"/>.
        /// </summary>
        /// <param name="component">The <see cref="Component"/> to be wrapped by this <see cref="TreeListColumnBinding"/> instance.</param>
        public TreeListColumnBinding(Component component) : base(component)
        {
            column = (TreeListColumn) component;
        }

        /// <summary>
        /// Transparant controls have no own visual representation, 
        /// enabled and visible properties are used as a summary for its childs.
        /// </summary>
        public override bool IsTransparant => true;

        /// <summary>
        /// Sets the enabled state of this <see cref="TreeListBinding"/>.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> this binding is enabled.</param>
        public override void SetEnabled(bool enabled) { }

        /// <summary>
        /// Sets the visibility of this <see cref="TreeListBinding"/>.
        /// </summary>
        /// <param name="visible">if set to <c>true</c> this binding is visible.</param>
        public override void SetVisible(bool visible) { column.Visible = visible; }

        /// <summary>
        /// Sets the label text of this <see cref="TreeListBinding"/>.
        /// </summary>
        /// <param name="text">The text to be displayed for this <see cref="TreeListBinding"/>.</param>
        public override void SetLabel(string text)
        {
            // Moves a bracketed unit onto its own line, as in "Length [m]" becoming "Length" and
            // "[m]", to fit the taller header row.
            text = text.Replace(" [", "\n[");

            // The caption is only assigned when it changes, which avoids needless header updates.
            if (!column.Caption.Equals(text)) column.Caption = text;
        }
    }
}
