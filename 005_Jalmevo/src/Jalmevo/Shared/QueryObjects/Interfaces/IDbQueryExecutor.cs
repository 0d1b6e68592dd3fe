/*
 * Marker contract for database query executors; it declares no members.
 */
namespace Jalmevo.Shared.QueryObjects.Interfaces
{
    public interface IDbQueryExecutor
    {
    }
}
