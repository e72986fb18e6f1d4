using System;
using System.Xml.Serialization;

namespace PelvoZa.libPrint.KML
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class kmlDocument
    {

        private string nameField;

        private kmlDocumentPlacemark[] PlacemarkField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Placemark", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public kmlDocumentPlacemark[] Placemark
        {
            get
            {
                return this.PlacemarkField;
            }
            set
            {
                this.PlacemarkField = value;
            }
        }
    }
}
