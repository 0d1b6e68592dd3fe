/*
 * Exposes a SQL Server connection for code that needs one.
 */
using System.Data.SqlClient;

namespace Jalmevo.Shared.QueryObjects.Interfaces
{
    public interface ISqlConnectionProvider
    {
        SqlConnection Connection { get; }
    }
}
