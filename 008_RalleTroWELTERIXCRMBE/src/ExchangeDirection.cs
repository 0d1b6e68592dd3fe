/*
 * Records one abonent's exchange direction with a controlling authority. It holds Guids for the
 * abonent, document type, group and unit, plus a direction type, open and close dates and a
 * registration number. ExchangeDirectionType values are distinct powers of two, so directions
 * combine with bitwise OR and are tested with AND. The two All* members are precomputed
 * combinations of this kind. Both dates are nullable, so an unset date is null rather than
 * DateTime.MinValue.
 */
using System;

namespace RalleTro.WELTERIX.CRM.BE
{
    /// <summary>
    /// типы направлений обмена
    /// </summary>
    public enum ExchangeDirectionType
    {
        /// <summary>
        /// Zero has no bits set, so (value &amp; flag) != 0 is false for every flag; it is also the
        /// value a new ExchangeDirection starts with.
        /// </summary>
        undefined = 0,
        /// <summary>
        /// Combining example: abonentIfns141 | abonentUpfr = 1 + 2 = 3, and (3 &amp; abonentTogs) =
        /// 0 shows abonentTogs is absent.
        /// </summary>
        abonentIfns141 = 1,
        abonentUpfr = 2,
        abonentTogs = 4,
        abonentIfns534 = 8,
        abonentFss = 16,
        /// <summary>
        /// The HTi combination is 1+2+4+8+16 = 31; adding these two bits, 32 + 64, gives the 127 of
        /// AllinJalmevoModel.
        /// </summary>
        abonentIfnsTX = 32,
        abonentIfnsGPR = 64,
        /// <summary>
        /// направления согласно модели работы ПО "ИТС налоговика"
        /// 31
        /// </summary>
        AllAsInHTiModel = abonentIfns141 | abonentUpfr | abonentTogs | abonentIfns534 | abonentFss,
        /// <summary>
        /// Направления по модели работы оператора
        /// 127
        /// </summary>
        AllinJalmevoModel = abonentIfns141 | abonentUpfr | abonentTogs | abonentIfns534 | abonentFss | abonentIfnsTX | abonentIfnsGPR
    }

    /// <summary>
    /// Таблица ExchangeDirection.cs
    /// Направление обмена Абонента с КУ
    /// </summary>
    public class ExchangeDirection
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        public Guid ID { get; set; }
        /// <summary>
        /// Идентификатор Abonent
        /// </summary>
        public Guid AbonentID { get; set; }
        /// <summary>
        /// Идентификатор DocumentType
        /// </summary>
        public Guid DocumentTypeID { get; set; }
        
        /// <summary>
        /// Идентификтор DocumentTypeGroup
        /// </summary>
        public Guid DocumentTypeGroupID { get; set; }

        /// <summary>
        /// Идентификатор Controllingunit
        /// </summary>
        public Guid ControllingUnitID { get; set; }
        
        /// <summary>
        /// Тип направления обмена
        /// </summary>
        public ExchangeDirectionType ExchangeDirectionType { get; set; }
        
        /// <summary>
        /// Дата регистрации на направлении обмена
        /// </summary>
        public DateTime? DateOpen { get; set; }
        
        /// <summary>
        /// Дата снятия с обмена
        /// </summary>
        public DateTime? DateClose { get; set; }
        
        /// <summary>
        /// Рег. номер абонента, присвоенный ему ИФНС, УПФР (регистрационный номер плательщика страховых взносов)
        /// </summary>
        public string RegistrationNumber { get; set; }

        /// <summary>
        /// Указывается, только возможность редактирования настроек подключения
        /// без учета сервисов абонента
        /// </summary>
        public bool IsEditOnly { get; set; }

    }
}
