using System;
using System.IO;
using System.Xml.Serialization;

namespace PelvoZa.libPrint.KML
{
    public static class KMLSerialFunctions
    {
        // Reads KML text (root element 'kml', no namespace) into the kml object classes.
        public static kml DeserializeKML(string kmlText)
        {
            // Malformed XML or a different root element makes Deserialize throw
            // InvalidOperationException.
            XmlSerializer serializer = new XmlSerializer(typeof(kml));
            using (StringReader reader = new StringReader(kmlText))
            {
                return (kml)serializer.Deserialize(reader);
            }
        }
    }
}
