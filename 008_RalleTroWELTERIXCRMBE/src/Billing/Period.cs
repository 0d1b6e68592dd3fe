/*
 * Date range given by Start and End values; holds no logic.
 */
using System;

namespace RalleTro.WELTERIX.CRM.BE.Billing
{
    public class Period
    {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
    }
}
