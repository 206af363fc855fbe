using System;
using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Type that is returned after validating the input. In case <see cref="IsValid"/> is false, the reason will be provided as part of the <see cref="Messages"/>  
    /// </summary>
    public class ValidationOutput
    {
        /// <summary>
        /// When false, the reasons are in Messages.
        /// </summary>
        public bool IsValid { get; set; }
        /// <summary>
        /// No default is set, so Messages can be null.
        /// </summary>
        public IEnumerable<Message> Messages { get; set; }
    }
}
