/*
 * Specialises the form action for redirects by adding a Redirect and a ProcessReturnData member
 * and overriding the base conversions so that the core object is a core RedirectAction. These
 * conversions carry only some of the base members, and each nested object goes through its own
 * converter when it is present.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Forms.Events
{
    [DataContractAttribute(Name = "RedirectAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RedirectAction : FormAction
    {
        public RedirectAction()
            : base()
        {
        }

        /// <summary>
        /// The constructor sets neither member, so both may be null; the conversions skip a null
        /// value instead of converting it.
        /// </summary>
        [DataMemberAttribute()]
        public Redirect Redirect { get; set; }
        [DataMemberAttribute()]
        public ProcessReturnData ProcessReturnData { get; set; }

        #region Core Model Conversions

        /// <summary>
        /// Builds a core RedirectAction but copies only Identity, Description, the exclude flag,
        /// the two redirect members and Languages. Method, FiringCondition and the other flags are
        /// not read, so the result keeps the core type's defaults for them. Identity must be
        /// non-null.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.RedirectAction returnValue = new DalsaTix.Core.Model.Forms.Events.RedirectAction();
            returnValue.Identity = this.Identity.ConvertToCoreModel();
            returnValue.Description = this.Description;
            returnValue.ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;
            if (this.Redirect != null)
            {
                returnValue.Redirect = this.Redirect.ConvertToCoreModel();
            }
            if (this.ProcessReturnData != null)
            {
                returnValue.ProcessReturnData = this.ProcessReturnData.ConvertToCoreModel();
            }

            if (this.Languages != null)
            {
                foreach (var @event in this.Languages.ConvertToCoreModel())
                {
                    if (returnValue.Languages == null)
                    {
                        returnValue.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
                    }
                    returnValue.Languages.Add(@event);
                }
            }

            return returnValue;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The core object must be a core RedirectAction, since its Redirect,
            // ProcessReturnData, Languages and Identity are read through this cast.
            DalsaTix.Core.Model.Forms.Events.RedirectAction redirectAction = coreModelObject as DalsaTix.Core.Model.Forms.Events.RedirectAction;
            this.Description = coreModelObject.Description;
            this.ExcludeFromVariablesDeployedForm = coreModelObject.ExcludeFromVariablesDeployedForm;
            if (redirectAction.Redirect != null)
            {
                // An existing Redirect is reused and overwritten in place, and a new one is
                // created only when none exists. A null core Redirect leaves the current one
                // unchanged.
                if (this.Redirect == null)
                {
                    this.Redirect = new Redirect();
                }
                this.Redirect.ConvertFromCoreModel(redirectAction.Redirect);
            }
            if (redirectAction.ProcessReturnData != null)
            {
                if (this.ProcessReturnData == null)
                {
                    this.ProcessReturnData = new ProcessReturnData();
                }
                this.ProcessReturnData.ConvertFromCoreModel(redirectAction.ProcessReturnData);
            }
            // Only Description, ExcludeFromVariablesDeployedForm, Redirect, ProcessReturnData,
            // Languages and Identity are read back. The other base flags, Method and
            // FiringCondition keep their current values.
            this.Languages.ConvertFromCoreModel(redirectAction.Languages);
            this.Identity.ConvertFromCoreModel(redirectAction.Identity);
        }

        #endregion
    }
}
