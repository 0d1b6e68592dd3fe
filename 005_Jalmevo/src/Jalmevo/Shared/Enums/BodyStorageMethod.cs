/*
 * Lists the storage forms of a message body with fixed numeric values, plus an extension that
 * converts a boxed integral value, such as 1 to CompressedGzip.
 */
namespace Jalmevo.Shared.Enums
{
    public enum BodyStorageMethod
    {
        Raw = 0,
        CompressedGzip = 1,
        CompressedZip = 2
    }

    public static class ObjectToBodyStorageMethod
    {
        public static BodyStorageMethod ToBodyStorageMethod(this object obj)
        {
            return (BodyStorageMethod)System.Enum.ToObject(typeof(BodyStorageMethod), obj);
        }
    }
}
