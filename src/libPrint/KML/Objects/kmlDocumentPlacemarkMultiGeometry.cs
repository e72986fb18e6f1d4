using System;
using System.Xml.Serialization;

namespace PelvoZa.libPrint.KML
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class kmlDocumentPlacemarkMultiGeometry
    {

        private kmlDocumentPlacemarkMultiGeometryPolygon[] PolygonField;

        [System.Xml.Serialization.XmlElementAttribute("Polygon", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public kmlDocumentPlacemarkMultiGeometryPolygon[] Polygon
        {
            get
            {
                return this.PolygonField;
            }
            set
            {
                this.PolygonField = value;
            }
        }
    }
}
