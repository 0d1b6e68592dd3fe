/*
 * Describes abonents through three nested interfaces. IContactAbonent has only Id and Name.
 * ILightAbonent adds login, contact, tax, software and roaming details. IAbonent adds operator
 * bindings, billing and blocking state, registration numbers and transport-module mail settings.
 * Code that needs little can accept a narrower interface, and any IAbonent still satisfies it. The
 * small enums that follow cover the requisite data source, a partner-cabinet filter operand,
 * fraud-control filter kinds and FNS registration request states; none declares [Flags], and
 * members without explicit values are numbered from zero in declaration order.
 */
using System;
using RalleTro.WELTERIX.Common.BE;

namespace RalleTro.WELTERIX.CRM.BE
{
    /// <summary>
    /// Smallest abonent contract, enough to identify and name a contact.
    /// </summary>
    public interface IContactAbonent
    {
        /// <summary>
        /// Идентификатор абонента (как код в БД)
        /// </summary>
        Guid Id { get; set; }
        /// <summary>
        /// Название абонента
        /// </summary>
        string Name { get; set; }
    }

    /// <summary>
    /// Adds the commonly shown fields; Inn and Kpp here are settable, unlike the read-only pair in
    /// IAbonentShortInfo.
    /// </summary>
    public interface ILightAbonent : IContactAbonent
    {
        string PrivateEmail { get; set; }

        string Login { get; set; }

        bool IsFullAbonent { get; set; }

        bool IsTestAbonent { get; set; }

        string Address { get; set; }

        /// <summary>
        /// Nullable here, so an implementation can report no legal form;
        /// AbonentRequisiteData.LegalFormType is not nullable.
        /// </summary>
        AbonentLegalFormTypes? LegalFormType { get; set; }

        string Inn { get; set; }

        string Kpp { get; set; }

        /// <summary>
        /// Fully qualified because the file imports RalleTro.WELTERIX.Common.BE, not
        /// RalleTro.WELTERIX.Common.
        /// </summary>
        RalleTro.WELTERIX.Common.SoftType SoftType { get; set; }

        /// <summary>
        /// Nullable, so an abonent can have no recorded last login.
        /// </summary>
        DateTime? LastLogin { get; set; }

        string CabinetOwner { get; set; }

        string CabinetName { get; set; }

        /// <summary>
        /// Для Федерального оператора - идентификатор в ЕДО, соответствует операторскому ИНН.
        /// Для оператора с УКЭП - СНИЛС (в формате 12345678910, без разделительных знаков).
        /// Для оператора с ЗУКЭП - его ИНН.
        /// </summary>
        string EdxOperatorId { get; set; }

        /// <summary>
        /// Является ли данный абонент - контрагентом зарубежного оператора
        /// </summary>
        bool IsRoamingAbonent { get; set; }
    }

    /// <summary>
    /// Интерфейс абонента. Описывает его свойства.
    /// </summary>
    /// <remarks>
    /// Наследуется от реального доменного объекта абонента, но позволяет избежать больших наборов свойств объекта
    /// </remarks>
    public interface IAbonent : ILightAbonent
    {
        /// <summary>
        /// Идентификатор договора с ИФНС
        /// </summary>
        string AgreementId { set; get; }

        /// <summary>
        /// Электронный адрес для рассылки пароля
        /// </summary>
        string Email { get; set; }

        /// <summary>
        /// One operator Guid per kind of authority, like the FSS, TOGS and RPN ids below; being
        /// non-nullable, an unset id reads as Guid.Empty.
        /// </summary>
        System.Guid OperatorIfnsId { get; set; }


        System.Guid OperatorUpfrId { get; set; }
        /// <summary>
        /// Идентификатор оператора ФСС
        /// </summary>
        System.Guid OperatorFssId { get; set; }
        /// <summary>
        /// Идентификатор оператора ТОГС
        /// </summary>
        System.Guid OperatorTogsId { get; set; }
        /// <summary>
        /// Идентификатор оператора РПН
        /// </summary>
        System.Guid OperatorRpnId { get; set; }


        /// <summary>
        /// Комментарии
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        /// Только референт
        /// </summary>
        bool? IsReferentOnly { get; set; }

        bool CanUseAutopilot { get; set; }

        bool IsTaxRepresentative { get; set; }

        /// <summary>
        /// Blocked is a settable int while IsBlocked below has only a getter, so implementations
        /// compute IsBlocked; the interface does not say how the two relate.
        /// </summary>
        int Blocked { get; set; }

        bool IsBlocked { get; }

        /// <summary>
        /// Three-valued: true, false or null.
        /// </summary>
        bool? IsBalanceSateOk { get; set; }

        string TarificationPlan { get; set; }

        /// <summary>
        /// Тип налогообложения абонента
        /// </summary>
        RalleTro.WELTERIX.Common.BE.AbonentTaxationTypes TaxationType { get; set; }

        /// <summary>
        /// Идентификатор отправителя. Для фильтра ТРС в данный момент.
        /// </summary>
        string SysIdentSender { get; set; }

        /// <summary>
        /// Идентификатор получателя. Для фильтра ТРС в данный момент.
        /// </summary>
        string SysIdentRecipient { get; set; }

        /// <summary>
        /// Регистрационный номер плательщика страховых взносов
        /// </summary>
        string PfrRegNumber { get; set; }

