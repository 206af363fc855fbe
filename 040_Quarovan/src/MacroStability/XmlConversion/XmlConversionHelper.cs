/*
 * Numbers objects 1, 2, 3 in the order they are first added; adding a key that is already present
 * keeps its existing number.
 */
using System.Collections.Generic;

namespace Quarovan.MacroStability.XmlConversion
{
    public static class XmlConversionHelper
    {
        public static void AddKey(Dictionary<object, int> keyDictionary, object obj)
        {
            if (! keyDictionary.ContainsKey(obj))
            {
              keyDictionary[obj] = keyDictionary.Count + 1;
            } 
        }
    }
}
