/*
 * Describes a group of document types: a Guid ID, an optional controlling-unit type, a name, a
 * comment, a short identifier and a deletion flag. CommonTypeGroup is a const string rather than a
 * Guid, so compare it through Guid.Parse or a case-insensitive string match. Its value is copied
 * into calling assemblies at compile time. ControllinUnitTypeId is nullable, unlike ID.
 */
using System;

namespace RalleTro.WELTERIX.CRM.BE
{
    public class DocumentTypeGroup
    {
        /// <summary>
        /// Общий тип группы
        /// </summary>
        public const string CommonTypeGroup = "E1430B21-A8CF-4c96-A1F4-9F36BCEF9D38";

        /// <summary>
        /// Unlike CommonTypeGroup, this is a static readonly Guid that is read at run time and can
        /// be compared with ID directly.
        /// </summary>
        public static readonly Guid B2B = new Guid("CE25A9AB-EEB1-49E1-B34A-C90B8E8047BC");

        private Guid _id;
        private string _name;
        private string _comment;
        private string shortIdent;
        private bool _deleted;      

        /// <summary>
        /// Идентификатор группы типа операций
        /// </summary>
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Идентификатор типа контроллирующего органа
        /// </summary>
        public Guid? ControllinUnitTypeId { get; set; }

        /// <summary>
        /// Название группы
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        
        /// <summary>
        /// Коментарий к группе
        /// </summary>
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

       /// <summary>
        /// Специание к группе
        /// </summary>
        public string ShortIdent
        {
            get { return shortIdent; }
            set { shortIdent = value; }
        }

        /// <summary>
        /// Признак удаления
        /// </summary>
        public bool Deleted
        {
            get { return _deleted; }
            set { _deleted = value; }
        }
    }
}
