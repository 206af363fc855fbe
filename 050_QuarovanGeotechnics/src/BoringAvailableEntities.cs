namespace Quarovan.Geotechnics
{
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://geotechnics.example/2008/BoringDefinition")]
    public class BoringAvailableEntities {
        [System.Xml.Serialization.XmlElementAttribute("AvailableEntity")]
        public System.Collections.Generic.List<BoringAvailableEntity> AvailableEntity
        {
            get
            {
                return this.availableEntityField;
            }
            set
            {
                this.availableEntityField = value;
            }
        }

        private System.Collections.Generic.List<BoringAvailableEntity> availableEntityField = new System.Collections.Generic.List<BoringAvailableEntity>();
    }
}
