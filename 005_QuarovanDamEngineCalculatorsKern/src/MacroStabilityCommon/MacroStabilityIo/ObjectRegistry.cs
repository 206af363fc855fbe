/*
 * Gives each distinct object an integer id the first time GetId sees it, counting up from 0 in
 * first-seen order, and later finds objects again by that id. Objects are matched through the
 * dictionary's default equality. GetObject scans every entry and throws InvalidOperationException
 * when no object has the id.
 */
using System.Collections.Concurrent;
using System.Linq;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon.MacroStabilityIo;

internal class ObjectRegistry
{
    private readonly ConcurrentDictionary<object, int> objects = new();
    private int currentId;
        
    public int GetId(object @object)
    {
        AddsObjectToRegistryIfNotExistsInRegistry(@object);
        return objects[@object]; 
    }
        
    public object GetObject(int id)
    {
        return objects.First(x => x.Value == id).Key;
    }

    private void AddsObjectToRegistryIfNotExistsInRegistry(object @object)
    {
        if (IsObjectInRegistry(@object)) return;
        AddObjectToRegistry(@object);
    }

    private bool IsObjectInRegistry(object @object)
    {
        return objects.ContainsKey(@object);
    }

    private void AddObjectToRegistry(object @object)
    {
        objects.AddOrUpdate(@object, currentId, (o, i) => objects.Count + 1);
        currentId++;
    }
}
