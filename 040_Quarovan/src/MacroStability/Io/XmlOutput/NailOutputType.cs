namespace Quarovan.MacroStability.Io.XmlOutput {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class NailOutputType {
        private int keyField;

        private double normalForceField;

        private double shearForceField;

        private double resistingMomentField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Key {
            get { return this.keyField; }
            set { this.keyField = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double NormalForce {
            get { return this.normalForceField; }
            set { this.normalForceField = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ShearForce {
            get { return this.shearForceField; }
            set { this.shearForceField = value; }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ResistingMoment {
            get { return this.resistingMomentField; }
            set { this.resistingMomentField = value; }
        }
    }
}
