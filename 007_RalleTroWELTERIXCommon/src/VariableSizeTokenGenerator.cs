/*
 * Builds random tokens of uppercase letters A to Z from a cryptographic random source; Size sets
 * the length, 32 by default and limited to 16 through 256.
 */
namespace RalleTro.WELTERIX.Common
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    using Jalmevo.Api;

    public class VariableSizeTokenGenerator : ITokenGenerator
    {
        private int _size = 32;

        private static readonly RandomNumberGenerator Random = RandomNumberGenerator.Create();

        public string Generate()
        {
            var builder = new StringBuilder();
            var buffer = new byte[1];
            while (builder.Length < Size)
            {
                Random.GetBytes(buffer);
                // Bytes 234 to 255 are skipped because 234 is 9 × 26; keeping them would make A to
                // V likelier than W to Z. For example, byte 233 gives 233 % 26 = 25, which is 'Z'.
                if (buffer[0] >= 234)
                {
                    continue;
                }
                var chr = Convert.ToChar(65 + buffer[0] % 26);
                builder.Append(chr);
            }
            return builder.ToString();
        }

        public int Size
        {
            get { return _size; }
            set
            {
                if (value > 256 || value < 16)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _size = value;
            }
        }
    }
}
