/*
 * Models the log-on form and decides how it authenticates. IsManualLogOnForm scans the form's
 * OnLoad events and reports manual entry unless one of them carries a Redirect action.
 * IsWindowsAuthenticationForm uses the LogOnFormType from FormGenerationSettings when it is set to
 * something other than Default; otherwise it returns the inverse of that scan.
 */
using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Represents the log-on form.
    /// </summary>
    [DataContract(Name = "LogOnForm", Namespace = APPCONSTANTS.EFORMDEF_ASSEMBLY_URL)]
    public class LogOnForm : Form
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public LogOnForm()
            : base(Enumerations.FormType.LogOnForm)
        {
            Initialize();
        }

        /// <summary>
        /// Is this a Manual LogonForm - Username/Password?
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsManualLogOnForm()
        {
            // Only OnLoad events count. A Redirect under any other event type, or a form with no
            // events at all, still reports manual.
            foreach (FormEvent eachFormEvent in this.FormEvents)
            {
                if (FormEventType.OnLoad == eachFormEvent.EventType)
                {
                    foreach (FormActionSummary eachFormAction in eachFormEvent.Actions)
                    {
                        if (eachFormAction.Identity.ActionType == Enumerations.FormActionType.Redirect)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Auto logon form 
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsWindowsAuthenticationForm()
        {
            if (this.FormGenerationSettings != null)
            {
                // Missing settings or a Default type defer to the event scan: an OnLoad Redirect
                // makes IsManualLogOnForm false, so this returns true. Any other LogOnFormType
                // returns true only when it is WindowsAuthentication.
                if (Enumerations.LogOnFormType.Default == this.FormGenerationSettings.LogOnFormType)
                {
                    return !IsManualLogOnForm();
                }
                else
                {
                    return (Enumerations.LogOnFormType.WindowsAuthentication == this.FormGenerationSettings.LogOnFormType);
                }
            }
            else
            {
                return !IsManualLogOnForm();
            }
        }

        /// <summary>
        /// Initialize local variables
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Deserialize object
        /// </summary>
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
