/*
 * Describes a kind of controlling authority, and publishes the fixed Guid identifiers of the known
 * kinds as static readonly fields that ControllingUnit.TypeID values are compared against. Each
 * instance carries an ID, a display name and an optional string identifier. The constructors only
 * assign fields, with no validation.
 */
using System;
using RalleTro.WELTERIX.Common.Attributes;
using RalleTro.WELTERIX.TrackingChanges.BE;

namespace RalleTro.WELTERIX.CRM.BE
{
    /// <summary>
    /// Тип контролирующего органа
    /// </summary>
    public class ControllingUnitType
    {
        /// <summary>
        /// Guid parsing ignores letter case, so these mixed-case literals equal their all-lower or
        /// all-upper forms; each value is created once, when the type is first initialized.
        /// </summary>
        public static readonly Guid IFNS = new Guid("71CE34E1-2863-4F73-8E5E-F47A8F73E9B4");
        public static readonly Guid UPFR = new Guid("EA24DAA8-17B7-496e-924A-6E7B39235A34");
        public static readonly Guid RosStat = new Guid("CB54C9CB-ED61-4b3c-9110-C192A8A487B5");
        public static readonly Guid B2B = new Guid("45a81390-6695-4f6c-9f56-ae043f27fc53");
        public static readonly Guid FSS = new Guid("4a9a9cea-ab74-4241-b92d-ca1834519a5c");
        public static readonly Guid RPN = new Guid("F1F83C6F-AE64-4E8D-BE58-5A0FB91E18B9");

        private Guid _id;
        private string _name;
        private string _stringIdentifier;

        /// <summary>
        /// <see cref="Guid"/> Идентификатор типа контр. органа
        /// </summary>
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// <see cref="string"/> Название
        /// </summary>
        [TrackingChanges]
        [Visible("Тип контролирующего органа")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Строковый идентификатор типа контролирующего органа
        /// </summary>
        [Visible("Строковый идентификатор типа контролирующего органа")]
        [TrackingChanges]
        public string StringIdentifier
        {
            get { return _stringIdentifier; }
            set { _stringIdentifier = value; }
        }

        #region Конструкторы

        /// <summary>
        /// Leaves StringIdentifier null.
        /// </summary>
        public ControllingUnitType(Guid id, string name)
        {
            _id = id;
            _name = name;
        }

        public ControllingUnitType(Guid id, string name, string stringIdentifier)
        {
            _id = id;
            _name = name;
            _stringIdentifier = stringIdentifier;
        }
        /// <summary>
        /// Leaves ID as Guid.Empty and both strings null, for code that creates the type without
        /// arguments and fills it afterwards.
        /// </summary>
        public ControllingUnitType() { }

        #endregion
    }
}
