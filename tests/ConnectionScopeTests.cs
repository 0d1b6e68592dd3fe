/*
 * Tests ambient connection scopes against the local stub server. Both scope-based tests call
 * StartServer to point the "CS" and "OtherCS" connection strings at that server, so connections
 * can open. Dalc exposes the protected Connection that BaseDALC takes from the current scope or
 * from a scope it is given.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using Jalmevo.Shared.ConnectionScope;
using RalleTro.WELTERIX.Common.DALC;
using SqlServer;
using Xunit;

namespace Tests
{
    public class ConnectionScopeTests
    {
        private class Dalc : BaseDALC
        {
            public Dalc()
            {
            }

            public Dalc(IConnectionScope scope) : base(scope)
            {
            }

            public SqlConnection GetConnection()
            {
                return Connection;
            }
        }

        private static Server StartServer()
        {
            var server = new Server();
            // Both names must exist in the test configuration, because the indexer gives null for
            // an unknown name.
            ConfigurationManager.ConnectionStrings["CS"].ConnectionString = server.ConnectionString;
            ConfigurationManager.ConnectionStrings["OtherCS"].ConnectionString = server.ConnectionString;
            return server;
        }

        [Fact]
        public void NestedScopesShareOneConnectionPerName()
        {
            using (StartServer())
            {
                SqlConnection shared;
                using (var outer = new SimpleConnectionScope())
                {
                    shared = new Dalc().GetConnection();
                    using (var inner = new SimpleConnectionScope())
                    {
                        Assert.Same(inner, ConnectionScopeBase.Current);
                        // An inner scope of the same default name reuses the outer scope's
                        // connection instead of opening another.
                        Assert.Same(shared, new Dalc().GetConnection());
                        using (new SimpleConnectionScope("OtherCS"))
                        {
                            // A scope for another name gets its own connection, even though both
                            // strings point at the same server.
                            Assert.NotSame(shared, new Dalc().GetConnection());
                        }
                        ConnectionScopeBase elsewhere = inner;
                        // elsewhere starts as inner, so the later null proves the new thread saw
                        // no current scope. Scopes are kept per thread.
                        var thread = new Thread(() => elsewhere = ConnectionScopeBase.Current);
                        thread.Start();
                        thread.Join();
                        Assert.Null(elsewhere);
                    }
                    Assert.Same(outer, ConnectionScopeBase.Current);
                    // Leaving the inner scope leaves the shared connection open; it is closed only
                    // when the outer scope ends.
                    Assert.Equal(ConnectionState.Open, shared.State);
                }
                Assert.Null(ConnectionScopeBase.Current);
                Assert.Equal(ConnectionState.Closed, shared.State);
            }
        }

        [Fact]
        public void DalcTakesConnectionOfScope()
        {
            using (var server = StartServer())
            {
                // Without any scope, Connection throws InvalidOperationException with this
                // message.
                Assert.Equal("No connection scope found.", Assert.Throws<InvalidOperationException>(() => new Dalc().GetConnection()).Message);
                using (var scope = new SimpleConnectionScope())
                {
                    Assert.Same(scope.Connection, new Dalc().GetConnection());
                    using (var connection = new SqlConnection(server.ConnectionString))
                    {
                        connection.Open();
                        // The Dalc given an AdhocConnectionScope over the caller's opened
                        // connection uses that connection, not the one of the ambient scope.
                        Assert.Same(connection, new Dalc(new AdhocConnectionScope(connection)).GetConnection());
                    }
                }
            }
        }
    }
}
