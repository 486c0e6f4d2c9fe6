/*
 * Adds language, supporting info and a work queue definition to the SDK job properties. They map
 * to the core JobLanguage, SupportingInfo and WorkQueueDefinition fields after the base class has
 * converted its own fields, so the added values are layered on the base result.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Jobs;
using Agility.Sdk.Model.WorkQueueDefinitions;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// The Job properties  
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobProperties2 : JobProperties
    {
        public JobProperties2()
        {
            // ConvertToCoreModel dereferences WorkQueueDefinition without a null check, so it must
            // be non-null.
            WorkQueueDefinition = new WorkQueueDefinitionIdentity();
        }

        #region Properties

        /// <summary>
        /// Orders 33 to 35 rank only among this class's own members, because DataContractSerializer
        /// writes base class members first.
        /// </summary>
        [DataMember(Order = 33, IsRequired = false)]
        public string Language { get; set; }

        [DataMember(Order = 34, IsRequired = false)]
        public string SupportingInfo { get; set; }

        [DataMember(Order = 35, IsRequired = false)]
        public WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }

        #endregion Properties

        public new DalsaTix.Core.Model.Jobs.JobProperties ConvertToCoreModel()
        {
            var coreJob = base.ConvertToCoreModel();
            coreJob.JobLanguage = Language;
            coreJob.SupportingInfo = SupportingInfo;
            coreJob.WorkQueueDefinition = WorkQueueDefinition.ConvertToCoreModel();
            return coreJob;
        }

        public new void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobProperties coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            base.ConvertFromCoreModel(coreModelObject);
            this.Language = coreModelObject.JobLanguage;
            this.SupportingInfo = coreModelObject.SupportingInfo;
            if (coreModelObject.WorkQueueDefinition != null)
            {
                this.WorkQueueDefinition.ConvertFromCoreModel(coreModelObject.WorkQueueDefinition);
            }
            else
            {
                // The SDK object is kept and only its Id is cleared. A later ConvertToCoreModel
                // therefore still emits a work queue definition, with a null Id, rather than null.
                WorkQueueDefinition.Id = null;
            }
        }
    }
}
