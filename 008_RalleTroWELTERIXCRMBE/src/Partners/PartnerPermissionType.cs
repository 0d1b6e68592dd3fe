/*
 * Partner permissions as single bits 1, 2 and 4, combined with OR, e.g. CanUseRegApi |
 * CanCustomizeFiler = 5, and tested with (value & CanUseRegApi) != 0.
 */
namespace RalleTro.WELTERIX.CRM.BE.Partners
{
	public enum PartnerPermissionType
	{
		/// <summary>
		/// Право на вызов API регистрации
		/// </summary>
		CanUseRegApi = 0x1,

		/// <summary>
		/// Право на использование API получения полной информации об аккаунте 
		/// абонента зарегистрированного через API партнера
		/// </summary>
		CanGetAllAccountInfo = 0x2,

		/// <summary>
		/// Право на добавление запросов фильтра по тексту в список запросов выгрузки
		/// из ЛК (Free Filter)
		/// </summary>
		CanCustomizeFiler = 0x4
	}
}
