namespace Quarovan.Geotechnics
{
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://geotechnics.example/2008/BoringDefinition")]
    public class BoringAvailableEntity {
        
        private BoringEntity valueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BoringEntity Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
