namespace Jalmevo.Zip.Impl
{
    /// <summary>
    /// Вспомогательный класс. Для работы с файлами.
    /// </summary>
    internal class ZipHelper
    {
        /// <summary>
        /// Проверяет, является ли некоторое содержимое корректным Zip-архивом.
        /// </summary>
        /// <param name="fileContent">Тестируешь содержимое.</param>
        /// <returns>Результат проверки.</returns>
        public bool IsZipFile (byte[] fileContent)
        {
            return fileContent.Length >= 2 && fileContent[0] == 0x50 && fileContent[1] == 0x4B;
        }
        /// <summary>
        /// Конструктор для создания экземпляра класса <see cref="ZipHelper"/>.
        /// </summary>
        private ZipHelper ()
        {            
            
        }
        /// <summary>
        /// Экземпляр синглтона.
        /// </summary>
        public static readonly ZipHelper Instance = new ZipHelper();
    }
}
