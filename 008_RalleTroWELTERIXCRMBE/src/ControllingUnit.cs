/*
 * Describes one controlling authority: a Guid key plus a code, name, type and comment. Every field
 * sits behind a plain get/set with no checks, so null strings and Guid.Empty pass through
 * unchanged. Code, Name, TypeID and Comment carry TrackingChanges and Visible attributes with
 * display captions. ID carries neither, so it stays outside whatever those attributes drive.
 */
using System;
using RalleTro.WELTERIX.Common.Attributes;
using RalleTro.WELTERIX.TrackingChanges.BE;

namespace RalleTro.WELTERIX.CRM.BE
{
    /// <summary>
    /// Контролирующий орган
    /// </summary>
    [Serializable]
    public class ControllingUnit
    {
        /// <summary>
        /// A value for Code, compared against Code strings; it is distinct from
        /// ControllingUnitType.B2B, which is a Guid matched against TypeID.
        /// </summary>
        public static readonly string CodeB2B = "B2B";

        private Guid _id;

        private string _code;

        private string _name;

        /// <summary>
        /// Holds a ControllingUnitType identifier such as ControllingUnitType.IFNS; nothing here
        /// checks that it matches a known type.
        /// </summary>
        private Guid _type;

        private string _comment;

        /// <summary>
        /// <see cref="Guid"/> Идентификатор контролирующего органа
        /// </summary>
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// <see cref="string"/> Код контролирующего органа
        /// </summary>
        [TrackingChanges]
        [Visible("Код")]
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// <see cref="string"/> Наименование контр. органа
        /// </summary>
        [Visible("Наименование")]
        [TrackingChanges]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// <see cref="ControllingUnitType"/> Тип контр. органа
        /// </summary>
        [TrackingChanges(typeof(ControllingUnitType))]
        [Visible("Тип контролирующего органа")]
        public Guid TypeID
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// <see cref="string"/> Коментарий
        /// </summary>
        [TrackingChanges]
        [Visible("Комментарий")]
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

    }
}
