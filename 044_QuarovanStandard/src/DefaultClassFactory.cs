/*
 * Resolves type names to Type objects and creates instances from them, using a type table built by
 * reflection over a set of assemblies. The assemblies, the two name-to-type dictionaries and the
 * partial-read flag are static, so every instance shares one table, built by the first constructor
 * call. That first build is partial and uses only the assemblies listed in a per-application file
 * from earlier runs. When a lookup then misses, GetObjectType rebuilds the table from the whole
 * reference graph. Three files under the application data folder carry results from run to run:
 * assemblies accepted, assemblies rejected, and assemblies this application took types from.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using Quarovan.Standard.IO;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard
{
    public class DefaultClassFactory : IClassFactory, IDataFactory
    {
        /// <summary>
        /// Assemblies whose types go into the table; null means not yet gathered, which
        /// GetAssemblies checks before building the list again.
        /// </summary>
        private static List<Assembly> assemblies = null;

        /// <summary>
        /// Every scanned type keyed by its full name; when two assemblies define the same full
        /// name, the first one scanned wins.
        /// </summary>
        private static Dictionary<string, Type> types = null;
        /// <summary>
        /// Types keyed by the name in their XmlObjectType attribute and by each name in their
        /// XmlOldNameAttribute, so older names still resolve to the current type.
        /// </summary>
        private static Dictionary<string, Type> xmlObjectTypes = null;
        /// <summary>
        /// Full names of assemblies that lookups have drawn types from, read from and written back
        /// to the per-application file; in partial mode this list limits which assemblies are
        /// scanned.
        /// </summary>
        private static List<string> neededAssemblies = new List<string>();
        /// <summary>
        /// True until the first lookup miss forces a full rebuild; nothing sets it back to true.
        /// </summary>
        private static bool readPartially = true;

        #region Constructor

        public DefaultClassFactory()
        {
            // Does work only while the static table is null, so later instances reuse the table
            // and never drop back from a full read to a partial one.
            PopulateTypesDictionary(true);
        }

        #endregion

        #region Public methods

        public object Create(string typeName)
        {
            Type objectType = GetObjectType(typeName);
            if (objectType != null)
            {
                return Create(objectType);
            }
            return null;
        }

        public object CreateArray(Type type, int length)
        {
            object obj = null;
            try
            {
                obj = Array.CreateInstance(type, length);
            }
            catch (Exception e)
            {
                // Any failure, such as a negative length, is rethrown as a TypeLoadException
                // naming the element type, with the original as inner exception.
                TypeLoadException tle = new TypeLoadException("Error creating type " + type.Name, e);
                throw tle;
            }
            return obj;
        }

        public object Create(Type type)
        {
            try
            {
                // ClassInstanceFactory gets the first chance; only when it yields null is the
                // type's parameterless constructor invoked, public or not.
                object obj = ClassInstanceFactory.CreateInstance(type);
                if (obj!=null)
                {
                    return obj;
                }
                return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { }, null); // constructor with non-public access
            }
            catch (Exception e)
            {
                // Errors from either path, including a missing parameterless constructor, surface
                // as TypeLoadException with the cause inside.
                TypeLoadException tle = new TypeLoadException("Error creating type " + type.Name, e);
                throw tle;
            }
        }

        /// <summary>
        /// Searches XML object names first, then full type names, then Type.GetType, which can also
        /// resolve assembly-qualified names; only the two dictionary hits are recorded as needed
        /// assemblies.
        /// </summary>
        public Type GetObjectType(string name)
        {
            if (xmlObjectTypes.ContainsKey(name))
            {
                Type theType = xmlObjectTypes[name];
                ConsiderNeededAssembly(theType);
                return theType;
            }
            if (types.ContainsKey(name))
            {
                Type theType = types[name];
                ConsiderNeededAssembly(theType);
                return theType;
            }
            Type type = Type.GetType(name, false);
            if (type == null && readPartially)
            {
                // We did a partial read, which some caller now wants more. The full read of assemblies is needed now.
                // Recreate assemblies and types, but in the full mode, and get the type again.
                types = null;
                // PopulateTypesDictionary rebuilds both dictionaries whenever types is null, so
                // clearing types also refreshes xmlObjectTypes; clearing assemblies makes
                // GetAssemblies gather again.
                assemblies = null;
                PopulateTypesDictionary(false);
                readPartially = false;
                // Recurses at most once, since readPartially is now false and a second miss
                // returns the Type.GetType result, possibly null.
                return GetObjectType(name);
            }
            return type;
        }

        /// <summary>
        /// Ignores key and subType and needs a public parameterless constructor on type.
        /// </summary>
        public object GetObject(string key, Type type, Enum subType)
        {
            return Activator.CreateInstance(type);
        }

        /// <summary>
        /// Keeps no object store, so the generic overload below always yields default(T).
        /// </summary>
        public object GetExistingObject(string key, Type type, Enum subType)
        {
            return null;
        }

        public T GetObject<T>(string key, Enum subType)
        {
            object importedObject = GetObject(key, typeof(T), subType);
            if (importedObject is T)
            {
                return (T)importedObject;
            }
            return default(T);
        }

        public T GetExistingObject<T>(string key, Enum subType)
        {
            object importedObject = GetExistingObject(key, typeof(T), subType);
            if (importedObject is T)
            {
                return (T)importedObject;
            }
            return default(T);
        }

        public bool ShouldRegister(RegisteredItem registeredItem)
        {
            return true;
        }

        public void ProcessImportedItems(ImporterProgressDelegate progress)
        {
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Records the assembly of a looked-up type and rewrites the whole list file when a new one
        /// appears. Nothing is recorded in partial mode, because every scanned assembly is then
        /// already on the list.
        /// </summary>
        private void ConsiderNeededAssembly(Type type)
        {
            if (readPartially)
            {
                return;
            }
            if (!neededAssemblies.Contains(type.Assembly.FullName))
            {
                neededAssemblies.Add(type.Assembly.FullName);
                try
                {
                    string neededAssembliesFile = GetNeededAssembliesFile();
                    // The file is written only when its path contains no colon, and write errors
                    // are swallowed so the lookup still returns its type.
                    if (!neededAssembliesFile.Contains(":"))
                    {
                        File.WriteAllLines(neededAssembliesFile, neededAssemblies.ToArray());
                    }
                }
                catch // no file but application can go on
                {
                }
            }
        }

        private bool IsDynamic(Assembly assembly)
        {
            return assembly.IsDynamic;
        }

        /// <summary>
        /// Decides whether an assembly is kept for scanning: true for files under the listed
        /// framework folders, otherwise true only when no module is 32-bit unmanaged and every
        /// module lists at least one type without throwing.
        /// </summary>
        private bool IsNetAssembly(Assembly assembly)
        {
            String assemblyPath = assembly.Location.ToLower();
            if (assemblyPath.StartsWith(@"c:\windows\microsoft.net\framework")
                || assemblyPath.StartsWith(@"c:\windows\microsoft.net\assembly")
                || assemblyPath.StartsWith(@"c:\windows\assembly"))
            {
                return true;
            }

            foreach (Module module in assembly.GetModules())
            {
                PortableExecutableKinds pek;
                ImageFileMachine ifm;
                module.GetPEKind(out pek, out ifm);
                if (pek == PortableExecutableKinds.Unmanaged32Bit)
                {
                    return false;
                }
                try
                {
                    if (module.GetTypes().Length == 0)
                    {
                        // No types in the module. It probably is a native assembly, and therefore can not be
                        // loaded in a 64 bits process.
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Walks references depth first; the Contains check stops cycles, and a reference that
        /// fails to load is skipped along with anything reachable only through it.
        /// </summary>
        private void PopulateAssemblies(Assembly startAssembly)
        {
            foreach (AssemblyName assemblyName in startAssembly.GetReferencedAssemblies())
            {
                Assembly assembly = null;
                try
                {
                    assembly = Assembly.Load(assemblyName);
                }
                catch
                {
                }
                if (assembly != null && !assemblies.Contains(assembly))
                {
                    assemblies.Add(assembly);
                    PopulateAssemblies(assembly);
                }
            }
        }

        /// <summary>
        /// Partial mode starts from the needed list. Full mode starts from the entry assembly, or
        /// from every loaded assembly when there is none, and follows references. Both then filter
        /// through the accept and reject caches.
        /// </summary>
        private List<Assembly> GetAssemblies(bool partial)
        {
            if (assemblies == null)
            {
                List<string> knownAssemblies = new List<string>();
                string mayBeCompiledFileName = GetAssemblyFile();
                if (File.Exists(mayBeCompiledFileName))
                {
                    // Full names already judged scannable; IsNetAssembly is not run again for
                    // them.
                    knownAssemblies.AddRange(File.ReadAllLines(mayBeCompiledFileName));
                }
                List<string> knownNativeAssemblies = new List<string>();
                string nativeFile = GetNativesFile();
                if (File.Exists(nativeFile))
                {
                    // Names judged not scannable; they are tested again below and promoted if they
                    // now pass.
                    knownNativeAssemblies.AddRange(File.ReadAllLines(nativeFile));
                }
                string neededAssembliesFile = GetNeededAssembliesFile();
                if (File.Exists(neededAssembliesFile))
                {
                    neededAssemblies.AddRange(File.ReadAllLines(neededAssembliesFile));
                }

                assemblies = new List<Assembly>();
                if (partial)
                {
                    Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
                    // Iterates a copy because failed entries are removed from the list inside the
                    // loop.
                    foreach (string neededAssembly in neededAssemblies.ToArray())
                    {
                        try
                        {
                            Assembly assembly = null;
                            foreach (Assembly candidateAssembly in loadedAssemblies)
                            {
                                string name = candidateAssembly.FullName.Split(new char[] { ',' })[0];
                                if (name == neededAssembly.Split(new char[] { ',' })[0])
                                {
                                    assembly = candidateAssembly;
                                    break;
                                }
                            }
                            if (assembly == null)
                            {
                                assembly = Assembly.Load(neededAssembly);
                            }
                            assemblies.Add(assembly);
                        }
                        catch
                        {
                            // An entry that fails to load is dropped from the list, and so from
                            // the file the next time it is written.
                            neededAssemblies.Remove(neededAssembly);
                        }
                    }
                }
                else
                {
                    Assembly asm = Assembly.GetEntryAssembly();
                    if (asm == null)
                    {
                        // Necessary for COM dlls.
                        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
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
                        assemblies.Add(asm);
                        PopulateAssemblies(asm);
                    }
                }


                bool dirty = false;
                // Iterates a copy because entries are removed while looping; dynamic assemblies
                // are dropped, and in partial mode so is any assembly whose full name is not on
                // the needed list.
                foreach (Assembly assembly in assemblies.ToArray())
                {
                    if (IsDynamic(assembly))
                    {
                        assemblies.Remove(assembly);
                    }
                    else if (partial && !neededAssemblies.Contains(assembly.FullName))
                    {
                        assemblies.Remove(assembly);
                    }
                    else if (!knownAssemblies.Contains(assembly.FullName))
                    {
                        if (knownNativeAssemblies.Contains(assembly.FullName))
                        {
                            // A previously rejected assembly that now passes moves to the accepted
                            // list; otherwise it stays rejected and leaves the scan.
                            bool native = IsNetAssembly(assembly);
                            if (native)
                            {
                                knownAssemblies.Add(assembly.FullName);
                                knownNativeAssemblies.Remove(assembly.FullName);
                                dirty = true;
                            }
                            else
                            {
                                assemblies.Remove(assembly);
                            }
                        }
                        else
                        {
                            bool native = IsNetAssembly(assembly);
                            if (native)
                            {
                                knownAssemblies.Add(assembly.FullName);
                                dirty = true;
                            }
                            else
                            {
                                if (!knownNativeAssemblies.Contains(assembly.FullName))
                                {
                                    knownNativeAssemblies.Add(assembly.FullName);
                                    dirty = true;
                                }
                                assemblies.Remove(assembly);
                            }
                        }
                    }
                }
                // The cache files are rewritten only when a list changed; write errors are ignored
                // and the gathered list still stands.
                if (dirty)
                {
                    try
                    {
                        File.WriteAllLines(mayBeCompiledFileName, knownAssemblies.ToArray());
                        File.WriteAllLines(nativeFile, knownNativeAssemblies.ToArray());
                    }
                    catch //any error.
                    {
                    }
                }
            }
            return assemblies;
        }

        private string GetAssemblyFile()
        {
            return Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "known_assemblies.txt");
        }

        private string GetNativesFile()
        {
            return Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "known_natives.txt");
        }

        /// <summary>
        /// The parts are joined as plain strings; for a domain named Tool.exe the tail of the path
        /// reads Tool_assemblies.txt.
        /// </summary>
        private string GetNeededAssembliesFile()
        {
            return Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + AppDomain.CurrentDomain.FriendlyName.Replace(".exe", "") + "_assemblies.txt";
        }

        private void PopulateTypesDictionary(bool partial)
        {
            if (types == null)
            {
                types = new Dictionary<string, Type>();
                xmlObjectTypes = new Dictionary<string, Type>();
                foreach (Assembly assembly in GetAssemblies(partial))
                {
                    // GetTypes throws when some types of an assembly cannot load; the catch then
                    // skips that whole assembly.
                    try
                    {
                        Type[] metypeen = assembly.GetTypes();
                        if (metypeen.Length > 0)
                        {
                            foreach (Type type in metypeen)
                            {
                                if (!types.ContainsKey(type.FullName))
                                {
                                    types.Add(type.FullName, type);
                                    if (type.IsDefined(typeof(XmlObjectType), false))
                                    {
                                        // Dictionary.Add throws on a name used twice, as does the
                                        // old-name loop below; the catch then ends the scan of
                                        // this assembly.
                                        xmlObjectTypes.Add(((XmlObjectType)(type.GetCustomAttributes(typeof(XmlObjectType), false)[0])).ObjectType, type);
                                    }
                                    if (type.IsDefined(typeof(XmlOldNameAttribute), false))
                                    {
                                        XmlOldNameAttribute oldNames = (XmlOldNameAttribute)(type.GetCustomAttributes(typeof(XmlOldNameAttribute), false)[0]);
                                        foreach (string oldName in oldNames.OldNames)
                                        {
                                            xmlObjectTypes.Add(oldName, type);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch // no types in this assembly
                    {
                    }
                }
            }
        }


        #endregion
    }
}
