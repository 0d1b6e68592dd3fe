/*
 * Pairs a ControllingUnit with a Certificate in one object; both are plain references that start
 * null and are stored as given, with no checks.
 */
using RalleTro.WELTERIX.Common;

namespace RalleTro.WELTERIX.CRM.BE
{
    public class ControllingUnitData
    {
        private ControllingUnit _controllingUnit;
        private Certificate _controllingUnitCertificate;

        public ControllingUnit ControllingUnit
        {
            get { return _controllingUnit; }
            set { _controllingUnit = value; }
        }

        public Certificate ControllingUnitCertificate
        {
            get { return _controllingUnitCertificate; }
            set { _controllingUnitCertificate = value; }
        }        
    }
}
