/*
 * Gives each object a 1-based sequence number the first time it is added. For example A gets 1, B
 * gets 2, and A added again keeps 1.
 */
using System.Collections.Generic;
using Quarovan.MacroStability.Io.XmlInput;
using Quarovan.MacroStability.Io.XmlOutput;
using Quarovan.MacroStability.Io.XmlValidationOutput;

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
