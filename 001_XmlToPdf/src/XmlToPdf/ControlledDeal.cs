using System.Collections.Generic;
using System.Xml.Schema;

namespace XmlToPdf
{
    class ControlledDealFile
    {
        // --- атрибуты ЭС ---
        /// <summary>
        /// Идентификационный номер файла 
        /// </summary>
        public string FileId { get; set; }
        /// <summary>
        /// Сведения о программе, которой сформирован файл
        /// </summary>
        public string Software { get; set; }
        /// <summary>
        /// Формат представления документа в электронном виде / XML 
        /// </summary>
        public string Format { get; set; }
        /// <summary>
        /// Идентификационный номер файла бухгалтерской (финансовой) отчетности 
        /// </summary>
        public string SourceFileId { get; set; }
        /// <summary>
        /// Идентификационный номер первого файла в комплекте документов
        /// </summary>
        public string FirstFileId { get; set; }
        /// <summary>
        /// Количество передаваемых файлов в комплекте документов
        /// </summary>
        public long FileCount { get; set; }
        /// <summary>
        /// Порядковый номер передаваемого файла в комплекте документов
        /// </summary>
        public long FileNumber { get; set; }

        // --- элементы Документ ---
        public ControlledDealDocument Document { get; set; }
    }

    class ControlledDealDocument
    {
        // атрибуты документа
        /// <summary>
        /// Номер формы (КНД)
        /// </summary>
        public string KND { get; set; }
        /// <summary>
        /// Дата формирования документа
        /// </summary>
        public string Date { get; set; }
        /// <summary>
        /// Отчетный год 
        /// </summary>
        public string Year { get; set; }
        /// <summary>
        /// Код налогового органа
        /// </summary>
        public string CodeNO { get; set; }
        /// <summary>
        /// Номер корректировки 
        /// </summary>
        public string CorrNumber { get; set; }
        /// <summary>
        /// Место составления
        /// </summary>
        public string Place { get; set; }
        // дочерние элементы
        /// <summary>
        /// Сведения о плательщике
        /// </summary>
        public ControlledDealPayerDetails Payer { get; set; }
        /// <summary>
        /// Сведения о подписанте документа
        /// </summary>
        public ControlledDealSigner Signer { get; set; }
        /// <summary>
        /// Сведения, составляющие уведомление о контролируемых сделках
        /// </summary>
        public ControlledDealNotification Notification { get; set; }
    }

    class ControlledDealPayerDetails
    {
        // --- атрибуты ---
        /// <summary>
        /// Код по ОКАТО
        /// </summary>
        public string OKATO { get; set; }
        /// <summary>
        /// Код по ОКВЭД
        /// </summary>
        public string OKVED { get; set; }
        /// <summary>
        /// Номер телефона
        /// </summary>
        public string Phone { get; set; }
        /// <summary>
        /// Адрес электронной почты
        /// </summary>
        public string Email { get; set; }

        // --- элементы ---
        /// <summary>
        /// Информация об участнике контролируемой сделки - юридического лица
        /// </summary>
        public ControlledDealULInfo UlInfo { get; set; }
        /// <summary>
        /// Информация об участнике контролируемой сделки - физическом лице
        /// </summary>
        public ControlledDealFLInfo FlInfo { get; set; }
    }

    class ControlledDealULInfo
    {
        // --- атрибуты ---
        /// <summary>
        /// Полное наименование юридического лица
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// ИНН юридического лица
        /// </summary>
        public string INN { get; set; }
        /// <summary>
        /// Код причины постановки на учет (КПП)
        /// код причины постановки на учет российской организации по месту ее нахождения
        ///код причины постановки на учет российского юридического лица, имеющего обособленные
        ///подразделения
        ///код причины постановки на учет правопреемника российского юридического лица, снятого с
        ///учета в налоговом органе
        /// </summary>
        public string KPP { get; set; }

        // --- элементы ---
        /// <summary>
        /// Сведения о реорганизованном юридическом лице
        /// </summary>
        public ControlledDealULReorgInfo ReorgInfo { get; set; }
    }

    class ControlledDealULReorgInfo
    {
        // --- атрибуты ---
        /// <summary>
        /// Форма реорганизации
        /// </summary>
        public string Form { get; set; }
        /// <summary>
        /// ИНН реорганизованной организации 
        /// </summary>
        public string INN { get; set; }
        /// <summary>
        /// КПП реорганизованной организации
        /// код причины постановки на учет российской организации по месту ее нахождения
        ///код причины постановки на учет российского юридического лица, имеющего обособленные
        ///подразделения
        ///код причины постановки на учет правопреемника российского юридического лица, снятого с
        ///учета в налоговом органе
        /// </summary>
        public string KPP { get; set; }
    }

