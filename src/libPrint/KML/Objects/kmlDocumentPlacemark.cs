using System;
using System.Xml.Serialization;

namespace PelvoZa.libPrint.KML
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class kmlDocumentPlacemark
    {

        private string nameField;

        private kmlDocumentPlacemarkStyle[] StyleField;

        private kmlDocumentPlacemarkMultiGeometry[] MultiGeometryField;

        private kmlDocumentPlacemarkPolygon[] PolygonField;

        private kmlDocumentPlacemarkExtendedData ExtendedDataField;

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

        [System.Xml.Serialization.XmlElementAttribute("Style", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public kmlDocumentPlacemarkStyle[] Style
        {
            get
            {
                return this.StyleField;
            }
            set
            {
                this.StyleField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("MultiGeometry", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public kmlDocumentPlacemarkMultiGeometry[] MultiGeometry
        {
            get
            {
                return this.MultiGeometryField;
            }
            set
            {
                this.MultiGeometryField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Polygon", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public kmlDocumentPlacemarkPolygon[] Polygon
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

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public kmlDocumentPlacemarkExtendedData ExtendedData
        {
            get
            {
                return this.ExtendedDataField;
            }
            set
            {
                this.ExtendedDataField = value;
            }
        }
    }
}
