/*
 * Checks that named connection string lists are read from the test configuration, and that an
 * unknown name raises ConnectionStringNotFoundException both directly and through a connection
 * scope.
 */
using RalleTro.WELTERIX.Common.DALC;
using Xunit;

namespace Tests
{
    public class ConnectionStringTests
    {
        [Fact]
        public void ReadsConnectionStringsFromConfig()
        {
            Assert.Equal(new[] { "Data Source=a;Initial Catalog=A", "Data Source=b;Initial Catalog=B" },
                         DatabaseConfigurationHelper.GetConnectionStringList("TestDb"));
            Assert.Throws<ConnectionStringNotFoundException>(() => DatabaseConfigurationHelper.GetConnectionStringList("Missing"));
            // The scope is expected to be built without error for the unknown name; the lookup
            // fails only when Connection is read.
            using (var scope = new SimpleConnectionScope("Missing"))
            {
                Assert.Throws<ConnectionStringNotFoundException>(() => scope.Connection);
            }
        }
    }
}
