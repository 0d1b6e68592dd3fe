/*
 * Shares connections by connection string name alone: the key has no context, so simple scopes on
 * one thread naming the same configuration entry share a connection, and names resolve through
 * DatabaseConfigurationHelper.
 */
namespace RalleTro.WELTERIX.Common.DALC
{
    public class SimpleConnectionScope : SharableConnectionScope
    {
        private SharableConnectionScopeKey _key;

        public SimpleConnectionScope()
        {
        }

        public SimpleConnectionScope(string connectionStringName) : base(connectionStringName)
        {
        }

        public override SharableConnectionScopeKey Key
        {
            get { return _key ?? (_key = new SharableConnectionScopeKey(ConnectionStringName, null)); }
        }

        protected override string GetConnectionString(string connectionStringName)
        {
            return DatabaseConfigurationHelper.GetConnectionString(connectionStringName);
        }
    }
}
