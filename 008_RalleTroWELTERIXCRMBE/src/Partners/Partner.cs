/*
 * Partner entity tied to a subscriber through AbonentId, with an active flag, code, timestamps,
 * permissions and tariff names.
 */
using System;
using System.Collections.Generic;

namespace RalleTro.WELTERIX.CRM.BE.Partners
{
    public class Partner
    {
        public Partner()
        {
            // Both collections start empty, not null; AvailableTariffs is a HashSet, so adding the
            // same tariff twice keeps a single entry.
            PartnerPermissions = new List<PartnerPermissionType>();
			AvailableTariffs = new HashSet<string>();
        }

        public Guid PartnerId { get; set; }

        public Guid AbonentId { get; set; }

        public bool IsActive { get; set; }

        public string Code { get; set; }

        public DateTime ChangedDateTime { get; set; }

        public DateTime CreationDateTime { get; set; }

        public ICollection<PartnerPermissionType> PartnerPermissions { get; set; }

		public ICollection<string> AvailableTariffs { get; set; }
    }
}
