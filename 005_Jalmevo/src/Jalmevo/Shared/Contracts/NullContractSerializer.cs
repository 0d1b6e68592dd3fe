/*
 * A no-op serializer: Serialize returns null, and Deserialize ignores the bytes and builds a new T
 * through its parameterless constructor.
 */
using System;

namespace Jalmevo.Shared.Contracts
{
    public class NullContractSerializer : IContractSerializer
    {

        public byte[] Serialize<T>(T contract)
        {
            return null;
        }

        public T Deserialize<T>(byte[] serializedContract)
        {
            return Activator.CreateInstance<T>();
        }
    }
}
