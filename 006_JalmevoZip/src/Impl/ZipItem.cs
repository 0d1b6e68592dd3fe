/*
 * Exposes one archive entry through IZipItem. The name and attributes come straight from the
 * wrapped entry, and its data is extracted either into the caller's stream or into a new byte
 * array.
 */
using System.IO;
using Ionic.Zip;
using Jalmevo.Zip.Interfaces;

namespace Jalmevo.Zip.Impl
{
    internal class ZipItem : IZipItem
    {
        #region Поля

        private readonly ZipEntry _entry;

        #endregion

        #region Конструкторы
        /// <summary>
        /// The entry is stored unchecked, so a null one fails on first member access.
        /// </summary>
        internal ZipItem (ZipEntry entry)
        {
            _entry = entry;
        }

        #endregion

        #region IZipItem members

        /// <see cref="IZipItem.FileName"/>
        public string FileName
        {
            get { return _entry.FileName; }
        }

        /// <see cref="IZipItem.ExtractToBytes"/>
        public byte[] ExtractToBytes ()
        {
            // ToArray copies the bytes before the using block disposes the buffer.
            using (MemoryStream ms = new MemoryStream())
            {
                _entry.Extract(ms);
                return ms.ToArray();
            }
        }

        /// <see cref="IZipItem.Extract(Stream)"/>
        public void Extract (Stream stream)
        {
            _entry.Extract(stream);
        }

        /// <see cref="IZipItem.Attributes"/>
        public FileAttributes Attributes
        {
            get { return _entry.Attributes; }
        }

        #endregion
    }
}
