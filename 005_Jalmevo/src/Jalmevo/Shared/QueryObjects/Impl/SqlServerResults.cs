/*
 * Adapts a SqlDataReader to the query results interface, forwarding row movement, result set
 * switching, field access and affected row count to the reader, which it never closes.
 */
using System.Data.SqlClient;
using Jalmevo.Shared.QueryObjects.Interfaces;

namespace Jalmevo.Shared.QueryObjects.Impl
{
    internal class SqlServerResults : IDbQueryExecutorResults
    {
        private readonly SqlDataReader _reader;

        public SqlServerResults(SqlDataReader reader)
        {
            _reader = reader;
        }

        public bool MoveNext()
        {
            return _reader.Read();
        }

        public bool NextResult()
        {
            return _reader.NextResult();
        }

        /// <summary>
        /// Name lookup follows SqlDataReader rules, so an unknown field name throws
        /// IndexOutOfRangeException.
        /// </summary>
        public object this[string fieldName] { get { return _reader[fieldName]; } }

        public object this[int fieldIndex] { get { return _reader[fieldIndex]; } }

        public int RecordsAffected { get { return _reader.RecordsAffected; } }
    }
}
