using System;
using System.Xml.Serialization;

namespace PelvoZa.libPrint.KML
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class kmlDocumentPlacemarkExtendedData
    {

        private kmlLatLonAltBox latLonAltBoxField;

        private kmlPoint centerPointField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public kmlLatLonAltBox latLonAltBox
        {
            get
            {
                return this.latLonAltBoxField;
            }
            set
            {
                this.latLonAltBoxField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public kmlPoint centerPoint
        {
            get
            {
                return this.centerPointField;
            }
            set
            {
                this.centerPointField = value;
            }
        }
    }
}
