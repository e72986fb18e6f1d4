using System;
using System.Xml.Serialization;

namespace PelvoZa.libPrint.KML
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class kmlDocumentPlacemarkMultiGeometryPolygon
    {

        private kmlOuterBoundaryIs outerBoundaryIsField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public kmlOuterBoundaryIs outerBoundaryIs
        {
            get
            {
                return this.outerBoundaryIsField;
            }
            set
            {
                this.outerBoundaryIsField = value;
            }
        }
    }
}
