namespace Jalmevo.Api
{
    /// <summary>
    /// Генератор токенов аутентификации.
    /// </summary>
    public interface ITokenGenerator
    {
        /// <summary>
        ///     Генерирование токена.
        /// </summary>
        /// <returns>
        ///     Сгенерированный токен.
        /// </returns>
        string Generate();
    }
}
