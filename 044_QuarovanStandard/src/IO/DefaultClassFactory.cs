using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.IO.Xml;

namespace Quarovan.Standard.IO
{
    /// <summary>
    /// Default implamentatoin of IClassFactory
    /// </summary>
    public class DefaultClassFactory : IClassFactory
    {
        /// <summary>
        /// These caches are static, so all factory instances share the scanned assemblies and type
        /// maps; the rootType of the first instance decides what gets scanned.
        /// </summary>
        private static readonly List<string>     neededAssemblies = new List<string>();
        private static          List<Assembly>   assemblies;
        private static          Dictionary<string, Type> types;
        private static          Dictionary<string, Type> xmlObjectTypes;
        private readonly Type rootType;
        /// <summary>
        /// The first lookups use only the assemblies recorded in the needed-assemblies file. A miss
        /// triggers one full scan, after which this stays false.
        /// </summary>
        private bool readPartially = true;

        /// <summary>
        /// Creates an instance of DefaultClassFactory
        /// </summary>
        /// <param name="rootType">compute types that are in the same assembly as the given type (default = null, all loaded assemblies are considered)</param>
        public DefaultClassFactory (Type rootType = null)
        {
            this.rootType = rootType;

            // The constructor fills the type maps from the recorded needed assemblies only, which
            // keeps startup cheap.
            PopulateTypesDictionary (true);
        }

        /// <summary>
        /// Returns a type associated with the name of a type
        /// </summary>
        /// <param name="name">name of the type</param>
        /// <returns>type associated with the given name</returns>
        public Type GetObjectType (string name)
        {
            // Names from XmlObjectType and XmlOldName attributes are checked before full type
            // names.
            if (xmlObjectTypes.ContainsKey (name))
            {
                var whatToReturn = xmlObjectTypes[name];
                ConsiderNeededAssembly(whatToReturn);
                return whatToReturn;
            }
            
            if (types.ContainsKey (name))
            {
                var whatToReturn = types[name];
                ConsiderNeededAssembly(whatToReturn);
                return whatToReturn;
            }

            // Type.GetType handles assembly-qualified names and types in mscorlib or the calling
            // assembly.
            var result = Type.GetType (name, false);
            if (result == null && readPartially)
            {
                // The caches are cleared so PopulateTypesDictionary rebuilds them from a full
                // scan. The recursion ends because readPartially is false on the second call.
                types       = null;
                assemblies  = null;
                PopulateTypesDictionary (false);
                readPartially = false;
                return GetObjectType (name);
            }
            
            return result;
        }

        /// <summary>
        /// Returns an object of the given type, associates the object to the tag "unknown"
        /// </summary>
        /// <param name="key">identifier of the object</param>
        /// <param name="type">type of the requested object</param>
        /// <param name="subType">subtype of the object</param>
        /// <returns>object of the indicated type</returns>
        public object GetObject (string key, Type type, Enum subType)
        {
            return Activator.CreateInstance (type);
        }

        /// <summary> Returns an existing object of the given type, associated to the tag "unknown"; Returns null if the object is not found </summary>
        /// <param name="key">identifier of the object</param>
        /// <param name="type">type of the requested object</param>
        /// <param name="subType">subtype of the object</param>
        /// <returns>object of the given type</returns>
        public object GetExistingObject(string key, Type type, Enum subType)
        {
            return null;
        }

        /// <summary> Returns an object of the given type, associates the object to the given tag </summary>
        /// <param name="key">identifier of the object</param>
        /// <param name="subType">subtype of the object</param>
        /// <typeparam name="T">type of the requested object</typeparam>
        /// <returns>object of the given type</returns>
        public T GetObject<T> (string key, Enum subType)
        {
            var r = GetObject (key, typeof (T), subType);
            
            if (r is T)
            {
                return (T) r;
            }

            return default (T);
        }

        /// <summary> Returns an existing object of the given type, associated to the given tag; Returns null if the object is not found </summary>
        /// <param name="key">identifier of the object</param>
        /// <param name="subType">subtype of the object</param>
        /// <typeparam name="T">type of the requested object</typeparam>
        /// <returns>object of the given type</returns>
        public T GetExistingObject<T>(string key, Enum subType)
        {
            var result = GetExistingObject(key, typeof(T), subType);
            if (result is T)
            {
                return (T)result;
            }

            return default(T);
        }
        
        /// \copydoc Quarovan::Standard::IO::IClassFactory::ShouldRegister
        public bool ShouldRegister (RegisteredItem registeredItem)
        {
            return true;
        }
        
        /// \copydoc Quarovan::Standard::IO::IClassFactory::ProcessImportedItems
        public void ProcessImportedItems(ImporterProgressDelegate progress)
        {
            return;
        }

