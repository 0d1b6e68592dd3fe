/*
 * Turns each creation request into a call to the matching ZipFile constructor, so callers get an
 * IZipFile without knowing the implementation type. The signature check is handed to the shared
 * ZipHelper instance. Overloads without an encoding pick up ZipFile's default code page.
 */
using System.IO;
using System.Text;
using Jalmevo.Zip.Interfaces;

namespace Jalmevo.Zip.Impl
{
    /// <summary>
    /// Фабрика для создания и обработки zip-файлов и zip-архивов.
    /// </summary>
    internal class ZipFacade : IZipFacade
    {
        #region IZipFacade members

        /// <see cref="IZipFacade.Create(string,Encoding)"/>
        public IZipFile Create (string fileName, Encoding encoding)
        {
            return new ZipFile(fileName, encoding);
        }

        /// <see cref="IZipFacade.Create(Stream,Encoding)"/>
        public IZipFile Create (Stream fileStream, Encoding encoding)
        {
            return new ZipFile(fileStream, encoding);
        }

        /// <see cref="IZipFacade.Create(byte[], Encoding)"/>
        public IZipFile Create (byte[] fileContent, Encoding encoding)
        {
            // The byte array is read through a memory stream that the returned object keeps and
            // releases only on Dispose.
            return new ZipFile(fileContent, encoding);
        }

        /// <see cref="IZipFacade.Create(Encoding)"/>
        public IZipFile Create (Encoding encoding)
        {
            // Builds an empty archive and reads nothing.
            return new ZipFile(encoding);
        }

        /// <see cref="IZipFacade.Create()"/>
        public IZipFile Create ()
        {
            return new ZipFile();
        }

        /// <see cref="IZipFacade.Create(byte[])"/>
        public IZipFile Create (byte[] fileContent)
        {
            return new ZipFile(fileContent);
        }

        /// <see cref="IZipFacade.Create(Stream)"/>
        public IZipFile Create (Stream fileStream)
        {
            // The caller's stream is read in place, so it must stay open while the archive is
            // used.
            return new ZipFile(fileStream);
        }

        /// <see cref="IZipFacade.IsZipFile"/>
        public bool IsZipFile (byte[] fileContent)
        {
            // Only the first two bytes are compared, so true does not promise the rest will parse;
            // arrays shorter than two bytes give false.
            return ZipHelper.Instance.IsZipFile(fileContent);
        }

        #endregion
    }
}
