/*
 * Writes a list of objects to a binary file and reads it back. It uses the public read-write
 * properties of type bool, int, float, double, string or IArrayRepresentable that AttributesHelper
 * marks for saving. Serialize first writes a header with the property count and the property
 * names. It then writes one record per object, with the values in header order and no separators.
 * Deserialize reads the header, looks each name up on T, and builds objects from records until the
 * stream ends, so both sides depend on the header order matching the value order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.IO
{
    public class DataSerializer
    {
        /// <summary>
        /// The file is created or overwritten. For a type T with an int Count and a string Name,
        /// the bytes are the int 2, the strings "Count" and "Name", then for each item a 4-byte int
        /// followed by a length-prefixed string. An empty list yields a file that holds only the
        /// header.
        /// </summary>
        public void Serialize<T>(IList<T> list, string fileName) where T : class
        {
            var type = typeof (T);
            // The properties are computed once from T, not from each item's runtime type, so
            // properties that exist only on subclasses are not written.
            var properties = GetProperties(type);

            try
            {
                using (var writer = new BinaryWriter(File.Create(fileName)))
                {
                    writer.Write(properties.Count);
                    for (var i = 0; i < properties.Count; i++)
                    {
                        writer.Write(properties[i].Name);
                    }

                    foreach (T obj in list)
                    {
                        var currentObject = (object) obj;

                        foreach (PropertyInfo property in properties)
                        {
                            if (property.PropertyType == typeof (bool))
                            {
                                writer.Write((bool) property.GetValue(currentObject));
                            }
                            else if (property.PropertyType == typeof (int))
                            {
                                writer.Write((int) property.GetValue(currentObject));
                            }
                            else if (property.PropertyType == typeof (float))
                            {
                                writer.Write((float) property.GetValue(currentObject));
                            }
                            else if (property.PropertyType == typeof (double))
                            {
                                writer.Write((double) property.GetValue(currentObject));
                            }
                            else if (property.PropertyType == typeof (string))
                            {
                                writer.Write((string) property.GetValue(currentObject));
                            }
                            else if (typeof (IArrayRepresentable).IsAssignableFrom(property.PropertyType))
                            {
                                // An array-representable value is written as its element count
                                // followed by each element, and Deserialize reads the elements
                                // back as doubles.
                                var arrayRepresentable = (IArrayRepresentable) property.GetValue(currentObject);
                                var array = arrayRepresentable.GetArray();
                                writer.Write(array.Length);
                                for (var i = 0; i < array.Length; i++)
                                {
                                    writer.Write(array[i]);
                                }
                            }
                        }
                    }
                    writer.Flush();
                }
            }
            catch (Exception exc)
            {
                // Errors are printed to the console and passed on to the caller, so an incomplete
                // file is not taken for a complete one.
                Console.WriteLine("Exception caught in process: {0}", exc);
                throw;
            }
        }

        /// <summary>
        /// Collects the public instance properties that have both a getter and a setter, whose type
        /// is one of the supported types (nullable forms and subclasses included through
        /// TypeSupport.IsOfType), and that AttributesHelper.ShouldSave accepts. The result keeps
        /// the order that reflection returns.
        /// </summary>
        private static List<PropertyInfo> GetProperties(Type type)
        {
            var properties = new List<PropertyInfo>();

            var typeProperties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (var property in typeProperties)
            {
                // Only store properties that can be read and written
                if (!(property.CanRead && property.CanWrite)) continue;

                if (
                    // Only store properties of a certain type
                    TypeSupport.IsOfType(property.PropertyType, typeof(bool), true, true)
                    || TypeSupport.IsOfType(property.PropertyType, typeof(int), true, true)
                    || TypeSupport.IsOfType(property.PropertyType, typeof(float), true, true)
                    || TypeSupport.IsOfType(property.PropertyType, typeof(double), true, true)
                    || TypeSupport.IsOfType(property.PropertyType, typeof(string), true, true)
                    || typeof(IArrayRepresentable).IsAssignableFrom(property.PropertyType))
                {
                    if (AttributesHelper.ShouldSave(property))
                    {
                        properties.Add(property);
                    }
                }
            }

            return properties;
        }

        /// <summary>
        /// T needs a public parameterless constructor for Activator.CreateInstance. Properties are
        /// matched by name through Type.GetProperty, so a file written for one type can be read
        /// into another type with the same property names and types.
        /// </summary>
        public IList<T> Deserialize<T>(string fileName) where T : class
        {
            var list = new List<T>();

            var allProperties = new List<PropertyInfo>();

            using (var reader = new BinaryReader(File.Open(fileName, FileMode.Open)))
            {
                // The length is read once so the loop stops exactly at the end of the file. Each
                // pass reads one whole record, so a file that ends inside a record makes a read
                // throw EndOfStreamException.
                var length = reader.BaseStream.Length;
                reader.BaseStream.Position = 0;

                var numberOfProperties = reader.ReadInt32();
                for (var i = 0; i < numberOfProperties; i++)
                {
                    var propertyName = reader.ReadString();
                    var property = typeof(T).GetProperty(propertyName);
                    allProperties.Add(property);
                }

                while (reader.BaseStream.Position < length)
                {
                    // A fresh object is made for each record, and properties not listed in the
                    // header keep the values its constructor set.
                    var current = Activator.CreateInstance<T>();
                    
                    foreach (var property in allProperties)
                    {
                        if (property.PropertyType == typeof (bool))
                        {
                            property.SetValue(current, reader.ReadBoolean());
                        }
                        else if (property.PropertyType == typeof (int))
                        {
                            property.SetValue(current, reader.ReadInt32());
                        }
                        else if (property.PropertyType == typeof (float))
                        {
                            property.SetValue(current, reader.ReadSingle());
                        }
                        else if (property.PropertyType == typeof (double))
                        {
                            property.SetValue(current, reader.ReadDouble());
                        }
                        else if (property.PropertyType == typeof (string))
                        {
                            property.SetValue(current, reader.ReadString());
                        }
                        else if (typeof (IArrayRepresentable).IsAssignableFrom(property.PropertyType))
                        {
                            // The property's own type is instantiated, so it needs a public
                            // parameterless constructor; the element count read next sets the
                            // array size.
                            var arrayRepresentable = (IArrayRepresentable)Activator.CreateInstance(property.PropertyType);
                            var array = new double[reader.ReadInt32()];
                            for (var i = 0; i < array.Length; i ++)
                            {
                                array[i] = reader.ReadDouble();
                            }
                            arrayRepresentable.SetArray(array);
                            property.SetValue(current, arrayRepresentable);
                        }
                    }

                    list.Add(current);
                }
            }

            return list;
        }
    }
}