        private void ConsiderNeededAssembly(Type type)
        {
            // Assemblies are recorded only after a full scan, so a later run can load them in
            // partial mode.
            if (!readPartially && !neededAssemblies.Contains(type.Assembly.FullName))
            {
                neededAssemblies.Add(type.Assembly.FullName);

                try
                {
                    // This path has no separator between the folder and the name, so it normally
                    // contains a drive colon and is then not written.
                    var fileName = GetNeededAssembliesFile();
                    // The file name is not always writable; only write when it holds no drive separator.
                    if (!fileName.Contains(":"))
                        File.WriteAllLines(fileName, neededAssemblies.ToArray());
                }
                catch
                { 
                }
            }
        }
        /// <summary>
        /// Dynamic assemblies are dropped from the scan; their types can't be listed from a file
        /// location.
        /// </summary>
        private bool IsDynamic(Assembly assembly)
        {
            return assembly.IsDynamic;
        }

        /// <summary>
        /// An assembly counts as managed if it sits under a framework folder, or if none of its
        /// modules is unmanaged 32-bit, typeless or failing to load types.
        /// </summary>
        private bool IsNetAssembly(Assembly assembly)
        {
            // Location is empty for assemblies loaded from memory; that case falls through to the
            // module checks.
            var location = assembly.Location.ToLower();
            if (location.StartsWith(@"c:\windows\microsoft.net\framework") || location.StartsWith(@"c:\windows\microsoft.net\assembly") || location.StartsWith(@"c:\windows\assembly"))
            {
                return true;
            }

            foreach (Module module in assembly.GetModules())
            {
                PortableExecutableKinds peKind;
                ImageFileMachine imageFileMachine;
                module.GetPEKind(out peKind, out imageFileMachine);

                if (peKind == PortableExecutableKinds.Unmanaged32Bit)
                    return false;

                // in some assemblies we find an assembly with as many types as 0. This will cause a type load exception.
                try
                {
                    if (module.GetTypes().Length == 0)
                        return false;
                }
                catch
                {
                    return false;
                }
            }
            
            return true;
        }
        
        /// <summary>
        /// Walks references depth first. The Contains check stops cycles, and references that fail
        /// to load are skipped.
        /// </summary>
        private void PopulateAssemblies (Assembly startAssembly)
        {
            foreach (var name in startAssembly.GetReferencedAssemblies())
            {
                Assembly assembly = null;
                try
                {
                    assembly = Assembly.Load(name);
                }
                catch
                {
                }
                
                if (assembly != null && !assemblies.Contains (assembly))
                {
                    assemblies.Add (assembly);
                    PopulateAssemblies (assembly);
                }
            }
        }

        /// <summary>
        /// Builds the assembly list once per cache reset. The known and natives files under
        /// ApplicationData let later runs skip IsNetAssembly on assemblies already classified.
        /// </summary>
        private List<Assembly> GetAssemblies(bool partial)
        {
            if (assemblies == null)
            {
                var knownAssemblies = new List<string>();

                var filename = GetAssemblyFile();
                
                if (File.Exists(filename))
                {
                    knownAssemblies.AddRange(File.ReadAllLines(filename));
                }

                var possibleNatives = new List<string>();

                var df = GetNativesFile();

                if (File.Exists(df))
                {
                    possibleNatives.AddRange(File.ReadAllLines(df));
                }

                var neededAssembliesFileForOtherUse = GetNeededAssembliesFile();

                if (File.Exists(neededAssembliesFileForOtherUse))
                {
                    // Entries are appended to the static list with no de-duplication, so reading
                    // the file twice can add duplicates.
                    neededAssemblies.AddRange (File.ReadAllLines (neededAssembliesFileForOtherUse));
                }

                assemblies = new List<Assembly>();

                if (partial)
                {
                    var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
                    foreach (var assemblyFile in neededAssemblies.ToArray())
                    {
                        try
                        {
                            Assembly foundAssembly = null;
                            foreach (var loadedAssembly in loadedAssemblies)
                            {
                                // Matching is on the simple name only (the text before the first
                                // comma), so a loaded assembly of another version is reused.
                                if (loadedAssembly.FullName.Split(',')[0] == assemblyFile.Split(',')[0])
                                {
                                    foundAssembly = loadedAssembly;
                                    break;
                                }
                            }
                            
                            if (foundAssembly == null)
                                foundAssembly = Assembly.Load (assemblyFile);
                            
                            assemblies.Add (foundAssembly);
                        }
                        catch
                        {
                            // An entry that fails to load is dropped from memory, and from the
                            // file the next time it is written.
                            neededAssemblies.Remove (assemblyFile);
                        }
                    }
                }
                else
                {
                    if (rootType == null)
                    {
                        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            if (!assemblies.Contains(assembly))
                            {
                                assemblies.Add(assembly);
                                PopulateAssemblies(assembly);
                            }
                        }
                    }
                    else
                    {
                        var assembly = rootType.Assembly;

                        if (!assemblies.Contains(assembly))
                        {
                            assemblies.Add(assembly);
                            PopulateAssemblies(assembly);
                        }
                    }
                }

                var dirty = false;
                
                // The loop iterates over a copy because assemblies is changed inside it.
                foreach (var assembly in assemblies.ToArray())
                {
                    if (IsDynamic(assembly))
                    {
                        assemblies.Remove(assembly);
                    }
                    else if (partial && !neededAssemblies.Contains(assembly.FullName))
                    {
                        assemblies.Remove(assembly);
                    }
                    else
                    {
                        if (!knownAssemblies.Contains(assembly.FullName))
                        {
                            // An assembly listed as a possible native is checked again, and moved
                            // to the known list once it proves to be managed.
                            if (possibleNatives.Contains(assembly.FullName))
                            {
                                if (IsNetAssembly(assembly))
                                {
                                    knownAssemblies.Add(assembly.FullName);
                                    possibleNatives.Remove(assembly.FullName);
                                    dirty = true;
                                }
                                else
                                {
                                    // remove from list of assemblies
                                    assemblies.Remove(assembly);
                                }
                            }
                            else
                            {
                                if (IsNetAssembly(assembly))
                                {
                                    knownAssemblies.Add(assembly.FullName);
                                    dirty = true;
                                }
                                else
                                {
                                    if (!possibleNatives.Contains(assembly.FullName))
                                    {
                                        possibleNatives.Add(assembly.FullName);
                                        dirty = true;
                                    }
                                    assemblies.Remove(assembly);
                                }        
                            }                            
                        }
                    }
                }

                // The cache files are written only when a classification changed. A write failure
                // just costs the next run a rescan.
                if (dirty)
                {
                    try
                    {
                        File.WriteAllLines(filename, knownAssemblies.ToArray());
                        File.WriteAllLines(df, possibleNatives.ToArray());
                    }
                    catch
                    {
                        // when the writing of the files failed we loose performance but can go on.
                    }
                }
            }
            return assemblies;
        }
        
