namespace Jalmevo.Shared.AsyncTasks
{
    /// <summary>
    /// Описание отправляемой асинхронной задачи
    /// </summary>
    /// <typeparam name="T">Тип даннх, сериализованных в контракте</typeparam>
    public class AsyncTaskDescription<T>
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="contractName">имя контракта в сервисе задач</param>
        /// <param name="task">сама запрашиваемая задача</param>
        public AsyncTaskDescription(string contractName, T task)
        {
            ContractName = contractName;
            Task = task;
        }

        /// <summary>
        /// Имя контракта в Сервисе Задач
        /// </summary>
        public string ContractName { get; private set; }

        /// <summary>
        /// Конкретная задача, массив байт контракта
        /// </summary>
        public T Task { get; private set; }
    }
}
