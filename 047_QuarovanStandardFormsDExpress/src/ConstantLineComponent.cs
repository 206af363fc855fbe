/*
 * Wraps a chart constant line and its optional axis in a Component, so ConstantLineBinding, which
 * casts its component to this type, can reach both.
 */
using System.ComponentModel;

using DevExpress.XtraCharts;

namespace Quarovan.Standard.Forms.DExpress
{
    public class ConstantLineComponent : Component
    {
        private readonly ConstantLine constantLine;
        
        /// <summary>
        /// Null when no axis is passed; the binding then writes numeric values without conversion.
        /// </summary>
        private readonly Axis axis = null;

        public ConstantLineComponent(ConstantLine constantLine, Axis axis = null)
        {
            this.constantLine = constantLine;
            this.axis = axis;
        }

        public ConstantLine ConstantLine
        {
            get
            {
                return constantLine;
            }
        }

        public Axis Axis
        {
            get
            {
                return axis;
            }
        }
    }
}
