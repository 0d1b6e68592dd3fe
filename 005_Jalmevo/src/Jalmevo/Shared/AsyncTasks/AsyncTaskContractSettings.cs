/*
 * Holds the target host, target application and current application name of an asynchronous task
 * contract as settable properties; AsyncTaskException formats these into its task description.
 */
namespace Jalmevo.Shared.AsyncTasks
{
    /// <summary>
    /// Настройки контракта асинхронной задачи (в терминологии Сервиса Задач)
    /// </summary>
    public class AsyncTaskContractSettings : IAsyncTaskContractSettings
    {
        public AsyncTaskContractSettings()
        {
        }

        /// <summary>
        /// Delegates to the three-argument constructor with a null current application name, so
        /// CurrentAppName stays null unless set later.
        /// </summary>
        public AsyncTaskContractSettings(string appHost, string appName) : this(appHost, appName, null)
        {
        }

        [System.Obsolete("Use IAsyncTaskManager's or MessageAppBasedAsyncTaskDispatcher ApplicationName property instead")]
        public AsyncTaskContractSettings(string appHost, string appName, string currentAppName)
        {
            AppHost = appHost;
            AppName = appName;
            CurrentAppName = currentAppName;
        }

        public string CurrentAppName { get; set; }

        public string AppHost { get; set; }

        public string AppName { get; set; }
    }
}
