/*
 * Defines database exceptions: a base DatabaseException and three subclasses for a missing
 * connection string, a failed database login and an unspecified SQL error. Each offers the
 * standard exception constructors, and the subclasses fill their default messages from fixed
 * templates. ConnectionStringNotFoundException also has a factory that puts the missing name into
 * its template.
 */
using System;
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace RalleTro.WELTERIX.Common.DALC
{
    /// <summary>
    /// Основа для исключений, связанных с проблемами при работе с базами данных
    /// </summary>
    [Serializable]
    public class DatabaseException : Exception
    {
        /// <summary>
        /// Used only by the parameterless constructor; the other constructors keep the caller's
        /// message as given.
        /// </summary>
        private const string DefaultMessage = "Произошла ошибка при подключении к базе данных";

        #region Constructors

        public DatabaseException() : base(DefaultMessage)
        {
        }

        public DatabaseException(string message) : base(message)
        {
        }

        public DatabaseException(string message, Exception inner) : base(message, inner)
        {
        }

        protected DatabaseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }

    /// <summary>
    /// Исключение, выбрасываемое при отсутствии строки подключения
    /// </summary>
    [Serializable]
    public class ConnectionStringNotFoundException : DatabaseException
    {
        private const string DefaultMessageWith1Param = "Строка подключения к базе данных (параметр {0}) не найдена. Проверьте настройки подключения к базе данных.";

        #region Constructors

        /// <summary>
        /// Always names the default connection string, CS, in its message, whatever name was
        /// actually looked up.
        /// </summary>
        public ConnectionStringNotFoundException()
                : base(string.Format(DefaultMessageWith1Param, DatabaseConfigurationHelper.DefaultConnectionStringName))
        {
        }

        public ConnectionStringNotFoundException(string message) : base(message)
        {
        }

        public ConnectionStringNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ConnectionStringNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        /// <summary>
        /// DatabaseConfigurationHelper uses this factory, passing the name or prefix that failed to
        /// resolve, so the message shows it.
        /// </summary>
        public static ConnectionStringNotFoundException Create(string connectionStringName)
        {
            // Null and empty names both throw ArgumentNullException, so the not-found message
            // never has a blank name.
            if (string.IsNullOrEmpty(connectionStringName))
            {
                throw new ArgumentNullException("connectionStringName");
            }
            return new ConnectionStringNotFoundException(string.Format(DefaultMessageWith1Param, connectionStringName));
        }
    }

    /// <summary>
    /// Исключение, выбрасываемое при неудачной аутентификации на SQL сервере.
    /// Код ошибки: 4060
    /// </summary>
    /// <remarks>
    /// Выбрасывается на серверном уровне.
    /// </remarks>
    [Serializable]
    public class DatabaseLoginFailedNotFoundException : DatabaseException
    {
        /// <summary>
        /// Public constant; this type itself never compares any SqlException number with it.
        /// </summary>
        public const int DatabaseLoginFailedErrorNumber = 4060;
        private const string DefaultMessage = "У вас нет прав на подключение к указанной базе данных. Возможные решения: 1) проверьте настройки сервера баз данных 2) проверьте настройки подключения к базе данных";

        #region Constructors

        /// <summary>
        /// Uses the fixed message that lists two things to check.
        /// </summary>
        public DatabaseLoginFailedNotFoundException() : base(DefaultMessage)
        {
        }

        public DatabaseLoginFailedNotFoundException(string message) : base(message)
        {
        }

        public DatabaseLoginFailedNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }

        protected DatabaseLoginFailedNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }

    /// <summary>
    /// Необъяснимая ошибка базы данных.
    /// </summary>
    [Serializable]
    public class UnspecifiedDatabaseException : DatabaseException
    {
        private const string DefaultMessageWith1Params = "Произошла ошибка при попытке обратиться к базе данных. Подробности: {0}";

        #region Constructors

        /// <summary>
        /// Implicitly chains to the parameterless DatabaseException constructor, so the message is
        /// that base default text, not this type's template.
        /// </summary>
        public UnspecifiedDatabaseException()
        {
        }

        /// <summary>
        /// The SQL error text is placed in the template and the SqlException kept as inner
        /// exception; a null argument throws NullReferenceException while the message is built.
        /// </summary>
        public UnspecifiedDatabaseException(SqlException innerSqlException)
                : base(string.Format(DefaultMessageWith1Params, innerSqlException.Message), innerSqlException)
        {
        }

        public UnspecifiedDatabaseException(string message) : base(message)
        {
        }

        public UnspecifiedDatabaseException(string message, Exception inner) : base(message, inner)
        {
        }

        protected UnspecifiedDatabaseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
