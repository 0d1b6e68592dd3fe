/*
 * Lists the predefined email templates; each member carries a ValueDescription string that is
 * separate from the member's own name, so renaming a member leaves its string unchanged.
 */
namespace RalleTro.WELTERIX.Common.EmailService
{
    using global::RalleTro.WELTERIX.Common.Attributes;

    /// <summary>
    /// Предопределенные шаблоны для отоправки почты.
    /// </summary>
    public enum EmailTemplate
    {
        /// <summary>
        /// Here the member name and its description string differ.
        /// </summary>
        [ValueDescription("ForgotPasswordEmailTemplate")]
        ForgotPasswordLetter,

        [ValueDescription("WelcomeLetterEmailTemplate")]
        WelcomeLetter,

        [ValueDescription("ContactInvitationEmailTemplate")]
        ContactInvitationLetter,

        [ValueDescription("RegistrationRequestTemplate")]
        RegistrationRequestLetter,

        [ValueDescription("ContactInvitationCopyToEmailTemplate")]
        InvitationCopyToEmail,

        /// <summary>
        /// From here on, the description string matches the member name exactly.
        /// </summary>
        [ValueDescription("FriendInvitationToCabinetTemplate")]
        FriendInvitationToCabinetTemplate,

        [ValueDescription("SelfRegistrationInitialMessage")]
        SelfRegistrationInitialMessage
    }

}
