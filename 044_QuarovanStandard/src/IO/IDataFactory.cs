using System;
namespace Quarovan.Standard.IO;

public interface IDataFactory
{
    /// <summary>
    /// subType tells apart objects of the same type and key (none: null).
    /// </summary>
    object GetObject(string key, Type type, Enum subType = null);
    T GetObject<T>(string key, Enum subType);
    object GetExistingObject(string key, Type type, Enum subType);
    T GetExistingObject<T>(string key, Enum subType);
    /// <summary>
    /// Decides whether an imported item is kept for ProcessImportedItems.
    /// </summary>
    bool ShouldRegister(RegisteredItem registeredItem);
    void ProcessImportedItems(ImporterProgressDelegate progress);
}
