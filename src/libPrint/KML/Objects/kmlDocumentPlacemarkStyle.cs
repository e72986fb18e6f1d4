using System;
using System.Xml.Serialization;

namespace PelvoZa.libPrint.KML
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class kmlDocumentPlacemarkStyle
    {

        private kmlDocumentPlacemarkStylePolyStyle[] PolyStyleField;

        [System.Xml.Serialization.XmlElementAttribute("PolyStyle", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public kmlDocumentPlacemarkStylePolyStyle[] PolyStyle
        {
            get
            {
                return this.PolyStyleField;
            }
            set
            {
                this.PolyStyleField = value;
            }
        }
    }
}
