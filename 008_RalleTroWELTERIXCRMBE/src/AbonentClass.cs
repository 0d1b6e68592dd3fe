/*
 * Subscriber entities: LightAbonent carries identity, login, flags and legal requisites, and
 * Abonent extends it with the agreement number, per-authority operator ids, taxation, blocking,
 * SMTP/POP3 exchange settings, software and partner ownership. Abonent's constructor raises
 * IsFullAbonent, so that flag separates full records from light ones. Blocking is held as an int
 * code in Blocked and read through IsBlocked against the constants of AbonentBlockReason. Apart
 * from these and the nullable LegalFormType adapter for ILightAbonent, the classes are plain
 * properties, many marked with TrackingChanges and a Russian Visible label.
 */
using System;
using RalleTro.WELTERIX.Common.BE;
using RalleTro.WELTERIX.Common;
using RalleTro.WELTERIX.Common.Attributes;
using RalleTro.WELTERIX.TrackingChanges.BE;

namespace RalleTro.WELTERIX.CRM.BE
{
    /// <summary>
    /// Also the base of Abonent, so a LightAbonent reference may hold a full record, in which case
    /// IsFullAbonent reads true.
    /// </summary>
    [Serializable]
    public class LightAbonent
    {
        /// <summary>
        /// Backing field for LegalFormType; it holds the enum's default value until a value is
        /// assigned.
        /// </summary>
        private AbonentLegalFormTypes _legalFormType;

        #region Public Properites

        public virtual Guid Id { get; set; }

        public string PrivateEmail {get; set;}

        public virtual string Login { get; set; }

        public bool IsFullAbonent { get; set; }

        public bool IsTestAbonent { get; set; }

        [TrackingChanges]
        [Visible("Address")]
        public string Address { get; set; }

        public int DbId { get; set; }

        [TrackingChanges]
        [Visible("Наименование организации")]
        public virtual string Name { get; set; }

        [Visible("ИНН")]
        [TrackingChanges]
        public virtual string Inn { get; set; }

        [Visible("КПП")]
        [TrackingChanges]
        public virtual string Kpp { get; set; }

        /// <summary>
        /// Virtual, and the explicit ILightAbonent member in Abonent goes through this property, so
        /// an override also governs reads and writes made through that interface.
        /// </summary>
        [Visible("Правовая форма")]
        [TrackingChanges(typeof(AbonentLegalFormTypes))]
        public virtual AbonentLegalFormTypes LegalFormType
        {
            get { return _legalFormType; }
            set { _legalFormType = value; }
        }

        public string EdxClientId { get; set; }
        #endregion
    }

	[Serializable]
	public class Abonent : LightAbonent, IAbonent, ILightAbonent, IContactAbonent
	{
		private AbonentTaxationTypes _taxationType;

		public Abonent()
		{
			// Every Abonent created by this constructor reports IsFullAbonent = true, while the
			// light base leaves it false.
			IsFullAbonent = true;
		}

		#region Public Properites

		[Visible("Номер договора")]
		[TrackingChanges]
		public virtual string AgreementId { get; set; }

		[Visible("E-Mail")]
		[TrackingChanges]
		public virtual string Email { get; set; }

		/// <summary>
		/// Operator ids are non-nullable Guids, so an authority with no operator assigned reads
		/// Guid.Empty, not null.
		/// </summary>
		[TrackingChanges(typeof(Operator))]
		[Visible("Оператор ИФНС")]
		public virtual Guid OperatorIfnsId { get; set; }

		[TrackingChanges(typeof(Operator))]
		[Visible("Оператор ПФР")]
		public virtual Guid OperatorUpfrId { get; set; }

		[TrackingChanges(typeof(Operator))]
		[Visible("Оператор ФСС")]
		public virtual Guid OperatorFssId { get; set; }

		[TrackingChanges(typeof(Operator))]
		[Visible("Оператор Росстат")]
		public virtual Guid OperatorTogsId { get; set; }

		[Visible("Оператор РосПриродНадзор")]
		[TrackingChanges(typeof(Operator))]
		public virtual Guid OperatorRpnId { get; set; }

		[TrackingChanges]
		[Visible("Комментарий")]
		public virtual string Comment { get; set; }

		/// <summary>
		/// Для обмена с ФНС. Разрешено ли отправлять документы бесплатно через ПАРМ Референта.
		/// </summary>
		[TrackingChanges]
		[Visible("Признак обмена док-в через приложение референта")]
		public bool? IsReferentOnly { get; set; }

		/// <summary>
		/// Начиная с версии 1.9 абоненты
		/// не могут использовать обмен с ФНС немедленно
		/// после регистрации.
		/// </summary>
		[Visible("Признак возможности использования абонентом автопилота")]
		public bool CanUseAutopilot { get; set; }

		[Visible("Режим налогового представителя")]
		[TrackingChanges]
		public virtual bool IsTaxRepresentative { get; set; }

		/// <summary>
		/// Kept as a plain int code, not as an AbonentBlockReason object; 0
		/// (AbonentBlockReason.NotBlocked) means not blocked.
		/// </summary>
		[Visible("Причина блокировки абонента")]
		[TrackingChanges(typeof(AbonentBlockReason))]
		public virtual int Blocked { get; set; }

