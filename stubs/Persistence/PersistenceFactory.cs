// Stand-in for the stability persistence library: the factory and the archive persister/reader
// that 028 (StixFileWriter) writes .stix files through. A .stix file is a zip archive holding
// one JSON document per section of the data model (info.json, soils.json, ...).
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using Components.Persistence.Stability.Version2.Data;
using DGeoSuite.Components.Persistence;
using Newtonsoft.Json;

namespace DGeoSuite.Components.Persistence
{
    /// <summary>Writes a data model to its target.</summary>
    public interface IPersister : System.IDisposable
    {
        void Persist();
    }

    /// <summary>Reads a data model back from its source.</summary>
    public interface IReader : System.IDisposable
    {
        PersistableDataModel Read();
    }
}

namespace Components.Persistence.Stability.Version2
{
    public class PersistenceFactory
    {
        public IPersister CreateArchivePersister(string path, PersistableDataModel dataModel)
        {
            return new ArchivePersister(path, dataModel);
        }

        public IReader CreateArchiveReader(string path)
        {
            return new ArchivePersister(path, null);
        }

        /// <summary>
        /// Each non-null section (public property) of the data model is one archive entry, named
        /// after the property in lower case. The file is opened and closed within Persist/Read,
        /// so Dispose has nothing left to release.
        /// </summary>
        private sealed class ArchivePersister : IPersister, IReader
        {
            private readonly string path;
            private readonly PersistableDataModel dataModel;

            public ArchivePersister(string path, PersistableDataModel dataModel)
            {
                this.path = path;
                this.dataModel = dataModel;
            }

            public void Persist()
            {
                using (var archive = new ZipArchive(new FileStream(path, FileMode.Create), ZipArchiveMode.Create))
                {
                    foreach (var property in typeof(PersistableDataModel).GetProperties())
                    {
                        var value = property.GetValue(dataModel);
                        if (value == null)
                        {
                            continue;
                        }
                        using (var writer = new StreamWriter(archive.CreateEntry(EntryName(property)).Open(), new UTF8Encoding(false)))
                        {
                            writer.Write(JsonConvert.SerializeObject(value, Formatting.Indented));
                        }
                    }
                }
            }

            public PersistableDataModel Read()
            {
                var model = new PersistableDataModel();
                using (var archive = new ZipArchive(new FileStream(path, FileMode.Open, FileAccess.Read), ZipArchiveMode.Read))
                {
                    foreach (var property in typeof(PersistableDataModel).GetProperties())
                    {
                        var entry = archive.GetEntry(EntryName(property));
                        if (entry == null)
                        {
                            continue;
                        }
                        using (var reader = new StreamReader(entry.Open(), Encoding.UTF8))
                        {
                            property.SetValue(model, JsonConvert.DeserializeObject(reader.ReadToEnd(), property.PropertyType));
                        }
                    }
                }
                return model;
            }

            public void Dispose()
            {
            }

            private static string EntryName(PropertyInfo property)
            {
                return property.Name.ToLowerInvariant() + ".json";
            }
        }
    }
}
