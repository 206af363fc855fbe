/*
 * Reads and writes objects as XML with XmlSerializer. The type given at construction drives
 * deserialization, either from an embedded assembly resource or from a file path. Writing instead
 * serializes by the object's own runtime type into a UTF-8 file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;

namespace Quarovan.Standard.IO.Xml
{
    class XMLReaderWriter
    {
        /// <summary>
        /// Only the two Read overloads use this type; Write builds its serializer from the written
        /// object's runtime type.
        /// </summary>
        private Type type;

        #region Constructor

        public XMLReaderWriter(Type type)
        {
            this.type = type;
        }

        #endregion

        #region Public Methods

        public Object Read(Assembly assembly, string target)
        {
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(this.type);
            // GetManifestResourceStream returns null when no resource has that name, so a missing
            // resource yields null rather than an exception.
            Stream stream = assembly.GetManifestResourceStream(target);
            if (stream != null)
            {
                return serializer.Deserialize(stream);
            }
            return null;
        }

        public Object Read(string target)
        {
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(this.type);
            // File.OpenRead throws for a missing file instead of returning null, and the using
            // block disposes the stream after deserializing.
            using (Stream stream = File.OpenRead(target))
            {
                if (stream != null)
                {
                    return serializer.Deserialize(stream);
                }
            }
            return null;
        }

        public void Write(Object writeObject, FileInfo file)
        {
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(writeObject.GetType());
            // FileMode.Create replaces the contents of an existing file or creates a new one.
            using (FileStream stream = new FileStream(file.FullName, FileMode.Create))
            {
                // The parameterless UTF8Encoding writes no byte order mark, and closing the writer
                // flushes the text before the stream is disposed.
                TextWriter textWriter = new StreamWriter(stream, new UTF8Encoding());
                serializer.Serialize(textWriter, writeObject);
                textWriter.Close();
            }
        }

        #endregion
    }
}