        /// <summary>
        /// Регистрационный номер страхователя
        /// </summary>
        string FssRegNumber { get; set; }

        /// <summary>
        /// SMTP сервер для транспортного модуля
        /// </summary>
        string TrsInteractionSMTPServer { get; set; }

        /// <summary>
        /// SMTP порт для транспортного модуля
        /// </summary>
        int TrsInteractionSMTPPort { get; set; }

        /// <summary>
        /// Имя пользователя SMTP
        /// </summary>
        string TrsInteractionSMTPUsername { get; set; }

        /// <summary>
        /// Пароль SMTP пользователя
        /// </summary>
        string TrsInteractionSMTPPassword { get; set; }

        /// <summary>
        /// POP3 сервер для транспортного модуля
        /// </summary>
        string TrsInteractionPOP3Server { get; set; }

        /// <summary>
        /// POP3 порт для транспортного модуля
        /// </summary>
        int TrsInteractionPOP3Port { get; set; }

        /// <summary>
        /// Имя пользователя POP3
        /// </summary>
        string TrsInteractionPOP3Username { get; set; }

        /// <summary>
        /// Пароль POP3 пользователя
        /// </summary>
        string TrsInteractionPOP3Password { get; set; }

        /// <summary>
        /// Text form of the software type, held alongside SoftType; nothing here keeps the two in
        /// step.
        /// </summary>
        string SoftTypeName { get; set; }

        /// <summary>
        /// An integer database id, held in addition to the Guid Id.
        /// </summary>
        int DbId { get; set; }

        /// <summary>
        /// ID абонента в ЕДО.
        /// Генерируется по правилу /{OperatorCode}-{Code}, где
        /// {OperatorCode} - Код оператора заданный при его создании;
        /// {Code} - Code из таблицы Abonent, дополненный нулями до 15ти знаков.
        /// </summary>
        string EdxClientId { get; set; }

        /// <summary>
        /// Redeclares the ILightAbonent member with the same signature, hiding it on IAbonent. One
        /// public property in an implementing class satisfies both interfaces. An explicit
        /// implementation would have to implement each interface's member separately.
        /// </summary>
        new bool IsRoamingAbonent { get; set; }

        /// <summary>
        /// Same hiding as IsRoamingAbonent; with an implicit implementation, reading through
        /// IAbonent or ILightAbonent reaches the same property.
        /// </summary>
        new string EdxOperatorId { get; set; }

        /// <summary>
        /// Nullable, so a missing creation time reads as null.
        /// </summary>
        DateTime? CreationDateTime { get; set; }

        /// <summary>
        /// Зарегистрирован из ЛК самостоятельно
        /// </summary>
        bool IsSelfRegistered { get; set; }

        /// <summary>
        /// Nullable Guid, null when no partner id is set.
        /// </summary>
        Guid? ManagedByPartnerId { get; set; }
    }

    /// <summary>
    /// Источник запроса на обработку реквизитов абонента
    /// </summary>
    public enum RequisiteDataSource
    {
        /// <summary>
        /// Источник неизвестен
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Запрос поступил от регистрирующего API
        /// </summary>
        RegistrationApi = 1
    }

    /// <summary>
    /// Варианты использования операнда для фильтра списка контрагентов ЛК партнера
    /// </summary>
    public enum PartnerCabinetListFilterPresetOperand
    {
        /// <summary>
        /// And is zero, so it is the default of an uninitialised
        /// PartnerCabinetListFilterPresetOperand.
        /// </summary>
        And = 0,

        Or = 1
    }

    /// <summary>
    /// Определяет вид фильтра, в результате выполнения которого
    /// блокируется (не дает зарегистрироваться новым абонентам) с указанным ИНН
    /// или из указанного EMail'а
    /// </summary>
    public enum FraudControlType
    {
        /// <summary>
        /// ИНН для саморегистрирующегося абонента
        /// </summary>
        [Common.Attributes.ValueDescription("ИНН для саморегистрирующегося абонента")]
        SelfRegisteredInn,

        /// <summary>
        /// Email для саморегистрирующегося абонента
        /// </summary>
        [Common.Attributes.ValueDescription("Email для саморегистрирующегося абонента")]
        SelfRegistredEmail
    }

    /// <summary>
    /// Implicit values run from 0 to 5 in declaration order, NeededReRegistration = 0 through Error
    /// = 5. So default(FnsRegistrationRequestStatus) is NeededReRegistration, and inserting or
    /// reordering members changes the numbers of those after them.
    /// </summary>
    public enum FnsRegistrationRequestStatus
    {
        /// <summary>
        /// Требуется перерегистрация в исправленном состоянии
        /// </summary>
        NeededReRegistration,
        
        /// <summary>
        /// Не зарегистрирован всегда
        /// </summary>
        NotRegistred,
        
        /// <summary>
        /// Не готов, для перевода в статус - InProcess
        /// </summary>
        NotReady,
        
        /// <summary>
        /// Ожидается регистрация, пакет ушел из таблицы Отправляющих
        /// </summary>
        InProcess,
        
        /// <summary>
        /// Зарегистрирован, получен ответ из входящих документов
        /// </summary>
        Registred,
        
        /// <summary>
        /// ПАКЕТ НЕ УШЕЛ - итоговая ошибка регистрации
        /// </summary>
        Error
    }
}
