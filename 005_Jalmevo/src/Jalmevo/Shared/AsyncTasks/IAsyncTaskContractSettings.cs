namespace Jalmevo.Shared.AsyncTasks
{
    /// <summary>
    /// Настройки контракта асинхронной задачи (в терминологии Сервиса Задач)
    /// </summary>
    public interface IAsyncTaskContractSettings
    {
        string CurrentAppName { get; }

        string AppHost { get; }

        string AppName { get; }
    }
}
