using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Jalmevo.Zip.Interfaces
{
    /// <summary>
    /// Zip архив.
    /// </summary>
    public interface IZipFile
        : IDisposable, IEnumerable<IZipItem>, IEnumerable
    {
        /// <summary>
        /// Уровень сжатия.
        /// </summary>
        CompressionLevel CompressionLevel { set;  }

        /// <summary>
        /// Индексатор.
        /// </summary>
        /// <param name="fileName">Имя файла в архиве.</param>
        /// <returns>Контейнер для содержимого файла.</returns>
        IZipItem this [string fileName] { get; }

        /// <summary>
        /// Количество файлов в архиве.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Проверяет наличие указанного файла.
        /// </summary>
        /// <param name="fileName">Имя искомого файла.</param>
        /// <returns>true - есть, иначе false.</returns>
        bool ContainsItem (string fileName);

        /// <summary>
        /// Добавляет новый файл в архив.
        /// </summary>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="stream">Поток, содержащий данные о файле.</param>
        void AddFile (string fileName, Stream stream);
        
        /// <summary>
        /// Добавляет новый файл в архив.
        /// </summary>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="content">Содержимое файла в строковом виде.</param>
        void AddFile (string fileName, string content);

        /// <summary>
        /// Добавляет новый файл в архив.
        /// </summary>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="byteContent">Содержимое файла в виде массива байтов.</param>
        void AddFile (string fileName, byte[] byteContent);

        /// <summary>
        /// Удаляет файл из архива.
        /// </summary>
        /// <param name="fileName">Имя файла.</param>
        void RemoveFile (string fileName);
        
        /// <summary>
        /// Сохраняет zip-архив в поток.
        /// </summary>
        /// <param name="stream">Целевой поток.</param>
        void Save (Stream stream);

        /// <summary>
        /// Представляет zip-архив в виде массива байтов.
        /// </summary>
        /// <returns>Zip-архиве в виде массива байтов.</returns>
        byte[] SaveToBytes ();

        /// <summary>
        /// Извлекает все содержимое zip-архива в указанную директорию.
        /// </summary>
        /// <param name="path">Директория для извлечения данных.</param>
        void ExtractTo (string path);
    }
}
