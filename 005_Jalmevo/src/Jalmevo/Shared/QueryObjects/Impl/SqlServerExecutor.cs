/*
 * Internal SQL Server implementation of the query executor contract, holding the connection
 * provider passed to its constructor.
 */
using Jalmevo.Shared.QueryObjects.Interfaces;

namespace Jalmevo.Shared.QueryObjects.Impl
{
    internal class SqlServerExecutor : IDbQueryExecutor
    {
        private readonly ISqlConnectionProvider _sqlConnectionProvider;

        public SqlServerExecutor(ISqlConnectionProvider sqlConnectionProvider)
        {
            _sqlConnectionProvider = sqlConnectionProvider;
        }
    }
}
