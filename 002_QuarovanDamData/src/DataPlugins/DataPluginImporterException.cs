/*
 * A separate exception type whose three constructors pass an optional message and inner exception
 * unchanged to System.Exception.
 */
using System;

namespace Quarovan.Dam.Data.DataPlugins
{
    public class DataPluginImporterException : System.Exception
    {
        public DataPluginImporterException() { }
        public DataPluginImporterException(string message) : base(message) { }
        public DataPluginImporterException(string message, Exception inner) : base(message, inner) { }
    }
}
