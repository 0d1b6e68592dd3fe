using System.Text;

namespace Jalmevo.WELTERIX.KndVersionIdentification
{
    public static class IdentificationUtils
    {
        /// <summary>
        /// Может ли содержимое быть текстом в кодировке UTF-8 (все последовательности байтов допустимы)
        /// </summary>
        public static bool CanBeUtf8(byte[] content)
        {
            try
            {
                new UTF8Encoding(false, true).GetCharCount(content);
                return true;
            }
            catch (DecoderFallbackException)
            {
                return false;
            }
        }
    }
}
