/*
 * Round-trips a data contract holding a Cyrillic string through two serializers that share one
 * interface, then checks the fixed results of the null serializer.
 */
using System.Runtime.Serialization;
using Jalmevo.Shared.Contracts;
using Xunit;

namespace Tests
{
    public class ContractSerializerTests
    {
        [DataContract]
        public class Contract
        {
            [DataMember]
            public string Name { get; set; }

            [DataMember]
            public int Number { get; set; }
        }

        [Fact]
        public void SerializersRoundTripContract()
        {
            var contract = new Contract { Name = "Задача", Number = 7 };
            // Each serializer must restore both members from its own output, and the Cyrillic name
            // shows that the text encoding survives the trip.
            foreach (IContractSerializer serializer in new IContractSerializer[] { new DataContractBasedContractSerializer(), new XmlSerializerBasedContractSerializer() })
            {
                var back = serializer.Deserialize<Contract>(serializer.Serialize(contract));
                Assert.Equal("Задача", back.Name);
                Assert.Equal(7, back.Number);
            }

            // The null serializer is expected to produce null and to return a NullContract even
            // when given null.
            var nullSerializer = new NullContractSerializer();
            Assert.Null(nullSerializer.Serialize(new NullContract()));
            Assert.IsType<NullContract>(nullSerializer.Deserialize<NullContract>(null));
        }
    }
}
