namespace RalleTro.WELTERIX.Common.Exceptions
{
    /// <summary>
    /// Причина возникновения ошибки аутентифиакции.
    /// </summary>
    public enum AuthenticationFailReason
    {
        /// <summary>
        ///     Неизвестная причина
        /// </summary>
        Generic,

        /// <summary>
        ///     Абонент заблокирован в системе
        /// </summary>
        AbonentBlocked,

        /// <summary>
        /// Нет необходимых прав
        /// </summary>
        AccessDenied,

        /// <summary>
        ///     Сертификат неизвестен системе
        /// </summary>
        UnknowCertificate,

        /// <summary>
        ///     Незаригистрированный EDX client id
        /// </summary>
        UnknowEdxClientId,

        /// <summary>
        ///     Сертификат не прошел вертификацию
        /// </summary>
        NotActiveCertificate,

        /// <summary>
        ///     Издатель сертификата не является доверенным.
        /// </summary>
        NotTrustedCertificate,

        /// <summary>
        ///     Сертификат отозван.
        /// </summary>
        RevokedCertificate,

        /// <summary>
        ///     Неверный метод аутентификации.
        /// </summary>
        BadMethod,

        /// <summary>
        ///     Невалидный токен.
        /// </summary>
        InvalidToken,

        /// <summary>
        ///     Нельзя однозначно определить владельца.
        /// </summary>
        AmbiguousCertificateOwner,

        /// <summary>
        ///     Неверный логин или/и пароль
        /// </summary>
        BadLoginPassword,
    }
}