    class ControlledDealFLInfo
    {
        // --- элементы ---
        /// <summary>
        /// Фамилия, имя, отчество физического лица
        /// </summary>
        public ControlledDealFIO FIO { get; set; }
        /// <summary>
        /// ИНН физического лица
        /// </summary>
        public string INN { get; set; }
        /// <summary>
        /// Данные о физическом лице
        /// </summary>
        public ControlledDealFLData FlData { get; set; }
    }

    class ControlledDealFIO
    {
        /// <summary>
        /// Фамилия
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// Имя
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// Отчество
        /// </summary>
        public string Patronymic { get; set; }
    }

    class ControlledDealFLData
    {
        // --- атрибуты ---
        /// <summary>
        /// Дата рождения
        /// </summary>
        public string BirthData { get; set; }
        /// <summary>
        /// Место рождения
        /// </summary>
        public string BirthPlace { get; set; }
        /// <summary>
        /// Гражданство (код страны по ОКСМ)
        /// </summary>
        public string Citizenship { get; set; }
        /// <summary>
        /// Код ОКСМ
        /// </summary>
        public string OKSM { get; set; }
        /// <summary>
        /// Статус для целей налогообложения (код)
        /// резидент - 1
        /// нерезидент - 2
        /// </summary>
        public string Status { get; set; }

        // --- элементы ---
        /// <summary>
        /// Сведения из документа, удостоверяющего личность
        /// </summary>
        public ControlledDealFLDocument FlDocument { get; set; }
        /// <summary>
        /// Адрес регистрации по месту жительства (пребывания), либо адрес по месту убытия за пределы Российской Федерации
        /// </summary>
        public ControlledDealFLAddress FlAddress { get; set; }
        /// <summary>
        /// Адрес места проживания или регистрации лица вне Российской Федерации
        /// </summary>
        public ControlledDealForeignAddress ForeignAddress { get; set; }
    }

    class ControlledDealFLDocument
    {
        // --- атрибуты ---
        /// <summary>
        /// Код вида документа, удостоверяющего личность
        ///Для граждан РФ:
        ///• паспорт гражданина СССР образца 1974-1997 гг. – 07;
        ///• заграничный паспорт, удостоверяющий личность гражданина Российской Федерации за
        ///пределами РФ – 10;
        ///• паспорт гражданина РФ – 21.
        ///Для иностранных граждан:
        ///• паспорт иностранного гражданина – 03;
        ///• вид на жительство в РФ – 08;
        ///• заграничный паспорт гражданина иностранного государства – 09;
        ///• свидетельство о предоставлении временного убежища на территории РФ – 12;
        ///• разрешение на временное пребывание в РФ – 13;
        ///• иной документ, признаваемый в соответствии с законом или международным
        ///договором в качестве документа, удостоверяющего личность иностранного гражданина –
        ///15.
        /// </summary>
        public string DocTypeCode { get; set; }
        /// <summary>
        /// Серия и номер документа
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// Дата выдачи документа
        /// </summary>
        public string Date { get; set; }
        /// <summary>
        /// Кем и когда выдан документ
        /// </summary>
        public string Place { get; set; }
    }

    class ControlledDealFLAddress
    {
        // --- атрибуты ---
        /// <summary>
        /// Тип сведений об адресе лица, указанного участником сделки
        ///Возможные типы сведений об адресе лица:
        ///• 1 - адрес регистрации по месту жительства (пребывания)
        ///• 2 - адрес регистрации по месту убытия за пределы Российской Федерации
        /// </summary>
        public string AddressType { get; set; }
        /// <summary>
        /// Адрес лица, указанного участником сделки, в документально оформленном виде в системе адресации, действующей на территории Российской Федерации
        /// </summary>
        public ControlledDealAddressRF Address { get; set; }
    }

    class ControlledDealForeignAddress
    {
        // --- атрибуты ---
        /// <summary>
        /// Код страны
        /// </summary>
        public string OKSM { get; set; }
        /// <summary>
        /// Адрес места проживания или регистрации лица вне Российской Федерации
        /// </summary>
        public string Address { get; set; }
    }

    class ControlledDealSigner
    {
        // --- атрибуты ---
        /// <summary>
        /// Указывается код признака лица, подписавшего документ:
        ///1 – налогоплательщик
        ///2 – представитель
        /// </summary>
        public string SignerType { get; set; }

