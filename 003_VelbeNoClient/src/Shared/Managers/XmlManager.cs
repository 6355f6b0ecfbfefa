/*
 * Converts between XML text and objects of type T with XmlSerializer, using a MemoryStream as the
 * buffer in both directions.
 */
using System.IO;
using System.Xml.Serialization;
namespace VelbeNo.Client.Shared.Managers
{
    public class XmlManager
    {
        public static T Deserialize<T>(string xmlString)
        {
            MemoryStream memoryStream = new MemoryStream();
            StreamWriter writer = new StreamWriter(memoryStream);
            writer.Write(xmlString);
            // Flush pushes the buffered text into the stream and Position 0 rewinds it; without
            // either the serializer would find no input.
            writer.Flush();
            memoryStream.Position = 0;

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            return (T)xmlSerializer.Deserialize(memoryStream);
        }

        public static string Serialize<T>(object myObject)
        {
            MemoryStream memoryStream = new MemoryStream();
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

            // The cast throws InvalidCastException if myObject is not a T.
            xmlSerializer.Serialize(memoryStream, (T)myObject);
            memoryStream.Position = 0;
            return new StreamReader(memoryStream).ReadToEnd();
        }
    }
}
