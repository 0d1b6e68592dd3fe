/*
 * Defines an exception for asynchronous task failures that carries the contract settings of the
 * task it concerns and can render them as a one-line destination and origin text.
 */
using System;
using System.Runtime.Serialization;

namespace Jalmevo.Shared.AsyncTasks
{
    /// <summary>
    /// Арсенал базовых исключений для внешних контрактов
    /// </summary>
    [Serializable]
    public class AsyncTaskException : Exception
    {
        /// <summary>
        /// Настройки задачи контракта сервиса задач
        /// </summary>
        public IAsyncTaskContractSettings TaskSettings { get; private set; }

        /// <summary>
        /// Текстовое описание когда, куда и откуда была отправлена задача
        /// </summary>
        public string TaskDescription
        {
            get
            {
                if (TaskSettings == null)
                {
                    return null;
                }
                else
                {
                    // With host h1, app A and current app B the text is "To=h1;ToApp=A;From=B"; a
                    // null member gives an empty segment.
                    return string.Format("To={0};ToApp={1};From={2}", TaskSettings.AppHost, TaskSettings.AppName, TaskSettings.CurrentAppName);
                }
            }
        }

        public AsyncTaskException(string message, IAsyncTaskContractSettings asyncTaskContractSettings) : base(message)
        {
            TaskSettings = asyncTaskContractSettings;
        }

        public AsyncTaskException(string message, IAsyncTaskContractSettings asyncTaskContractSettings, Exception inner) : base(message, inner)
        {
            TaskSettings = asyncTaskContractSettings;
        }

        /// <summary>
        /// Restores only base Exception state; TaskSettings is not read here, so it stays null and
        /// TaskDescription returns null after deserialization.
        /// </summary>
        protected AsyncTaskException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
