using System.Data.SqlClient;

namespace RalleTro.WELTERIX.Common.DALC
{
    /// <summary>
    /// Pairs a pooled connection with its key and a mutable reference count starting at zero, which
    /// ConnectionSharingManager raises on each put or reserve and lowers on each release.
    /// </summary>
    internal class SharableConnectionInfo
    {
        private readonly SharableConnectionScopeKey _key;
        private readonly SqlConnection _connection;
        private int _referenceCount;

        public SharableConnectionInfo(SharableConnectionScopeKey key, SqlConnection connection)
        {
            _key = key;
            _connection = connection;
        }

        public SharableConnectionScopeKey Key
        {
            get { return _key; }
        }

        public SqlConnection Connection
        {
            get { return _connection; }
        }

        public int ReferenceCount
        {
            get { return _referenceCount; }
        }

        /// <summary>
        /// Both counters return the updated value; a new entry reaches 1 on its first AddReference.
        /// </summary>
        public int AddReference()
        {
            return ++_referenceCount;
        }

        public int ReleaseReference()
        {
            return --_referenceCount;
        }
    }
}
