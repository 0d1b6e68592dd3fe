namespace RalleTro.WELTERIX.Common.Interfaces
{
    /// <summary>
    /// Провайдер системных настроек
    /// </summary>
    public interface ICommonApplicationSettingsProvider
    {
        /// <summary>
        /// Получить значение настройки
        /// </summary>
        /// <typeparam name="T">Тип настройки</typeparam>
        /// <param name="settingKey">Настройка</param>
        /// <param name="defaultValue">Значение по умолчанию</param>
        /// <returns>Значение настройки</returns>
        T GetSettingByKey<T>(string settingKey, T defaultValue = default(T));
    }
}
