/*
 * Holds one e-mail address of a controlling authority, linked to ControllingUnit.ID through
 * ControllingUnitID. The address is lower-cased on every assignment, including through the
 * parameterized constructor, so stored values compare without regard to case. The parameterless
 * constructor leaves both Guids empty and Email null.
 */
using System;
using RalleTro.WELTERIX.Common.Attributes;
using RalleTro.WELTERIX.TrackingChanges.BE;

namespace RalleTro.WELTERIX.CRM.BE
{
    /// <summary>
    /// EMail контролирующего органа.
    /// </summary>
    [Serializable]
    public class ControllingUnitEmail
    {
        #region Поля класса

        private Guid _id;

        private string _email;

        private Guid _controllingUnitID;

        #endregion

        #region Свойства

        /// <summary>
        /// <see cref="Guid"/> Идентификатор (Код в БД)
        /// </summary>
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// <see cref="string"/> адрес электронной почты
        /// </summary>
        [TrackingChanges]
        [Visible("EMail")]
        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                // Lower-cases on write, e.g. "Box@Host" becomes "box@host"; null stays null
                // instead of throwing. ToLower uses the current culture.
                _email = value != null ? value.ToLower() : null;
            }
        }

        /// <summary>
        /// Код связанного контролирующего органа
        /// </summary>
        public Guid ControllingUnitID
        {
            get { return _controllingUnitID; }
            set { _controllingUnitID = value; }
        }

        #endregion

        #region Конструкторы

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public ControllingUnitEmail() { }

        /// <summary>
        /// Конструктор с параметрами
        /// </summary>
        /// <param name="id"><see cref="Guid"/> Код mail</param>
        /// <param name="email"><see cref="string"/> Адрес электронной почты</param>
        /// <param name="controllingUnitID"><see cref="Guid"/> Код контр. органа</param>
        public ControllingUnitEmail(Guid id, string email, Guid controllingUnitID)
        {
            ID = id;
            // Assigns through the property rather than _email, so constructed objects get the same
            // lower-casing as later assignments.
            Email = email;
            ControllingUnitID = controllingUnitID;
        }

        #endregion
    }
}
