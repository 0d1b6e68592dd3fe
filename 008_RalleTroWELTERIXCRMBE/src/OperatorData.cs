/*
 * Pairs an Operator with its Certificate and a CodeNo string; all three are unchecked and start
 * null.
 */
using RalleTro.WELTERIX.Common;

namespace RalleTro.WELTERIX.CRM.BE
{
    public class OperatorData
    {
        private Operator _operator;
        private Certificate _operatorCertificate;

        public Operator Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public string CodeNo { get; set; }

        public Certificate OperatorCertificate
        {
            get { return _operatorCertificate; }
            set { _operatorCertificate = value; }
        }
    }
}
