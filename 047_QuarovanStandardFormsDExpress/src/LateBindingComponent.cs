/*
 * Holds the late-binding state of one control: its parent and a dirty flag. NeedUpdate is true
 * only when the flag is set and the given parent is that same instance.
 */
using System.ComponentModel;

namespace Quarovan.Standard.Forms.DExpress;

internal class LateBindingComponent
{
    internal LateBindingComponent(Component parent)
    {
        Parent = parent;
        Dirty = false;
    }

    public Component Parent { get; }

    public bool Dirty { get; set; }

    internal bool NeedUpdate(Component parent)
    {
        return Dirty && ReferenceEquals(Parent, parent);
    }
}
