/*
 * Wraps an already open SqlConnection as a connection scope so it can be passed where a scope is
 * needed; unlike ConnectionScopeBase subclasses, it never pushes itself onto the thread's scope
 * stack.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Jalmevo.Shared.QueryObjects.Interfaces;

namespace RalleTro.WELTERIX.Common.DALC
{
    /// <summary>ConnectionScope headless usage</summary>
    /// <remarks>NOTE: Should be used when it is necessary to use ConnectionScope as argument</remarks>
    public class AdhocConnectionScope : IConnectionScope, ISqlConnectionProvider
    {
        private SqlConnection _sqlConnection;

        public AdhocConnectionScope(SqlConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            // Rejecting connections that are not open means Connection never has to open anything.
            if (connection.State != ConnectionState.Open)
            {
                throw new ArgumentOutOfRangeException("connection", string.Format("Недопустимое состояние подключения: {0}", connection.State));
            }
            _sqlConnection = connection;
        }

        public SqlConnection Connection
        {
            get { return _sqlConnection; }
        }

        public void Dispose()
        {
            // Only drops the reference; the connection stays open and remains the caller's to
            // close.
            _sqlConnection = null;
        }
    }
}
