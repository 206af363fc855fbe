/*
 * Hands out keys to objects in first-seen order, starting at 1. An object that already has a key
 * keeps it.
 */
using System.Collections.Generic;

namespace Quarovan.MacroStability.Interface
{
    public static class InterfaceHelper
    {
        public static void AddKey(Dictionary<object, int> keyDictionary, object obj)
        {
            if (!keyDictionary.ContainsKey(obj))
            {
                keyDictionary[obj] = keyDictionary.Count + 1;
            }
        }
    }
}
