using System;
using System.Runtime.Serialization;

namespace Jalmevo.Shared.Exceptions
{
    /// <summary>
    /// Базовый класс для исключений, используемый в сервисах "Модуль управления ТТС"
    /// </summary>
    [Serializable]
    public class WelterixException : Exception
    {
        private string _id = Guid.NewGuid().ToString();

        public WelterixException()
        {
        }

        public WelterixException(string message) : base(message)
        {
        }

        public WelterixException(string message, Exception inner) : base(message, inner)
        {
        }

        protected WelterixException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// ИД ошибки для логирования и отображения клиенту
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Является ли данное исключение уже загогированным в журнал событий
        /// </summary>
        public bool IsAlreadyLogged { get; set; }

        /// <summary>
        /// Сообщение в поток вывода асинхронной задачи об этом исключении
        /// Не устанавливается - используется фикисированный текст сообщения "Во время обработки запроса произошла непредвиденная ошибка"
        /// </summary>
        public string CustomMessageForAsyncOutput { get; set; }
    }
}
