using System;
using System.ComponentModel;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// parent.Bind(checkControl, type, property, value): the check control is checked while the
    /// property holds that value, and checking it sets that value (one check box per enum value).
    /// </summary>
    public static class BindMappingExtensions
    {
        public static void Bind(this Component parent, Component control, Type type, string property, Enum trueMapping) =>
            BindSupport.Bind(parent, control, type, property, trueMapping);
    }
}
