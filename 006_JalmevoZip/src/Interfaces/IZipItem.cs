using System.IO;

namespace Jalmevo.Zip.Interfaces
{
    public interface IZipItem
    {
        /// <summary>
        /// Наименование файла внутри Zip-архива.
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Извлечь файл в представлении массива байт
        /// </summary>
        byte[] ExtractToBytes ();

        /// <summary>
        /// Извлечь файл в поток.
        /// </summary>
        void Extract (Stream stream);

        /// <summary>
        /// Атрибуты файла в Zip-архиве.
        /// </summary>
        FileAttributes Attributes { get; }
    }
}
