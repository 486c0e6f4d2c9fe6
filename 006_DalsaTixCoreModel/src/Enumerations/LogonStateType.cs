/*
 * Steps of a log-on, from logged on through pending password, security-answer and passcode checks
 * to being locked out, numbered 0 to 7.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum LogonStateType
    {
        [EnumMember]
        LoggedOn,
        [EnumMember]
        AwaitingSecurityAnswersForForgottenPassword,
        [EnumMember]
        AwaitingChangePassword,
        [EnumMember]
        AwaitingChangeForgottenPassword,
        [EnumMember]
        AwaitingSecurityAnswersDefinition,
        [EnumMember]
        AwaitingSecurityAnswers,
        [EnumMember]
        AwaitingPasscode,
        [EnumMember]
        LockedOut,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Active = LoggedOn,
        /// <summary>
        /// ForgotPasswordState and ResetPassword equal AwaitingChangeForgottenPassword, 3. Active
        /// and Valid above equal LoggedOn, 0.
        /// </summary>
        [EnumMember]
        ForgotPasswordState = AwaitingChangeForgottenPassword,
        [EnumMember]
        Valid = LoggedOn,
        [EnumMember]
        ResetPassword = AwaitingChangeForgottenPassword,
        /// <summary>
        /// LogOff is 14, apart from every other state.
        /// </summary>
        [EnumMember]
        LogOff = 14,
    }
}
