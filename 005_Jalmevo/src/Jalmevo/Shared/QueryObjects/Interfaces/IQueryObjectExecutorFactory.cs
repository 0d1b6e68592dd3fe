/*
 * Builds a SQL Server query executor from a connection provider.
 */
namespace Jalmevo.Shared.QueryObjects.Interfaces
{
    public interface IQueryObjectExecutorFactory
    {
        IDbQueryExecutor CreateSqlServerExecutor(ISqlConnectionProvider sqlConnectionProvider);
    }
}
