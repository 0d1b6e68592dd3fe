/*
 * Keeps a per-thread pool of open connections keyed by scope key, counting the scopes that share
 * each one. The first scope puts its connection in with a count of one, later scopes reserve it
 * and add one, and each release subtracts one; at zero the entry is removed and the connection
 * closed and disposed. Since the pool is ThreadStatic, scopes on different threads never share a
 * connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace RalleTro.WELTERIX.Common.DALC
{
    internal static class ConnectionSharingManager
    {
        [ThreadStatic] private static SharableConnectionPool _theSharingPool;

        private static SharableConnectionPool SharingPool
        {
            get { return _theSharingPool ?? (_theSharingPool = new SharableConnectionPool()); }
        }

        public static bool DoesPoolContainKey(SharableConnectionScopeKey key)
        {
            return SharingPool.ContainsKey(key);
        }

        public static void PutToPool(SharableConnectionScopeKey key, SqlConnection connection)
        {
            // Replaces any existing entry for the key; SharableConnectionScope checks
            // DoesPoolContainKey first.
            SharingPool[key] = new SharableConnectionInfo(key, connection);
            SharingPool[key].AddReference();
        }

        public static SqlConnection Reserve(SharableConnectionScopeKey key)
        {
            SharableConnectionInfo connectionInfo;
            if (SharingPool.TryGetValue(key, out connectionInfo))
            {
                connectionInfo.AddReference();
                return connectionInfo.Connection;
            }
            // An unknown key throws rather than creating a connection; creating one is left to the
            // scope.
            throw new ArgumentOutOfRangeException("key", string.Format("Key {0} not found in the internal pool", key));
        }

        public static void Release(SharableConnectionScopeKey key)
        {
            SharableConnectionInfo connectionInfo;
            if (SharingPool.TryGetValue(key, out connectionInfo))
            {
                connectionInfo.ReleaseReference();
                if (connectionInfo.ReferenceCount == 0)
                {
                    SharingPool.Remove(key);
                    // Two scopes on key K give a count of 2; the first release leaves 1, and the
                    // second reaches 0, removes K and closes the connection.
                    CloseConnectionSilently(connectionInfo.Connection);
                }
            }
        }

        /// <summary>
        /// Errors while closing are swallowed, so a release never throws from here.
        /// </summary>
        private static void CloseConnectionSilently(IDbConnection connection)
        {
            try
            {
                if (connection != null)
                {
                    if (connection.State != ConnectionState.Closed)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
