/*
 * Delegate signature taking a component binding, lists of selection components and converters, and
 * an untyped argument.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Quarovan.Standard.Forms.DExpress
{
    public delegate void RegisterSelectionDelegate(ComponentBinding binding, List<Component> selectionComponents, List<IConverter> converters, object argument);
}