        // --- элементы ---
        /// <summary>
        /// Фамилия, имя, отчество физического лица
        /// </summary>
        public ControlledDealFIO FIO { get; set; }
        /// <summary>
        /// Сведения о представителе
        /// </summary>
        public ControlledDealRepresentative Representative { get; set; }
    }

    class ControlledDealRepresentative
    {
        /// <summary>
        /// Документ, подтверждающий полномочия представителя
        /// </summary>
        public string DocName { get; set; }
        /// <summary>
        /// Информация об организации, представляющий документы
        /// </summary>
        public string OrgName { get; set; }
    }

    class ControlledDealNotification
    {
        /// <summary>
        /// Сведения о контролируемых сделках
        /// </summary>
        public List<ControlledDealInfo> Datas { get; set; }
    }

    class ControlledDealInfo
    {
        // --- атрибуты ---
        /// <summary>
        /// Порядковый номер сведений о контролируемой сделке
        /// </summary>
        public long Number { get; set; }

        // --- элементы данных ---
        /// <summary>
        /// Основания взаимозависимости
        /// </summary>
        public ControlledDealReason Reason { get; set; }
        /// <summary>
        /// Вид, способы и условия заключения контролируемой сделки
        /// </summary>
        public ControlledDealData DealData { get; set; }
        /// <summary>
        /// Сведения о сделке
        /// </summary>
        public ControlledDealIncomeOutcome IncomeOutcome { get; set; }
        /// <summary>
        /// Сведения о товарах и услугах
        /// </summary>
        public List<ControlledDealSubject> Subjects { get; set; }
        /// <summary>
        /// Сведения об участнике - юридическом лице по контролируемой сделке
        /// </summary>
        public List<ControlledDealPartOrganization> Organizations { get; set; }
        /// <summary>
        /// Сведения об участнике - физическом лице по контролируемой сделке
        /// </summary>
        public List<ControlledDealPartFL> FLs { get; set; }
    }

    class ControlledDealReason
    {
        /// <summary>
        /// Основания взаимозависимости
        /// </summary>
        public string Interdependence { get; set; }
        /// <summary>
        /// основание в соответствии с пунктом 1 статьи 105.14 НК РФ
        /// </summary>
        public ControlledDealReason10514 Reason10514 { get; set; }
        /// <summary>
        /// основание в соответствии с пунктом 1.2 статьи 105.14 НК РФ
        /// </summary>
        public ControlledDealReason10514RF Reason10514RF { get; set; }
    }

    class ControlledDealReason10514
    {
        /// <summary>
        /// По основанию, установленному подпунктом 1 пункта 2 статьи 20 главы 1.3 НК РФ
        /// </summary>
        public string Reason121 { get; set; }
        /// <summary>
        /// По основанию, установленному подпунктом 3 пункта 2 статьи 20 главы 1.3 НК РФ
        /// </summary>
        public string Reason122 { get; set; }
        /// <summary>
        /// По основанию, установленному подпунктом 7 пункта 2 статьи 20 главы 1.3 НК РФ
        /// </summary>
        public string Reason123 { get; set; }
        /// <summary>
        /// По основанию, установленному подпунктом 8 пункта 2 статьи 20 главы 1.3 НК РФ
        /// </summary>
        public string Reason124 { get; set; }
    }

    class ControlledDealReason10514RF
    {
        /// <summary>
        /// По основанию, установленному подпунктом 1 пункта 2.1 статьи 20 главы 1.3 НК РФ
        /// </summary>
        public string Reason131 { get; set; }
        /// <summary>
        /// По основанию, установленному подпунктом 3 пункта 2.1 статьи 20 главы 1.3 НК РФ
        /// </summary>
        public string Reason132 { get; set; }
        /// <summary>
        /// По основанию, установленному подпунктом 4 пункта 2.1 статьи 20 главы 1.3 НК РФ
        /// </summary>
        public string Reason133 { get; set; }
        /// <summary>
        /// По основанию, установленному подпунктом 5 пункта 2.1 статьи 20 главы 1.3 НК РФ
        /// </summary>
        public string Reason134 { get; set; }
        /// <summary>
        /// По основанию, установленному подпунктом 6 пункта 2.1 статьи 20 главы 1.3 НК РФ
        /// </summary>
        public string Reason135 { get; set; }
    }

