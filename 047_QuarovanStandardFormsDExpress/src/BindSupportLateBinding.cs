using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress;

public static class BindSupportLateBinding
{
    /// <summary>
    /// Enables late binding
    /// We need once to bind the data source to the fields
    /// And from thereon when IniFields are changed, we should not send modified or force 
    /// a reassignment of the object to the form fields
    /// </summary>
    public static void SetLateBinding(Control parent)
    {
        // Every control BindSupport has bound under this parent becomes late-bound, so edits stay
        // in the controls until confirmed.
        foreach (var parentBindingContext in BindSupport.parents.Where(kvPair => kvPair.Value == parent))
        {
            var control = parentBindingContext.Key;
            SetLateBinding(parent, control);
        }
    }

    public static void SetLateBinding(Component parent, Component control)
    {
        // Replaces any earlier entry, so a control belongs to at most one parent at a time.
        lateBindings[control] = new LateBindingComponent(parent);
    }

    public static void RemoveLateBinding(Component parent)
    {
        // Walks backwards so removing entries does not shift the indexes still to be visited.
        for (var i = lateBindings.Count - 1; i >= 0; i--)
        {
            var kvPair = (lateBindings.ElementAt(i));
            if (ReferenceEquals(kvPair.Value.Parent, parent))
            {
                lateBindings.Remove(kvPair.Key);
            }
        }
    }

    /// <summary>
    /// Updates the data source from the data bound controls.
    /// </summary>
    /// <param name="parent">The control that has to be checked.
    /// Note: we check recursively so all the controls are checked for changes</param>
    public static void UpdateSourceFromControl(Component parent)
    {
        Update(parent, DoUpdateSourceFromControl);
    }

    /// <summary>
    /// Updates the data bound controls.
    /// The values are extracted from the binded parent.
    /// </summary>
    /// <param name="parent">The control that has to be checked.
    /// Note: we check recursively so all the controls are checked for changes</param>
    public static void UpdateControlFromSource(Component parent)
    {
        Update(parent, DoUpdateControlFromSource);
    }

    /// <summary>
    /// Keyed by control; an entry means edits are held back until UpdateSourceFromControl runs.
    /// </summary>
    private static readonly Dictionary<Component, LateBindingComponent> lateBindings = new();

    internal static bool IsLateBinding(Component component)
    {
        // While an update is running, controls behave as normally bound so the push between source
        // and control goes through.
        return !IsLateBindingSuspended && lateBindings.ContainsKey(component);
    }

    internal static void SetDirty(Component control, bool dirty)
    {
        if (IsLateBindingSuspended)
        {
            return;
        }

        // Throws if the control was never registered; callers check with
        // SetDirtyIfUsingLateBinding first.
        var lateBinding = lateBindings[control];
        lateBinding.Dirty = dirty;
    }

    internal static bool SetDirtyIfUsingLateBinding(Component parent, bool dirty)
    {
        if (lateBindings.ContainsKey(parent))
        {
            SetDirty(parent, dirty);

            return true;
        }

        return false;
    }

    /// <summary>
    /// A counter rather than a flag so nested updates only resume late binding when the outermost
    /// one ends.
    /// </summary>
    private static int suspendCount;

    private static bool IsLateBindingSuspended
    {
        get => suspendCount > 0;
        set
        {
            if (value)
            {
                suspendCount++;
            }
            else
            {
                suspendCount--;
            }
        }
    }

    private delegate void UpdateFunction(KeyValuePair<Component, LateBindingComponent>[] controls);

    private static void DoUpdateSourceFromControl(IEnumerable<KeyValuePair<Component, LateBindingComponent>> controls)
    {
        foreach (var keyValuePair in controls)
        {
            BindSupport.UpdateSource(keyValuePair.Key);
        }
    }

    private static void DoUpdateControlFromSource(IEnumerable<KeyValuePair<Component, LateBindingComponent>> controls)
    {
        // All pairs share the same parent, so reassigning that parent's object refreshes every one
        // of them.
        var control = controls.FirstOrDefault().Value;
        // No pending pairs gives a default pair with a null value, and nothing is reassigned.
        if (control == null)
        {
            return;
        }

        var data = BindSupport.GetAssignedObject(control.Parent);
        BindSupport.Assign(control.Parent, data);
    }

    private static void Update(Component parent, UpdateFunction function)
    {
        // Suspended before the work so the source and control pushes bypass late binding; the
        // finally block keeps the count balanced on exceptions.
        IsLateBindingSuspended = true;

        try
        {
            EventPublisher.DataEventPublisher.SuspendThenInvokeAndResumeDataPublishing(() =>
            {
                // Materialised first so clearing Dirty afterwards covers exactly the pairs that
                // were updated.
                var controls = GetAllPairsThatRequireUpdate(parent).ToArray();
                function(controls);
                foreach (var kvPair in controls)
                {
                    kvPair.Value.Dirty = false;
                }
            });
        }
        finally
        {
            IsLateBindingSuspended = false;
        }
    }

    private static IEnumerable<KeyValuePair<Component, LateBindingComponent>> GetAllPairsThatRequireUpdate(Component parent)
    {
        var controlsToUpdate = lateBindings.Where(keyValuePair => keyValuePair.Value.NeedUpdate(parent));
        return controlsToUpdate;
    }
}
