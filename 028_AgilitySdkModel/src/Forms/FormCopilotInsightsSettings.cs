/*
 * Pairs one copilot insights control configuration with the identities of the forms that may use
 * it, and converts both to and from the core model. Each direction handles the two members on
 * their own and skips whichever one is null.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Forms
{
    using Core = DalsaTix.Core.Model.Forms;
   /// <summary>
   /// SDK class for Form Copilot Insights settings
   /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "FormCopilotInsightsSettings")]
    public class FormCopilotInsightsSettings : ICoreModelConvertible<Core.FormCopilotInsightsSettings>
    {
        /// <summary>
        /// Gets or sets the Copilot Insights control settings
        /// </summary>
        [DataMember(Name = "CopilotInsights", IsRequired = false, Order = 0)]
        public CopilotInsights CopilotInsights { get; set; }

        /// <summary>
        /// Gets or sets the Ids for forms which can use
        /// this copilot insights settings
        /// </summary>
        [DataMember(Name = "Forms", IsRequired = false, Order = 1)]
        public FormIdentityCollection Forms { get; set; }

        #region Conversion Methods

        /// <summary>
        /// Fills this instance in place. A null core member leaves the current SDK value unchanged
        /// rather than setting it to null.
        /// </summary>
        public void ConvertFromCoreModel(Core.FormCopilotInsightsSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.CopilotInsights != null)
            {
                this.CopilotInsights = new CopilotInsights();
                this.CopilotInsights.ConvertFromCoreModel(coreModelObject.CopilotInsights);
            }

            if (coreModelObject.Forms != null)
            {
                this.Forms = new FormIdentityCollection();
                this.Forms.ConvertFromCoreModel(coreModelObject.Forms);
            }
        }

        /// <summary>
        /// Returns a new core object. Conversion of the control settings is handed to
        /// CopilotInsights.ConvertToCoreModel, which builds its own core object.
        /// </summary>
        public Core.FormCopilotInsightsSettings ConvertToCoreModel()
        {
            Core.FormCopilotInsightsSettings coreModelObject = new Core.FormCopilotInsightsSettings();

            if (this.CopilotInsights != null)
            {
                coreModelObject.CopilotInsights = this.CopilotInsights.ConvertToCoreModel();
            }

            if (this.Forms != null)
            {
                // The form identity collection is converted into a core collection passed in as
                // the target, so that collection has to be created first.
                coreModelObject.Forms = new Core.FormIdentityCollection();
                this.Forms.ConvertCollectionToCoreModel(coreModelObject.Forms);
            }

            return coreModelObject;
        }

        #endregion
    }
}
