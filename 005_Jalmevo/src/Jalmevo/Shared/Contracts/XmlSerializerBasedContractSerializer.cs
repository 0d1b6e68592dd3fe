/*
 * Serializes contracts to and from bytes with XmlSerializer, building a serializer for T on each
 * call over a memory stream.
 */
using System.IO;
using System.Xml.Serialization;

namespace Jalmevo.Shared.Contracts
{
    public class XmlSerializerBasedContractSerializer : IContractSerializer
    {
        public byte[] Serialize<T>(T contract)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, contract);
                return stream.ToArray();
            }
        }

        public T Deserialize<T>(byte[] serializedContract)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new MemoryStream(serializedContract))
            {
                // The bytes must be XML written for T; malformed input makes XmlSerializer throw
                // InvalidOperationException.
                return (T)serializer.Deserialize(stream);
            }
        }
    }
}
