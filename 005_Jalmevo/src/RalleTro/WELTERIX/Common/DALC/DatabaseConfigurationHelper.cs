/*
 * Reads connection strings from the connectionStrings section of the Enterprise Library
 * configuration source: either one by name, falling back to the default name CS, or all whose
 * names start with a prefix, returned sorted by name. A missing section, name or match raises
 * ConnectionStringNotFoundException.
 */
using System;
using System.Configuration;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace RalleTro.WELTERIX.Common.DALC
{
    public class DatabaseConfigurationHelper
    {
        /// <summary>
        /// Имя строки подключения по умолчанию
        /// </summary>
        public const string DefaultConnectionStringName = "CS";

        internal static string GetConnectionString()
        {
            return GetConnectionString(DefaultConnectionStringName);
        }

        internal static string GetConnectionString(string connectionStringName)
        {
            // A null or empty name falls back to the default rather than failing.
            if (string.IsNullOrEmpty(connectionStringName))
            {
                connectionStringName = DefaultConnectionStringName;
            }

            // A new configuration source is created on every call, so nothing is cached here.
            IConfigurationSource configurationSource = ConfigurationSourceFactory.Create();
            var connections = configurationSource.GetSection("connectionStrings") as ConnectionStringsSection;
            if (connections == null)
            {
                throw ConnectionStringNotFoundException.Create(connectionStringName);
            }

            // The collection indexer returns null for an unknown name, which becomes the not-found
            // exception naming that key.
            ConnectionStringSettings setting = connections.ConnectionStrings[connectionStringName];
            if (setting == null)
            {
                throw ConnectionStringNotFoundException.Create(connectionStringName);
            }

            return setting.ConnectionString;
        }

        /// <summary>
        /// Получить список строк подключения к базам данных из конфига, которые начинаются с prefix (регистр букв имеет значение)
        /// Отсортировано по имени подключения.
        /// </summary>
        /// <param name="connectionStringNamePrefix">Префикс начала имени подключения</param>
        /// <returns>Массив строк подключений</returns>
        public static string[] GetConnectionStringList(string connectionStringNamePrefix)
        {
            if (string.IsNullOrEmpty(connectionStringNamePrefix))
            {
                // Unlike GetConnectionString, an empty prefix is rejected instead of defaulting.
                throw new ArgumentException("Параметр connectionStringNamePrefix не может быть пустым");
            }

            IConfigurationSource configurationSource = ConfigurationSourceFactory.Create();
            var connections = configurationSource.GetSection("connectionStrings") as ConnectionStringsSection;
            if (connections == null)
            {
                throw ConnectionStringNotFoundException.Create(connectionStringNamePrefix);
            }

            // StartsWith is called without a comparison argument, so the match is case sensitive
            // and uses the current culture.
            var selectConnectionStrings = from ConnectionStringSettings connectionStringSettingse in connections.ConnectionStrings
                                          where connectionStringSettingse.Name.StartsWith(connectionStringNamePrefix)
                                          select connectionStringSettingse;

            // Keys are the setting names; with prefix Db and settings Db2 and Db1, the final array
            // holds the Db1 string first, then the Db2 string.
            var connectionStringList = selectConnectionStrings.ToDictionary(connectionStringSettingse => connectionStringSettingse.Name,
                                                                            connectionStringSettingse =>
                                                                            connectionStringSettingse.ConnectionString);

            // No match counts as an error, so callers never receive an empty array.
            if (connectionStringList.Count == 0)
            {
                throw ConnectionStringNotFoundException.Create(connectionStringNamePrefix);
            }

            // сортируем
            return (from kvp in connectionStringList orderby kvp.Key ascending select kvp.Value).ToArray();
        }
    }
}