        private string GetAssemblyFile()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                "known_assemblies.txt");
        }

        private string GetNativesFile()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                "known_natives.txt");
        }

        private string GetNeededAssembliesFile()
        {
            // The needed-assemblies file is named after the executable, so each application keeps
            // its own list.
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + 
                   AppDomain.CurrentDomain.FriendlyName.Replace(".exe", "") + "_assemblies.txt";
        }

        private void PopulateTypesDictionary(bool partial)
        {
            // Runs only while types is null, so callers must null it to force a rebuild.
            if (types == null)
            {
                types = new Dictionary<string, Type>();
                xmlObjectTypes = new Dictionary<string, Type>();

                foreach (var assembly in GetAssemblies(partial))
                {
                    try
                    {
                        // One assembly that fails GetTypes is skipped whole by the catch below,
                        // including types already added from it.
                        Type[] localTypes = assembly.GetTypes();

                        if (localTypes.Length == 0)
                            continue;
                        
                        foreach (var type in localTypes)
                        {
                            // When two types share a full name, the first scanned wins.
                            if (!types.ContainsKey(type.FullName))
                            {
                                types.Add(type.FullName, type);
                                if (type.IsDefined(typeof(XmlObjectType), false))
                                {
                                    xmlObjectTypes.Add(((XmlObjectType)type.GetCustomAttributes(typeof(XmlObjectType), false)[0]).ObjectType, type);
                                }
                                if (type.IsDefined(typeof(XmlOldNameAttribute), false))
                                {
                                    foreach (var oldName in ((XmlOldNameAttribute)type.GetCustomAttributes(typeof(XmlOldNameAttribute), false)[0]).OldNames)
                                    {
                                        // A duplicate XML name throws here and, through the catch,
                                        // stops the rest of that assembly's types.
                                        xmlObjectTypes.Add(oldName, type);
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                       //bury;
                    }
                }
            }
        }

        /// <summary> Creates an instance of a certain type </summary>
        /// <param name="typeName">name of the type</param>
        /// <returns>instance of the type</returns>
        public object Create (string typeName)
        {
            // Returns null for a name that resolves to no type, instead of throwing.
            var retypeName = GetObjectType(typeName);
            if (retypeName != null)
            {
                return Create(retypeName);
            }

            return null;
        }

        /// <summary>
        /// Creates an instance of type array
        /// </summary>
        /// <param name="type">type of the elements of the array</param>
        /// <param name="length">length of the array</param>
        /// <returns>instance of type array</returns>
        public object CreateArray (Type type, int length)
        {
            object obj = null;
            try
            {
                obj = Array.CreateInstance (type, length);
            }
            catch (Exception ex)
            {
                throw new TypeLoadException ("Error creating type " + type.Name, ex);
            }
            return obj;
        }

        /// \copydoc Quarovan::Standard::IO::IClassFactory::Create
        public object Create(Type type)
        {
            try
            {
                // Falls back to a public or non-public parameterless constructor when
                // ClassInstanceFactory returns null.
                object whatToReturn = ClassInstanceFactory.CreateInstance(type);
                if (whatToReturn == null)
                {
                    whatToReturn = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public |
                                                                  BindingFlags.NonPublic, null, new object[]{}, null);
                }
                return whatToReturn;
            }
            catch (Exception ex)
            {
                throw new TypeLoadException("Error creating type " + type.Name, ex);
            }
        }
    }
}
