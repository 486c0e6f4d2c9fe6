using System.Linq;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Server
{
    /// <summary>
    /// Represents each form to display for a given logon state.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LogonStateFormSettings : Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Server.LogonStateFormSettings>, System.Runtime.Serialization.IExtensibleDataObject
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="LogonStateFormSettings" /> class.
        /// </summary>
        public LogonStateFormSettings()
        {
        }

        /// <summary>
        /// Gets or sets the logged on form.
        /// </summary>
        /// <value>
        /// The logged on form.
        /// </value>
        [DataMember(Name = "LoggedOnForm", IsRequired = false, Order = 0)]
        public LogonStateForm LoggedOnForm
        {
            // Every form starts null: the constructor creates none, so callers must check each one
            // before use. Order values begin at 0 here; only their relative order matters. No
            // change notification is raised when a form is replaced.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the awaiting change password form.
        /// </summary>
        /// <value>
        /// The awaiting change password form.
        /// </value>
        [DataMember(Name = "AwaitingChangePasswordForm", IsRequired = false, Order = 1)]
        public LogonStateForm AwaitingChangePasswordForm
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the awaiting change forgotten password form.
        /// </summary>
        /// <value>
        /// The awaiting change forgotten password form.
        /// </value>
        [DataMember(Name = "AwaitingChangeForgottenPasswordForm", IsRequired = false, Order = 2)]
        public LogonStateForm AwaitingChangeForgottenPasswordForm
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the awaiting passcode form.
        /// </summary>
        /// <value>
        /// The awaiting passcode form.
        /// </value>
        [DataMember(Name = "AwaitingPasscodeForm", IsRequired = false, Order = 3)]
        public LogonStateForm AwaitingPasscodeForm
        {
            get;
            set;
        }

        /// <summary>
        /// <see cref="IExtensibleDataObject"/>
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to coremodel.
        /// </summary>
        /// <returns></returns>
        public virtual DalsaTix.Core.Model.Server.LogonStateFormSettings ConvertToCoreModel()
        {
            // Each form is converted only when set; a null form leaves the matching core property
            // as the core constructor made it.
            var coreLogonStateFormSettings = new DalsaTix.Core.Model.Server.LogonStateFormSettings();

            if (this.LoggedOnForm != null)
            {
                // The converted forms are new core objects, so later edits here do not reach them.
                coreLogonStateFormSettings.LoggedOnForm = LoggedOnForm.ConvertToCoreModel();
            }
            if (this.AwaitingChangePasswordForm != null)
            {
                coreLogonStateFormSettings.AwaitingChangePasswordForm = AwaitingChangePasswordForm.ConvertToCoreModel();
            }
            if (this.AwaitingChangeForgottenPasswordForm != null)
            {
                coreLogonStateFormSettings.AwaitingChangeForgottenPasswordForm = AwaitingChangeForgottenPasswordForm.ConvertToCoreModel();
            }
            if (this.AwaitingPasscodeForm != null)
            {
                coreLogonStateFormSettings.AwaitingPasscodeForm = AwaitingPasscodeForm.ConvertToCoreModel();
            }

            return coreLogonStateFormSettings;
        }

        /// <summary>
        /// Converts from coremodel.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Server.LogonStateFormSettings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A form is rebuilt only when the core value has one. A null core form leaves the
            // current form in place, so forms from an earlier state survive a reload.
            if (coreModelObject.LoggedOnForm != null)
            {
                // A fresh LogonStateForm replaces the old one and its empty defaults are then
                // overwritten by the core values; handlers attached to the previous instance no
                // longer see changes.
                LoggedOnForm = new LogonStateForm();
                LoggedOnForm.ConvertFromCoreModel(coreModelObject.LoggedOnForm);
            }
            if (coreModelObject.AwaitingChangePasswordForm != null)
            {
                AwaitingChangePasswordForm = new LogonStateForm();
                AwaitingChangePasswordForm.ConvertFromCoreModel(coreModelObject.AwaitingChangePasswordForm);
            }
            if (coreModelObject.AwaitingChangeForgottenPasswordForm != null)
            {
                AwaitingChangeForgottenPasswordForm = new LogonStateForm();
                AwaitingChangeForgottenPasswordForm.ConvertFromCoreModel(coreModelObject.AwaitingChangeForgottenPasswordForm);
            }
            if (coreModelObject.AwaitingPasscodeForm != null)
            {
                AwaitingPasscodeForm = new LogonStateForm();
                AwaitingPasscodeForm.ConvertFromCoreModel(coreModelObject.AwaitingPasscodeForm);
            }
        }
    }
}
