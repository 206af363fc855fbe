using System;
using System.Collections.Generic;

namespace Quarovan.Standard.IO
{
    /// <summary></summary>
    public class MappingIsNotCorrectException : Exception
    {
        /// <summary></summary>
        public IEnumerable<string> AttributeNames { get; set;}
        /// <summary></summary>
        public IEnumerable<FieldDefinition> FieldDefinitions { get; set;}
    }
}
