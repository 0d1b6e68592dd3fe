/*
 * Serializes contracts to and from bytes with DataContractSerializer, building a serializer for T
 * on each call over a memory stream.
 */
using System.IO;
using System.Runtime.Serialization;

namespace Jalmevo.Shared.Contracts
{
    public class DataContractBasedContractSerializer : IContractSerializer
    {
        public byte[] Serialize<T>(T contract)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, contract);
                return stream.ToArray();
            }
        }

        public T Deserialize<T>(byte[] serializedContract)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream(serializedContract))
            {
                // T must match the serialized type or ReadObject fails; a null array throws from
                // the MemoryStream constructor.
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