		/// <summary>
		/// Признак того, находится ли абонент в блокировке.
		/// </summary>
		public bool IsBlocked
		{
			// Only code 0 counts as unblocked: Blocked = 0 gives false, Blocked = 1
			// (AbonentBlockReason.Undefined) gives true, and any other code, say 7, also gives
			// true.
			get { return Blocked != AbonentBlockReason.NotBlocked; }
		}

		/// <summary>
		/// Nullable, so an unknown state (null) can be told apart from false.
		/// </summary>
		public bool? IsBalanceSateOk{get;set;}

		public string TarificationPlan { get; set; }

		[Visible("Система налогообложения")]
		[TrackingChanges(typeof(AbonentTaxationTypes))]
		public virtual AbonentTaxationTypes TaxationType
		{
			get { return _taxationType; }
			set { _taxationType = value; }
		}

		[Visible("Идентификатор в ИФНС")]
		[TrackingChanges]
		public virtual string SysIdentSender { get; set; }

		public virtual string SysIdentRecipient { get; set; }

		[Visible("Регистрационный номер ПФР")]
		[TrackingChanges]
		public string PfrRegNumber { get; set; }

		[Visible("Регистрационный номер ФСС")]
		[TrackingChanges]
		public string FssRegNumber { get; set; }

		[Visible("SMTP сервер")]
		[TrackingChanges]
		public virtual string TrsInteractionSMTPServer { get; set; }

		/// <summary>
		/// Ports are int and read 0 when never set.
		/// </summary>
		[Visible("Порт SMTP сервера")]
		[TrackingChanges]
		public virtual int TrsInteractionSMTPPort { get; set; }

		[Visible("Имя пользователя для SMTP сервера")]
		[TrackingChanges]
		public virtual string TrsInteractionSMTPUsername { get; set; }

		[Visible("Пароль пользователя для SMTP сервера")]
		[TrackingChanges]
		public virtual string TrsInteractionSMTPPassword { get; set; }

		[Visible("POP3 сервер")]
		[TrackingChanges]
		public virtual string TrsInteractionPOP3Server { get; set; }

		[Visible("Порт POP3 сервера")]
		[TrackingChanges]
		public virtual int TrsInteractionPOP3Port { get; set; }

		[Visible("Имя пользователя для POP3 сервера")]
		[TrackingChanges]
		public virtual string TrsInteractionPOP3Username { get; set; }

		[Visible("Пароль пользователя для POP3 сервера")]
		[TrackingChanges]
		public virtual string TrsInteractionPOP3Password { get; set; }

		#endregion Public Properites

		/// <summary>
		/// Explicit ILightAbonent member that exposes the non-nullable LegalFormType as a nullable
		/// value.
		/// </summary>
		AbonentLegalFormTypes? ILightAbonent.LegalFormType
		{
			// Never yields null, since the wrapped property is a non-nullable enum.
			get { return LegalFormType; }
			set
			{
				// Null is ignored rather than clearing the value: if LegalFormType was X and null
				// is assigned through ILightAbonent, it stays X; a non-null value is written
				// through the virtual property.
				if (value.HasValue)
				{
					LegalFormType = value.Value;
				}
			}
		}

		/// <summary>
		/// Тип ПО, с которого был зарегистрирован абонент. 
		/// </summary>
		[Visible("Тип софта")]
		[TrackingChanges(typeof(GenericEntity))]
		public virtual SoftType SoftType { get; set; }

		/// <summary>
		/// Время последней авторизации абонента в ТС.
		/// </summary>
		[Visible("Время последней авторизации")]
		[TrackingChanges(typeof(GenericEntity))]
		public DateTime? LastLogin { get; set; }

		/// <summary>
		/// название софта, по которому зарегистрировался абонент
		/// </summary>
		[Visible("Наименование софта")]
		[TrackingChanges(typeof(GenericEntity))]
		public virtual string SoftTypeName { get; set; }

		public DateTime? CreationDateTime { get; set; }

		/// <summary>
		/// Not nullable, unlike CreationDateTime, so an unset value reads DateTime.MinValue.
		/// </summary>
		public DateTime ChangedDate { get; set; }

		public string CabinetOwner { get; set; }

		public string CabinetName { get; set; }

		public bool IsRoamingAbonent { get; set; }

		public string EdxOperatorId { get; set; }

        public bool IsSelfRegistered { get; set; }

		/// <summary>
		/// Идентификатор партнера, который "владеет" текущим абонентом.
		/// То есть тот, через кого абонент зарегистрировался, и который для него работает.
		/// NULL - если абонент зарегался самостоятельно на сайте, или его создал менеджер.
		/// </summary>
		public Guid? ManagedByPartnerId { get; set; }

		/// <summary>
		/// Идентификатор вышеуказанного партнера во внешней системе.
		/// NULL - если абонент не управляется партнером.
		/// </summary>
		public string PartnerExternalId { get; set; }
	}

    /// <summary>
    /// Block reason record with an id, a description and a Deleted flag; its two constants are the
    /// codes that Abonent.Blocked is compared with.
    /// </summary>
    public class AbonentBlockReason
    {
        public const int NotBlocked = 0;
        public const int Undefined = 1;

        int _id;
        string _description;
        bool _deleted;

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public bool Deleted
        {
            get { return _deleted; }
            set { _deleted = value; }
        }

        public AbonentBlockReason()
        {
        }

        /// <summary>
        /// Leaves Deleted at false.
        /// </summary>
        public AbonentBlockReason(int id, string description)
        {
            ID = id;
            Description = description;
        }
    }
}
