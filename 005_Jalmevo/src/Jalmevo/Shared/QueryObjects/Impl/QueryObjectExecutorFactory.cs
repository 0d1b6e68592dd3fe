/*
 * Creates SQL Server query executors, passing the given connection provider to a new
 * SqlServerExecutor on every call.
 */
using Jalmevo.Shared.QueryObjects.Interfaces;

namespace Jalmevo.Shared.QueryObjects.Impl
{
    internal class QueryObjectExecutorFactory : IQueryObjectExecutorFactory
    {
        public IDbQueryExecutor CreateSqlServerExecutor(ISqlConnectionProvider sqlConnectionProvider)
        {
            return new SqlServerExecutor(sqlConnectionProvider);
        }
    }
}
