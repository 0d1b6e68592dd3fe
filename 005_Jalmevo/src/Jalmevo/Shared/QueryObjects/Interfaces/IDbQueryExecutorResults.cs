/*
 * Reads query results row by row and set by set, with fields by name or index.
 */
namespace Jalmevo.Shared.QueryObjects.Interfaces
{
    public interface IDbQueryExecutorResults
    {
        bool MoveNext();

        bool NextResult();

        object this[string fieldName] { get; }

        object this[int fieldIndex] { get; }

        int RecordsAffected { get; }
    }
}
