/*
 * Resolves type names to Type objects and creates instances of them, keeping all lookup state in
 * static fields shared by every instance. The first build scans only a partial set of assemblies,
 * namely those listed in a per-application file of needed assemblies. The first name that fails to
 * resolve triggers one rebuild over the whole reachable assembly graph and ends partial mode. From
 * then on, each assembly that supplies a resolved type is recorded and saved back to that file.
 * Assembly filtering caches managed and native assembly names in two files in the application data
 * folder so later runs can skip re-inspecting them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.IO;

namespace Quarovan.Standard
{
    /// <summary>
    /// Serves both interfaces; the keyed object methods ignore their key and subType, and the
    /// IDataFactory members accept every registration and do no import work.
    /// </summary>
    internal class DefaultClassFactory : IClassFactory, IDataFactory
    {
        /// <summary>
        /// Assemblies whose types fill the dictionaries; null means GetAssemblies must gather them
        /// again.
        /// </summary>
        private static List<Assembly> assemblies = null;
        /// <summary>
        /// All types from the scanned assemblies keyed by full name; when two assemblies define the
        /// same full name, the first one scanned wins.
        /// </summary>
        private static Dictionary<string, Type> types = null;
        /// <summary>
        /// Names from XmlObjectType and XmlOldNameAttribute mapped to their types; GetObjectType
        /// consults this before the full-name map, so an XML name shadows a CLR name with the same
        /// text.
        /// </summary>
        private static Dictionary<string, Type> xmlObjectTypes = null;
        /// <summary>
        /// Full names of assemblies that supplied resolved types, seeded from the per-application
        /// file; in partial mode these are the only assemblies scanned.
        /// </summary>
        static List<string> neededAssemblies = new List<string>();
        /// <summary>
        /// True until the first lookup miss forces the full scan; while true,
        /// ConsiderNeededAssembly records nothing.
        /// </summary>
        private static bool readPartially = true;

        public DefaultClassFactory()
        {
            // Because the dictionaries are static, only the first instance builds them; later
            // instances find types already set and return at once.
            PopulateTypesDictionary(true);
        }

        public object Create(string typeName)
        {
            // An unresolvable name yields null rather than an exception; only a failed
            // construction throws.
            Type type = GetObjectType(typeName);
            if (type != null)
            {
                return Create(type);
            }
            return null;
        }

        public object CreateArray(Type type, int length)
        {
            object arrayInstance = null;
            try
            {
                // Failures such as a negative length are rethrown as TypeLoadException, so callers
                // see the same exception type as from Create.
                arrayInstance = Array.CreateInstance(type, length);
            }
            catch (Exception e)
            {
                var tle = new TypeLoadException("Error creating type " + type.Name, e);
                throw tle;
            }
            return arrayInstance;
        }

        public object Create(Type type)
        {
            try
            {
                // ClassInstanceFactory gets the first chance; only a null result falls back to
                // Activator, which accepts a parameterless constructor of any visibility.
                var instance = ClassInstanceFactory.CreateInstance(type);
                return
                    instance ??
                    Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                                             null, new object[] { }, null);
            }
            catch (Exception e)
            {
                var tle = new TypeLoadException("Error creating type " + type.Name, e);
                throw tle;
            }
        }

        public Type GetObjectType(string name)
        {
            Type type;
            // Lookup order is XML names, then CLR full names, then Type.GetType, which without an
            // assembly-qualified name searches only the calling assembly and the core library.
            if (xmlObjectTypes.ContainsKey(name))
            {
                type = xmlObjectTypes[name];
                ConsiderNeededAssembly(type);

                return type;
            }

            if (types.ContainsKey(name))
            {
                type = types[name];
                ConsiderNeededAssembly(type);

                return type;
            }

            var otherType = Type.GetType(name, false);
            if (otherType == null)
            {
                // On the first miss in partial mode, it drops the partial dictionaries, scans the
                // full assembly graph, and leaves partial mode before retrying. The retry cannot
                // repeat this step because readPartially is already false, and it now records the
                // assembly of whatever it finds.
                if (readPartially)
                {
                    types = null;
                    assemblies = null;
                    PopulateTypesDictionary(false);
                    readPartially = false;
                    return GetObjectType(name);
                }
            }
            
            // Null here means the name was not found even after the full scan, or the full scan
            // had already happened.
            return otherType;
        }

        public object GetObject(string key, Type type, Enum subType)
        {
            // Both key and subType are ignored, so a new object is made on each call, which needs
            // a public parameterless constructor.
            return Activator.CreateInstance(type);
        }

        public object GetExistingObject(string key, Type type, Enum subType)
        {
            // Never finds an existing object, so GetExistingObject<T> always yields default(T).
            return null;
        }

        public T GetObject<T>(string key, Enum subType)
        {
            object item = GetObject(key, typeof(T), subType);
            // A null or wrongly typed result gives default(T) instead of an invalid cast.
            if (item is T)
            {
                return (T)item;
            }
            return default(T);
        }

        public T GetExistingObject<T>(string key, Enum subType)
        {
            object item = GetExistingObject(key, typeof(T), subType);
            if (item is T)
            {
                return (T)item;
            }
            return default(T);
        }


        //IDataFactory

        public bool ShouldRegister(RegisteredItem registeredItem)
        {
            return true;
        }

        public void ProcessImportedItems(ImporterProgressDelegate progress)
        {
        }

        void ConsiderNeededAssembly(Type type)
        {
            // Each assembly is recorded only once, and only after partial mode ends. Each new
            // entry rewrites the whole file, and any I/O error is swallowed so a lookup never
            // fails because of the disk.
            if (!readPartially && !neededAssemblies.Contains(type.Assembly.FullName))
            {
                neededAssemblies.Add(type.Assembly.FullName);
                try
                {
                    var filename = GetNeededAssembliesFile();
                    if (!filename.Contains(":")) // remote desktop safety check
                    {
                        File.WriteAllLines(filename, neededAssemblies.ToArray());
                    }
                }
                catch
                {
                }
            }
        }

        private bool IsDynamic(Assembly assembly)
        {
            // GetAssemblies runs this before IsNetAssembly, so dynamic assemblies are dropped
            // before their location or modules are inspected.
            return assembly.IsDynamic;
        }

        /// <summary>
        /// Check if an assembly is in fact a .Net assembly
        /// </summary>
        /// <param name="assembly"></param>
        /// <returns>True if the assembly is a .net assembly</returns>
        bool IsNetAssembly(Assembly assembly)
        {
            // The location is lower-cased so the prefix test ignores case; anything under these
            // framework folders counts as managed without its modules being inspected.
            var location = assembly.Location.ToLower();
            if (location.StartsWith(@"c:\windows\microsoft.net\framework") ||
                location.StartsWith(@"c:\windows\microsoft.net\assembly")  ||
                location.StartsWith(@"c:\windows\assembly"))
            {
                return true;
            }
            
            // Every module must not be a 32-bit unmanaged image, must return its types without
            // throwing, and must define at least one type; one failing module rejects the whole
            // assembly.
            foreach (Module module in assembly.GetModules())
            {
                PortableExecutableKinds pek;
                ImageFileMachine machine;
                module.GetPEKind(out pek, out machine);
                if (pek == PortableExecutableKinds.Unmanaged32Bit)
                {
                    return false;
                }
                try
                {
                    if (module.GetTypes().Length == 0)
                    {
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

        void PopulateAssemblies(Assembly startAssembly)
        {
            // Depth-first walk of references into the static list, which must already exist. The
            // Contains check stops cycles and repeats, and a reference that fails to load is
            // skipped together with everything reachable only through it.
            foreach (var assemblyName in startAssembly.GetReferencedAssemblies())
            {
                Assembly loadedAssembly = null;
                try
                {
                    loadedAssembly = Assembly.Load(assemblyName);
                }
                catch
                {
                    // ignored;
                }
                if (loadedAssembly != null && !assemblies.Contains(loadedAssembly))
                {
                    assemblies.Add(loadedAssembly);
                    PopulateAssemblies(loadedAssembly);
                }
            }
        }

        List<Assembly> GetAssemblies(bool partial)
        {
            // Runs only when assemblies is null. The three files seed the local caches, and the
            // needed-assembly names are appended to the static list rather than replacing it.
            if (assemblies == null)
            {
                List<string> knownAssemblies = new List<string>();
                var assemblyFile = GetAssemblyFile();
                if (File.Exists(assemblyFile))
                {
                    knownAssemblies.AddRange(File.ReadAllLines(assemblyFile));
                }
                List<string> knownNativeAssemblies = new List<string>();
                var nativesFile = GetNativesFile();
                if (File.Exists(nativesFile))
                {
                    knownNativeAssemblies.AddRange(File.ReadAllLines(nativesFile));
                }

                var neededAssembliesFile = GetNeededAssembliesFile();
                if (File.Exists(neededAssembliesFile))
                {
                    neededAssemblies.AddRange(File.ReadAllLines(neededAssembliesFile));
                }

                assemblies = new List<Assembly>();
                if (partial)
                {
                    Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();

                    // Iterates over a copy because names that fail to load are removed from the
                    // list inside the loop.
                    foreach (var an in neededAssemblies.ToArray())
                    {
                        try
                        {
                            Assembly assembly = null;
                            foreach (Assembly t in loadedAssemblies)
                            {
                                // Matches on the simple name, meaning the text before the first
                                // comma, so an already loaded assembly of another version is
                                // reused instead of loaded again.
                                if (t.FullName.Split(',')[0] == an.Split(',')[0])
                                {
                                    assembly = t;
                                    break;
                                }
                            }
                            if (assembly == null)
                            {
                                assembly = Assembly.Load(an);
                            }
                            
                            assemblies.Add(assembly);
                        }
                        catch
                        {
                            neededAssemblies.Remove(an);
                        }
                    }
                }
                else
                {
                    // Full mode walks references outward from the entry assembly; when there is
                    // none, every assembly already loaded in the domain seeds the walk.
                    var entryAssembly = Assembly.GetEntryAssembly();

                    if (entryAssembly == null)
                    {
                        var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
                        foreach (var loadedAssembly in loadedAssemblies)
                        {
                            if (!assemblies.Contains(loadedAssembly))
                            {
                                assemblies.Add(loadedAssembly);
                                PopulateAssemblies(loadedAssembly);
                            }
                        }
                    }
                    else
                    {
                        // The entry assembly contains soft references to all loaded assemblies.
                        assemblies.Add(entryAssembly);
                        PopulateAssemblies(entryAssembly);
                    }
                }

                

                // filter out unsuitable assemblies
                bool updatesMade = false;
                // Iterates over a copy because unsuitable assemblies are removed during the loop;
                // each assembly that stays ends up listed in knownAssemblies.
                foreach (Assembly assembly in assemblies.ToArray())
                {
                    // no dynamic assemblies
                    if (IsDynamic(assembly))
                    {
                        assemblies.Remove(assembly);
                        continue;
                    }
                    // no assemblies which are not needed while reading partially.
                    else if (partial && !neededAssemblies.Contains(assembly.FullName))
                    {
                        assemblies.Remove(assembly);
                        continue;
                    }

                    // save some time by not rechecking previously successful or failed assemblies
                    else if (knownAssemblies.Contains(assembly.FullName))
                    {
                        continue;
                    }

                    else if (knownNativeAssemblies.Contains(assembly.FullName))
                    {
                        // Names cached as native are re-inspected on every build and promoted to
                        // the managed list if they now pass.
                        var isNetAssembly2 = IsNetAssembly(assembly);
                        if (isNetAssembly2)
                        {
                            knownAssemblies.Add(assembly.FullName);
                            knownNativeAssemblies.Remove(assembly.FullName);
                            updatesMade = true;
                        }
                        else
                        {
                            assemblies.Remove(assembly);
                        }
                        continue;
                    }

                    // Assemblies in neither cache are inspected once, and the verdict is cached
                    // for later runs.
                    var isNetAssembly = IsNetAssembly(assembly);
                    if (isNetAssembly)
                    {
                        knownAssemblies.Add(assembly.FullName);
                        updatesMade = true;
                    }
                    else
                    {
                        if (!knownNativeAssemblies.Contains(assembly.FullName))
                        {
                            knownNativeAssemblies.Add(assembly.FullName);
                            updatesMade = true;
                        }
                        assemblies.Remove(assembly);
                    }
                }

                // Both cache files are rewritten only when a verdict changed, and write failures
                // are ignored.
                if (updatesMade)
                {
                    try
                    {
                        File.WriteAllLines(assemblyFile, knownAssemblies.ToArray());
                        File.WriteAllLines(nativesFile, knownNativeAssemblies.ToArray());
                    }
                    catch
                    {
                    }
                }
            }
            return assemblies;
        }

        private string GetAssemblyFile()
        {
            // Both cache files sit directly in the user's application data folder and are shared
            // by every application using this factory.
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
            // Named after the app domain; for example, a domain named App.exe gives
            // App_assemblies.txt.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                   AppDomain.CurrentDomain.FriendlyName.Replace(".exe", "") + "_assemblies.txt");
        }


        void PopulateTypesDictionary(bool partial)
        {
            // Does nothing while types is set; GetObjectType nulls types to force a rebuild.
            if (types == null)
            {
                types = new Dictionary<string, Type>();
                xmlObjectTypes = new Dictionary<string, Type>();

                foreach (var assembly in GetAssemblies(partial))
                {
	                try
	                {
						// The catch covers a whole assembly. If GetTypes throws, none of its types
						// are added. A duplicate XML name also throws from Add and skips the
						// assembly's remaining types, for example when two types declare the same
						// XmlObjectType name.
						var typeArr = assembly.GetTypes();
						if (typeArr.Length > 0)
						{
			                foreach (Type type in typeArr)
			                {
				                if (!types.ContainsKey(type.FullName))
				                {
					                types.Add(type.FullName, type);

					                if (type.IsDefined(typeof (XmlObjectType), false))
					                {
						                xmlObjectTypes.Add(((XmlObjectType) type.GetCustomAttributes(typeof (XmlObjectType), false)[0]).ObjectType, type);
					                }
					                if (type.IsDefined(typeof(XmlOldNameAttribute), false))
					                {
						                var attrib = (XmlOldNameAttribute) type.GetCustomAttributes(typeof (XmlOldNameAttribute), false)[0];
						                foreach (var oldname in attrib.OldNames)
						                {
											xmlObjectTypes.Add(oldname, type);							
						                }
					                }
				                }
			                }
						}
	                }
	                catch
	                {
						
	                }
                }
            }
        }
    }
}
