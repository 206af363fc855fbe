using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Quarovan.MacroStability.Reliability.Io.XmlOutput
{
    [GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class VersionInfoType
    {

        private int fileVersionField;

        private string assemblyNameField;

        private string assemblyVersionField;

        [XmlAttributeAttribute()]
        public int FileVersion
        {
            get { return this.fileVersionField; }
            set { this.fileVersionField = value; }
        }

        [XmlAttributeAttribute()]
        public string AssemblyName
        {
            get { return this.assemblyNameField; }
            set { this.assemblyNameField = value; }
        }

        [XmlAttributeAttribute()]
        public string AssemblyVersion
        {
            get { return this.assemblyVersionField; }
            set { this.assemblyVersionField = value; }
        }
    }
}
