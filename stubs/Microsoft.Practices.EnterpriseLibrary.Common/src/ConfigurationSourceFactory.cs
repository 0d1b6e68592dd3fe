// Stand-in for ConfigurationSourceFactory of Microsoft Enterprise Library (Microsoft.Practices.EnterpriseLibrary.Common),
// which NuGet does not serve: Create() gives a source that reads the application's config file
// through System.Configuration.ConfigurationManager.
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    /// <summary>
    /// Creates the configuration source of the application.
    /// </summary>
    public static class ConfigurationSourceFactory
    {
        /// <summary>
        /// The source over the application's config file.
        /// </summary>
        public static IConfigurationSource Create()
        {
            return new SystemConfigurationSource();
        }

        private class SystemConfigurationSource : IConfigurationSource
        {
            public object GetSection(string sectionName)
            {
                return ConfigurationManager.GetSection(sectionName);
            }
        }
    }
}
