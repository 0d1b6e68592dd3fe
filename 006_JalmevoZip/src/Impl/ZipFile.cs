using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;
using Jalmevo.Zip.Interfaces;

namespace Jalmevo.Zip.Impl
{
    /// <summary>
    /// Класс для работы с Zip-архивами. Обертка над библиотекой DotNetZip.
    /// </summary>
    internal class ZipFile : IZipFile
    {
        #region Поля

        /// <summary>
        /// Кодировка файла в Zip-архиве, если она не указана иначе.
        /// </summary>
        private const int DefaultEncodingCodePage = 866;

        /// <summary>
        /// Обертываемый объект.
        /// </summary>
        private Ionic.Zip.ZipFile _zip;

        /// <summary>
        /// Временный поток, который внутренне используется для сохранения архива
        /// при создании его из byte-массива.
        /// </summary>
        private MemoryStream _memoryStream;

        #endregion

        #region Конструкторы

        /// <summary>
        /// Конструктор для создания экземпляра класса <see cref="ZipFile"/>.
        /// </summary>
        /// <param name="encoding">Кодировка файла в Zip-архиве.</param>
        public ZipFile (Encoding encoding)
        {
            _zip = new Ionic.Zip.ZipFile(encoding);
        }

        /// <summary>
        /// Конструктор для создания экземпляра класса <see cref="ZipFile"/>.
        /// </summary>
        /// <param name="fileName">Путь до файла Zip-архива.</param>
        /// <param name="encoding">Кодировка файла в Zip-архиве.</param>
        public ZipFile (string fileName, Encoding encoding)
        {
            _zip = Ionic.Zip.ZipFile.Read(fileName, new ReadOptions {Encoding = encoding});
        }

        /// <summary>
        /// Конструктор для создания экземпляра класса <see cref="ZipFile"/>.
        /// </summary>
        /// <param name="stream">Поток, содержащий Zip-архив.</param>
        /// <param name="encoding">Кодировка файла в Zip-архиве.</param>
        public ZipFile (Stream stream, Encoding encoding)
        {
            _zip = Ionic.Zip.ZipFile.Read(stream, new ReadOptions{Encoding = encoding});
        }

        /// <summary>
        /// Конструктор для создания экземпляра класса <see cref="ZipFile"/>.
        /// </summary>
        /// <param name="fileContent">Содержимое Zip-архива.</param>
        /// <param name="encoding">Кодировка файла в Zip-архиве.</param>
        public ZipFile (byte[] fileContent, Encoding encoding)
        {
            _memoryStream = new MemoryStream(fileContent);
            _zip = Ionic.Zip.ZipFile.Read(_memoryStream, new ReadOptions{Encoding = encoding});
        }

        /// <summary>
        /// Конструктор для создания экземпляра класса <see cref="ZipFile"/>.
        /// </summary>
        public ZipFile () : this(Encoding.GetEncoding(DefaultEncodingCodePage))
        {
        }

        /// <summary>
        /// Конструктор для создания экземпляра класса <see cref="ZipFile"/>.
        /// </summary>
        /// <param name="fileContent">Содержимое Zip-архива.</param>
        public ZipFile (byte[] fileContent) : this(fileContent, Encoding.GetEncoding(DefaultEncodingCodePage))
        {
        }

        /// <summary>
        /// Конструктор для создания экземпляра класса <see cref="ZipFile"/>.
        /// </summary>
        /// <param name="stream">Поток, содержащий Zip-архив.</param>
        public ZipFile (Stream stream) : this(stream, Encoding.GetEncoding(DefaultEncodingCodePage))
        {
        }

        #endregion
        #region IZipFile members

        /// <see cref="IZipFile.CompressionLevel"/>
        public CompressionLevel CompressionLevel
        {
            set { _zip.CompressionLevel = (Ionic.Zlib.CompressionLevel)value; }
        }

        /// <see cref="IZipFile.ContainsItem"/>
        public bool ContainsItem (string fileName)
        {
            fileName = UpdateFileName(fileName);
            return _zip.EntryFileNames.Contains(fileName);
        }

        /// <see cref="IZipFile.AddFile"/>
        public void AddFile (string fileName, Stream stream)
        {
            _zip.AddEntry(fileName, stream);
        }

        /// <see cref="IZipFile.AddFile"/>
        public void AddFile (string fileName, string content)
        {
            _zip.AddEntry(fileName, content);
        }

        /// <see cref="IZipFile.AddFile"/>
        public void AddFile (string fileName, byte[] byteContent)
        {
            _zip.AddEntry(fileName, byteContent);
        }

        /// <see cref="IZipFile.RemoveFile"/>
        public void RemoveFile (string fileName)
        {
            fileName = UpdateFileName(fileName);
            _zip.RemoveEntry(fileName);
        }

        /// <see cref="IZipFile.Save"/>
        public void Save (Stream stream)
        {
            _zip.Save(stream);
        }

        /// <see cref="IZipFile.SaveToBytes"/>
        public byte[] SaveToBytes ()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Save(ms);
                return ms.ToArray();
            }
        }

        /// <see cref="IZipFile.ExtractTo"/>
        public void ExtractTo (string path)
        {
            _zip.ExtractAll(path, ExtractExistingFileAction.OverwriteSilently);
        }

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose ()
        {
            if (_zip == null)
            {
                return;
            }
            _zip.Dispose();
            _zip = null;

            if (_memoryStream != null)
            {
                _memoryStream.Dispose();
                _memoryStream = null;
            }
            
            GC.SuppressFinalize(this);
        }

        /// <see cref="IZipFile.this[string]"/>
        public IZipItem this[string fileName]
        {
            get
            {
                fileName = UpdateFileName(fileName);
                ZipEntry e = _zip[fileName];
                return e != null ? new ZipItem(e) : null;
            }
        }

        /// <see cref="IZipFile.Count"/>
        public int Count
        {
            get { return _zip.Count; }
        }

        /// <see cref="IZipFile.GetEnumerator"/>
        public IEnumerator<IZipItem> GetEnumerator ()
        {
            return new ZipItemEnumerator(_zip.GetEnumerator());
        }

        #endregion
        #region System.Collections.IEnumerable members
        /// <summary> 
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
        {
            return GetEnumerator();
        }

        #endregion

        #region Private members

        /// <summary>
        /// Используется в случае, если какие-то файлы архивов были созданы
        /// с использованием отличной от Encoding кодировки. После пересохранения
        /// некоторые имена могут быть неверны.
        /// 
        /// Например:
        /// 
        ///  AddFile("&lt;некорректное имя&gt;", stream);
        ///  RemoveFile("&lt;корректное имя&gt;");       // исключение
        ///  
        ///  Данный метод исправляет подобные ошибки.
        /// </summary>
        private string UpdateFileName (string fileName)
        {
            if (!_zip.EntryFileNames.Contains(fileName))
            {
                return ConvertStringToDefaultEncodingCodePage(fileName);
            }
            return fileName;
        }

        /// <summary>
        /// Конвертирует строку использования в кодировке по умолчанию.
        /// </summary>
        /// <param name="str">исходна строка.</param>
        /// <returns>Результат конвертации.</returns>
        private static string ConvertStringToDefaultEncodingCodePage (string str)
        {
            var encoding = Encoding.GetEncoding(DefaultEncodingCodePage);
            var bytes = encoding.GetBytes(str);
            return encoding.GetString(bytes);
        }

        #endregion
    }
}
