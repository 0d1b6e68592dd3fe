using System;

namespace RalleTro.WELTERIX.CRM.BE
{
    /// <summary>
    /// ЛК Оператора
    /// </summary>
    [Serializable]
    public class Cabinet
    {
        /// <summary>
        /// Конструктор копирования
        /// </summary>
        /// <param name="cabinet"></param>
        public Cabinet(Cabinet cabinet)
        {
            Blocked = cabinet.Blocked;
            CreationDateTime = cabinet.CreationDateTime;
            EdxClientId = cabinet.EdxClientId;
            Id = cabinet.Id;
            Inn = cabinet.Inn;
            Kpp = cabinet.Kpp;
            Name = cabinet.Name;
            PartnerExternalId = cabinet.PartnerExternalId;
        }

        public Cabinet()
        {
        }

        #region Public Properties
        /// <summary>
        /// Идентификатор сущности
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Наименование организации обладателя ЛК
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// ИНН организации обладателя ЛК
        /// </summary>
        public string Inn { get; set; }

        /// <summary>
        /// КПП организации обладателя ЛК
        /// </summary>
        public string Kpp { get; set; }

        /// <summary>
        /// Признак блокировки ЛК
        /// </summary>
        public bool Blocked { get; set; }
        
        /// <summary>
        /// Дата создания сабинета
        /// </summary>
        public DateTime? CreationDateTime { get; set; }

        public string EdxClientId { get; set; }

        /// <summary>
        /// Гуид партнера для корпоративных порталов.
        /// Заполняется что даннной ЮЛ создан партнерский ЛК.
        /// </summary>
        public string PartnerExternalId { get; set;}
        #endregion
    }
}
