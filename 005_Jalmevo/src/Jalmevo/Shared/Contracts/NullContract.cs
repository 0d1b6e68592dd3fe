using System;
using System.Runtime.Serialization;

namespace Jalmevo.Shared.Contracts
{
    /// <summary>
    /// Null-контракт (с пустым содержимым)
    /// </summary>
    [Serializable]
    [DataContract]
    public class NullContract
    {
    }
}
