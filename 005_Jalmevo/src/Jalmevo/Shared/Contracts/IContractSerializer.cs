/*
 * Declares turning a contract of any type into bytes and back.
 */
namespace Jalmevo.Shared.Contracts
{
    public interface IContractSerializer
    {
        byte[] Serialize<T>(T contract);

        T Deserialize<T>(byte[] serializedContract);
    }
}