    class ControlledDealData
    {
        /// <summary>
        /// Составят вид контролируемой сделки:
        ///1 - Импорт/экспорт. Экспорт
        ///2 - Импорт/экспорт. Импорт
        ///3 - Интегрированная сделка. Сделка часть ВЭД
        ///4 - Иная сделка
        /// </summary>
        public string Group { get; set; }
        /// <summary>
        /// Если поле «Группа вида сделки» принимает значение 1 или 2 код справочника – 1.7
        ///В ином случае код справочника – 1.8
        /// </summary>
        public string NameCode { get; set; }
        /// <summary>
        /// Код роли участника
        /// </summary>
        public string SideCode { get; set; }
        /// <summary>
        /// Код направления
        /// </summary>
        public string PriceAttribute { get; set; }
        /// <summary>
        /// Комментарий направления
        /// </summary>
        public string PriceAttributeComment { get; set; }
        /// <summary>
        /// Код разновидности цены
        /// </summary>
        public string PriceCode { get; set; }
        /// <summary>
        /// Комментарий цены
        /// </summary>
        public string PriceCodeComment { get; set; }
        /// <summary>
        /// Код метода определения цены
        /// </summary>
        public string PriceMethodCode { get; set; }
        /// <summary>
        /// Комментарий метода определения цены
        /// </summary>
        public string PriceMethodCodeComment { get; set; }
        /// <summary>
        /// Количество участников, исполняющих сделку
        /// </summary>
        public long Participants { get; set; }
        /// <summary>
        /// Комментарий участвующих для исполнения сделки
        /// </summary>
        public string ParticipantsComment { get; set; }

        // --- элементы данных ---
        /// <summary>
        /// Источник сведений о величине рыночных цен
        /// </summary>
        public ControlledDealSourceCode SourceCode { get; set; }
    }

    class ControlledDealSourceCode
    {
        public string Source251 { get; set; }
        public string Source252 { get; set; }
        public string Source253 { get; set; }
        public string Source254 { get; set; }
        public string Source255 { get; set; }
        public string Source256 { get; set; }
        public string Source257 { get; set; }
        public string Source258 { get; set; }
        public string Source259 { get; set; }
    }

    class ControlledDealIncomeOutcome
    {
        /// <summary>
        /// Сумма доходов
        /// </summary>
        public long IncomeSumm { get; set; }
        /// <summary>
        /// Сумма доходов в рублевом эквиваленте на дату
        /// </summary>
        public long IncomeRegSumm { get; set; }
        /// <summary>
        /// Сумма расходов
        /// </summary>
        public long OutcomeSumm { get; set; }
        /// <summary>
        /// Сумма расходов в рублевом эквиваленте на дату
        /// </summary>
        public long OutcomeRegSumm { get; set; }
    }

    class ControlledDealSubject
    {
        /// <summary>
        /// Вид приобретаемого (реализуемого)
        ///• 1 - товар
        ///• 2 - работа
        ///• 3 - услуга
        ///• 4 - имущественное право
        ///• 5 - права на результаты интеллектуальной деятельности
        ///• 6 - иное
        /// </summary>
        public string SubjectType { get; set; }
        /// <summary>
        /// Информация о товаре / работе / услуге / имущественном праве / результатах интеллектуальной деятельности / ином приобретаемом (реализуемом)
        /// </summary>
        public List<ControlledDealSubjectData> SubjectDatas { get; set; }
    }

    class ControlledDealSubjectData
    {
        /// <summary>
        /// Наименование товара / работы / услуги / имущественного права / результата интеллектуальной деятельности / иного приобретаемого (реализуемого)
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Код по единой Товарной Номенклатуре Внешнеэкономической Деятельности
        /// </summary>
        public string TNVED { get; set; }
        /// <summary>
        /// Код по Общероссийскому классификатору продукции по видам экономической деятельности
        /// </summary>
        public string OKP { get; set; }
        /// <summary>
        /// Код по Общероссийскому классификатору видов экономической деятельности
        /// </summary>
        public string OKVED { get; set; }
        /// <summary>
        /// Учетный номер участника сделки, с которым сделка была заключена в отношении приобретаемого (реализуемого) товара / работы / услуги / имущественного права / результата интеллектуальной деятельности / иного
        /// </summary>
        public long ParticipantNumber { get; set; }
        /// <summary>
        /// Учетный номер по реестру договоров
        /// </summary>
        public string DogNumber { get; set; }
        /// <summary>
        /// Дата заключения на основании договора (срок признается установленным в последнем числе месяца, если указаны только месяц и год)
        /// </summary>
        public string DogDate { get; set; }
        /// <summary>
        /// Код страны происхождения товара по ОКСМ
        /// </summary>
        public string OKSM { get; set; }
        /// <summary>
        /// Код(и) условий поставки (отгрузки) в соответствии с ИНКОТЕРМС 2010
        /// </summary>
        public string ShipmentCode { get; set; }
        /// <summary>
        /// Код единицы измерения по Общероссийскому классификатору единиц измерения
        /// </summary>
        public string OKEI { get; set; }
        /// <summary>
        /// Количество товара / объем выполненных работ / объем оказанных услуг / имущественных прав / произведений интеллектуальной собственности
        /// </summary>
        public decimal Quantity { get; set; }
        /// <summary>
        /// Цена за единицу товара / работы / услуги / имущественного права / результата интеллектуальной деятельности / иного приобретаемого (реализуемого)
        /// </summary>
        public decimal PriceSingle { get; set; }
        /// <summary>
        /// Общая цена товара / работы / услуги / имущественного права / результата интеллектуальной деятельности / иного приобретаемого (реализуемого)
        /// </summary>
        public decimal PriceTotal { get; set; }
        /// <summary>
        /// Дата исполнения сделки (срок признается установленным в последнем числе месяца, если указаны только месяц и год)
        /// </summary>
        public string DealDate { get; set; }

