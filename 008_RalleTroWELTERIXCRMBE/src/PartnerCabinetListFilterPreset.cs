using System;

namespace RalleTro.WELTERIX.CRM.BE
{
	[Serializable]
	public class PartnerCabinetListFilterPreset
	{
		public PartnerCabinetListFilterPreset()
		{
			this.GetActive = true;
			this.GetBlocked = true;
			this.Operand = PartnerCabinetListFilterPresetOperand.And;
		}

		/// <summary>
		/// Имя ЛК (полное совпадение)
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// ИНН подчиненной ЮЛ (с начала)
		/// </summary>
		public string Inn { get; set; }

		/// <summary>
		/// КПП подчиненной ЮЛ (с начала)
		/// </summary>
		public string Kpp { get; set; }

		/// <summary>
		/// Идентификатор оператора (с начала)
		/// </summary>
		public string JalmevoId { get; set; }

		/// <summary>
		/// Поиск по активным ЛК
		/// </summary>
		public bool GetActive { get; set; }

		/// <summary>
		/// Поиск по заблокированным ЛК
		/// </summary>
		public bool GetBlocked { get; set; }

		/// <summary>
		/// Имя группы ЛК (полное совпадение)
		/// </summary>
		public string GroupName { get; set; }

		/// <summary>
		/// ID партнера, для которого делается поиск.
		/// </summary>
		public string PartnerExternalId { get; set; }

		public PartnerCabinetListFilterPresetOperand Operand { get; set; }
	}
}
