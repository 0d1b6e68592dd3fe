using System.IO;
using System.Text;

namespace Jalmevo.Zip.Interfaces
{
    /// <summary>
    /// Фабрика для создания и обработки zip-файлов и zip-архивов.
    /// </summary>
    public interface IZipFacade
    {
        /// <summary>
        /// Создает архив ZipFile из указанного файла.
        /// </summary>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="encoding">Кодировка файла в Zip-архиве.</param>
        /// <returns>Новый объект ZIP-архива.</returns>
        IZipFile Create (string fileName, Encoding encoding);

        /// <summary>
        /// Создает архив ZipFile из указанного файла.
        /// </summary>
        /// <param name="fileStream">Поток, содержащий архив.</param>
        /// <param name="encoding">Кодировка файла в Zip-архиве.</param>
        /// <returns>Новый объект ZIP-архива.</returns>
        IZipFile Create (Stream fileStream, Encoding encoding);

        /// <summary>
        /// Создает архив ZipFile из указанного файла.
        /// </summary>
        /// <param name="fileContent">Содержимое архива.</param>
        /// <param name="encoding">Кодировка файла в Zip-архиве.</param>
        /// <returns>Новый объект ZIP-архива.</returns>
        IZipFile Create (byte[] fileContent, Encoding encoding);

        /// <summary>
        ///  Создает пустой архив ZipFile.
        /// </summary>
        /// <param name="encoding">Кодировка файла в Zip-архиве.</param>
        /// <returns>Новый объект ZIP-архива.</returns>
        IZipFile Create (Encoding encoding);

        /// <summary>
        ///   Создает пустой архив ZipFile.
        /// </summary>
        /// <returns>Новый объект ZIP-архива.</returns>
        IZipFile Create ();

        /// <summary>
        /// Создает архив ZipFile из указанного контента.
        /// </summary>
        /// <param name="fileContent">Содержимое архива.</param>
        /// <returns>Новый объект ZIP-архива.</returns>
        IZipFile Create (byte[] fileContent);

        /// <summary>
        /// Создает архив ZipFile из указанного файла.
        /// </summary>
        /// <param name="fileStream">Поток, содержащий архив.</param>
        /// <returns>Новый объект ZIP-архива.</returns>
        IZipFile Create (Stream fileStream);

        /// <summary>
        /// Проверяет, является ли некоторое содержимое корректным Zip-архивом.
        /// </summary>
        /// <param name="fileContent">Тестируешь содержимое.</param>
        /// <returns>Результат проверки.</returns>
        bool IsZipFile (byte[] fileContent);
    }
}
