/*
 * Extends the stacked connection scope with sharing: scopes on one thread with equal Key values
 * use one open connection through ConnectionSharingManager. The connection is obtained on first
 * access, reserved from the pool or created, opened and added, and disposing the scope releases
 * its reference so the last scope on a key closes it. Subclasses supply the key and the
 * name-to-connection-string lookup.
 */
using System;
using System.Data.SqlClient;

namespace RalleTro.WELTERIX.Common.DALC
{
    public abstract class SharableConnectionScope : ConnectionScopeBase
    {
        /// <summary>
        /// Holds the configuration name CS, not a resolved connection string.
        /// </summary>
        protected static readonly string DefaultConnectionString = DatabaseConfigurationHelper.DefaultConnectionStringName;
        private readonly string _connectionStringName;
        private SqlConnection _connection;

        public abstract SharableConnectionScopeKey Key { get; }
        protected abstract string GetConnectionString(string connectionStringName);

        protected SharableConnectionScope() : this(DefaultConnectionString)
        {
        }

        protected SharableConnectionScope(string connectionStringName)
        {
            if (string.IsNullOrEmpty(connectionStringName))
            {
                throw new ArgumentNullException("connectionStringName");
            }
            _connectionStringName = connectionStringName;
        }

        protected string ConnectionStringName
        {
            get { return _connectionStringName; }
        }

        protected virtual SqlConnection CreateAndOpenConnection(string connectionStringName)
        {
            // Connection string can be either explicit formatted connection string or connection string name to resolve by custom 'GetConnectionString' implementation
            string connectionString = GetConnectionString(connectionStringName);
            // An empty result counts as a subclass error; an Open failure propagates to whoever
            // first reads Connection.
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new InvalidOperationException("Connection string cannot be empty. Incorrect 'GetConnectionString' behaviour");
            }

            var connection = new SqlConnection(connectionString);
            connection.Open();
            return connection;
        }

        public override SqlConnection Connection
        {
            get
            {
                // Cached per scope, so each scope adds exactly one reference to the pool however
                // often Connection is read.
                if (_connection != null)
                {
                    return _connection;
                }
                var key = Key;
                if (ConnectionSharingManager.DoesPoolContainKey(key))
                {
                    _connection = ConnectionSharingManager.Reserve(key);
                }
                else
                {
                    _connection = CreateAndOpenConnection(ConnectionStringName);
                    // PutToPool sets the count to 1 for this first scope; a nested scope with an
                    // equal key then reserves it and raises the count to 2.
                    ConnectionSharingManager.PutToPool(key, _connection);
                }
                return _connection;
            }
        }

        /// <summary>
        /// Releases only when this scope obtained a connection, so an unused scope never lowers
        /// another scope's count; base.Dispose then pops the scope stack.
        /// </summary>
        public override void Dispose()
        {
            if (_connection != null)
            {
                CloseConnectionSilently();
                _connection = null;
            }
            base.Dispose();
        }

        private void CloseConnectionSilently()
        {
            try
            {
                ConnectionSharingManager.Release(Key);
            }
            catch (Exception)
            {
                // Nothing
            }
        }
    }
}