        // --- элементы ---
        /// <summary>
        /// Место отгрузки товара / начала выполнения работы / оказания услуги / приобретения или реализации имущественного права / передачи (использования) результата интеллектуальной деятельности
        /// </summary>
        public ControlledDealPlace SendPlace { get; set; }
        /// <summary>
        /// Место назначения товара / окончания выполнения работы / услуги / приобретения или реализации имущественного права / места использования результата интеллектуальной деятельности
        /// </summary>
        public ControlledDealPlace ReceivePlace { get; set; }
    }

    class ControlledDealPlace
    {
        /// <summary>
        /// Код страны по ОКСМ
        /// </summary>
        public string OKSM { get; set; }
        /// <summary>
        /// Код региона по ОКАТО
        /// </summary>
        public string RegionCode { get; set; }
        /// <summary>
        /// Город
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// Поселок
        /// </summary>
        public string Settlement { get; set; }
    }

    class ControlledDealPartFL
    {
        /// <summary>
        /// Учетный номер в рамках сделки
        /// </summary>
        public long Number { get; set; }
        /// <summary>
        /// Код роли участника:
        ///1 - Передающая сторона
        ///2 - Получающая сторона
        /// </summary>
        public string WorkCode { get; set; }

        // --- элементы ---
        /// <summary>
        /// Фамилия, имя, отчество физического лица
        /// </summary>
        public ControlledDealFIO FIO { get; set; }
        /// <summary>
        /// ИНН физического лица
        /// </summary>
        public string INN { get; set; }
        /// <summary>
        /// Данные о физическом лице
        /// </summary>
        public ControlledDealFLData FlData { get; set; }
    }

    class ControlledDealAddressRF
    {
        // --- атрибуты ---
        /// <summary>
        /// Почтовый индекс
        /// </summary>
        public string Index { get; set; }
        /// <summary>
        /// Код региона
        /// </summary>
        public string RegionCode { get; set; }
        /// <summary>
        /// Район
        /// </summary>
        public string Area { get; set; }
        /// <summary>
        /// Город
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// Населенный пункт
        /// </summary>
        public string Settlement { get; set; }
        /// <summary>
        /// Улица
        /// </summary>
        public string Street { get; set; }
        /// <summary>
        /// Дом
        /// </summary>
        public string Building { get; set; }
        /// <summary>
        /// Корпус
        /// </summary>
        public string Housing { get; set; }
        /// <summary>
        /// Квартира
        /// </summary>
        public string Apartment { get; set; }
    }

    class ControlledDealPartOrganization
    {
        /// <summary>
        /// Учетный номер в рамках сделки
        /// </summary>
        public long Number { get; set; }
        /// <summary>
        /// Признак организации
        /// </summary>
        public string Attribute { get; set; }
        /// <summary>
        /// Код страны по ОКСМ
        /// </summary>
        public string OKSM { get; set; }
        /// <summary>
        /// Наименование организации
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// ИНН организации
        /// </summary>
        public string INN { get; set; }
        /// <summary>
        /// КПП организации
        /// </summary>
        public string KPP { get; set; }
        /// <summary>
        /// Регистрационный номер в стране регистрации
        /// </summary>
        public string RegNumberForeign { get; set; }
        /// <summary>
        /// Код налогоплательщика в стране регистрации
        /// </summary>
        public string RegCode { get; set; }
        /// <summary>
        /// Адрес в стране регистрации
        /// </summary>
        public string ForeignAddress { get; set; }
    }
}
