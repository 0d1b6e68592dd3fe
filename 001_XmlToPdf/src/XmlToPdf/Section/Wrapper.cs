/*
 * Boxes one value of type T in a settable reference-type holder.
 */
namespace XmlToPdf.Section
{
    public class Wrapper<T>
    {
        public T Value { get; set; }
    }
}
