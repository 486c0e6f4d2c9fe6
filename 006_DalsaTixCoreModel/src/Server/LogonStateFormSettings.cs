/*
 * Holds one form per logon state and lets callers fetch them all or pick one by state. Initialize,
 * run by the constructor and again before deserialization, gives each of the four properties a new
 * form, so none is null unless a payload explicitly sets it to null.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class LogonStateFormSettings
    {
        public LogonStateFormSettings()
        {
            Initialize();
        }

        [DataMember]
        public LogonStateForm LoggedOnForm { get; set; }

        [DataMember]
        public LogonStateForm AwaitingChangePasswordForm { get; set; }

        [DataMember]
        public LogonStateForm AwaitingChangeForgottenPasswordForm { get; set; }

        [DataMember]
        public LogonStateForm AwaitingPasscodeForm { get; set; }

        /// <summary>
        /// Builds a new list on each call, in the order logged on, change password, change
        /// forgotten password, passcode; adding to or removing from the returned list does not
        /// change the properties.
        /// </summary>
        public IEnumerable<LogonStateForm> GetListOfLogonStateForms()
        {
            return new List<LogonStateForm>
            {
                LoggedOnForm,
                AwaitingChangePasswordForm,
                AwaitingChangeForgottenPasswordForm,
                AwaitingPasscodeForm
            };
        }

        /// <summary>
        /// Maps a state to its property; any LogonStateType value without a case here returns null,
        /// so callers must check the result.
        /// </summary>
        public LogonStateForm GetLogonStateForm(LogonStateType logonStateType)
        {
            switch (logonStateType)
            {
                case LogonStateType.LoggedOn:
                    return this.LoggedOnForm;
                case LogonStateType.AwaitingChangePassword:
                    return this.AwaitingChangePasswordForm;
                case LogonStateType.AwaitingChangeForgottenPassword:
                    return this.AwaitingChangeForgottenPasswordForm;
                case LogonStateType.AwaitingPasscode:
                    return this.AwaitingPasscodeForm;
                default:
                    return null;
            }
        }

        private void Initialize()
        {
            this.LoggedOnForm = new LogonStateForm();
            this.AwaitingPasscodeForm = new LogonStateForm();
            this.AwaitingChangePasswordForm = new LogonStateForm();
            this.AwaitingChangeForgottenPasswordForm = new LogonStateForm();
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
