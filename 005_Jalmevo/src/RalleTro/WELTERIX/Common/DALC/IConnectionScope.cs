using System;
using System.Data.SqlClient;

namespace RalleTro.WELTERIX.Common.DALC
{
    /// <summary>
    /// Область видимости подключения к базе данных
    /// </summary>
    public interface IConnectionScope : IDisposable
    {
        /// <summary>
        /// Подключение к базе данных
        /// </summary>
        SqlConnection Connection { get; }
    }
}
