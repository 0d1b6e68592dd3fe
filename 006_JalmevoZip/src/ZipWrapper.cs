using Jalmevo.Zip.Impl;
using Jalmevo.Zip.Interfaces;

namespace Jalmevo.Zip
{
    /// <summary>
    /// Обертка над бибилиотекой для работы с zip-архивами.
    /// </summary>
    public static class ZipWrapper
    {
        #region Свойства
        public static IZipFacade F
        {
            get { return _defaultFacade; }
            internal set { _defaultFacade = value; }
        }

        #endregion

        #region Поля
        /// <summary>
        /// Экземпляр фабрики по умолчанию.
        /// </summary>
        private static IZipFacade _defaultFacade = new ZipFacade();

        #endregion
    }
}
